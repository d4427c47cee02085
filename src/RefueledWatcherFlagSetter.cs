/*
 * Each frame, once the ship's gameFuel reaches its ShipFuel capacity, writes flagValue into the
 * target flag and deactivates itself.
 */
using UnityEngine;

public class RefueledWatcherFlagSetter : MonoBehaviour {
	
	
	
	public string flagToSet;

	public bool flagValue;

	public bool disableIfValueSetAtLevelStart;
	
	
	private LevelData curLevel;
	StoryFlag flg;
	
	void Start () {
		flg = StoryController.controller.findFlagByTag(flagToSet);
		// If the flag already holds flagValue at Start, this optionally deactivates so it never
		// fires.
		if (flg.set == flagValue && disableIfValueSetAtLevelStart == true)
		{
			this.gameObject.SetActive(false);
		}
		curLevel = ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag);
		
	}
	
	void Update () {
		
		if (ShipController.control.gameFuel >= ShipController.control.ShipFuel())
		{
			flg.set = flagValue;
			this.gameObject.SetActive(false);
		}
		
	}
}
