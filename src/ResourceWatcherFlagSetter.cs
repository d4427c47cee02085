/*
 * Each frame, counts both the level's collected resources and those the ship carries toward
 * resourceQuantity, then writes flagValue and deactivates when the target is met.
 */
using UnityEngine;

public class ResourceWatcherFlagSetter : MonoBehaviour {


	
	public int resourceQuantity;
	private int resourcesRemaining;
	
	public string flagToSet;

	public bool flagValue;

	public bool disableIfValueSetAtLevelStart;
	
	
	private LevelData curLevel;
	StoryFlag flg;
	
	void Start () {
		flg = StoryController.controller.findFlagByTag(flagToSet);
		if (flg.set == flagValue && disableIfValueSetAtLevelStart == true)
		{
			this.gameObject.SetActive(false);
		}
		curLevel = ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag);
		
	}
	
	void Update () {
		
		// For example, a quantity of 10 with 6 collected and 4 carried gives 0, so it fires.
		resourcesRemaining = resourceQuantity - curLevel.resourcesCollected - ShipController.control.gameResources;
		if (resourcesRemaining <= 0)
		{
			flg.set = flagValue;
			this.gameObject.SetActive(false);
		}

	}
}
