using UnityEngine;

public class SetFlagOnLootboxLevelCollected : BaseFlagWatcher {

	// Use this for initialization
	void Start () {
	base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (LootboxController.instance.CheckLootboxPickupShouldExist(LevelController.levelcontroller.levelTag) == false)
		{
			flagCache.set = triggerState;
			gameObject.SetActive(false);
		}
	}

}
