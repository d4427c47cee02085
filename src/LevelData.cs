/*
 * A serializable record of one level. It holds unlock and purchase state, mission progress and the
 * text and ratings shown on the location panel. GameProgressControl reduces easyAsteroids after a
 * successful mission.
 */
using UnityEngine;

[System.Serializable]
public class LevelData //holds the level data - used by the control ui panel for location screen
{
	public string levelName;
	public bool unlocked;
	public bool purchased;
	public int unlockCost;
	public string leveltag;
	public string levelResource;
	public float threatLevel;
	public bool finishedLevel = false;
	public int maximumResources = 0;
	public int resourcesCollected = 0;
	public int lootboxesAvailable = 0;
	public int easyAsteroids;
	public float easyAsteroidDistance = 10f;

	/// <summary>
	/// Difficulty and resources are limited to 0 to 1 in the inspector slider only; code can still
	/// assign other values.
	/// </summary>
	[Header("Area Panel Details")]
	[Range(0, 1)]
	public float difficulty;
	[Range(0, 1)]
	public float resources;
	public string zoneName;
	public string zoneText;
	public string missionText;
	public LevelType levelType;
	public string warningMessage;
	public bool levelCanBeEnteredOnceFinished = true;
}
