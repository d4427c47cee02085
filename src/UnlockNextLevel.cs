/*
 * After the base watcher is spent, optionally marks the current level finished, unlocks the level
 * tagged levelTagToUnlock, saves ship data and deactivates itself so this happens once.
 */
using UnityEngine;

public class UnlockNextLevel : BaseFlagWatcher {
	public string levelTagToUnlock;
    public bool markCurrentLevelComplete;
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		
		if (spent)
		{
            if(markCurrentLevelComplete)
            {
                ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag).finishedLevel = true;
            }
			ShipController.control.FindLevelDataByTag(levelTagToUnlock).unlocked = true;
            ShipController.control.Save();
			this.gameObject.SetActive(false);
		}
	}
}
