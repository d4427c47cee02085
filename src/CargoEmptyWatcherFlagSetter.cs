/*
 * Each frame, once the watched flag equals flagToWatchValue and the ship's gameResources fall to
 * zero or below, writes flagValue into the target flag and deactivates itself.
 */
using UnityEngine;

public class CargoEmptyWatcherFlagSetter : MonoBehaviour {

	
	
	public string flagToSet;
	public string flagToWatch;
	public bool flagToWatchValue;

	public bool flagValue;

	public bool disableIfValueSetAtLevelStart;
	
	
	private LevelData curLevel;
	StoryFlag flg;
	StoryFlag flgToWatch;
	
	void Start () {
		flg = StoryController.controller.findFlagByTag(flagToSet);
		flgToWatch = StoryController.controller.findFlagByTag(flagToWatch);
		
		// If the target flag already holds flagValue at Start, this optionally deactivates so it
		// never fires again.
		if (flg.set == flagValue && disableIfValueSetAtLevelStart == true)
		{
			this.gameObject.SetActive(false);
		}

		curLevel = ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag);
		
	}
	
	void Update () {
		
		if (flgToWatch.set == flagToWatchValue && ShipController.control.gameResources <= 0)
		{
			flg.set = flagValue;
			this.gameObject.SetActive(false);
		}
		
	}
}
