using UnityEngine;


public class SetLevelResourcesOnFlagSet : BaseFlagWatcher {
	
	public int LevelResourceValue;

private LevelData ld;
	
	// Use this for initialization
	void Start () {
		base.Start();

       ld = ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag);
        
    }
	
	// Update is called once per frame
	void Update () {
		
		
		base.Update();
		

		if (spent)
		{
		
			ld.resourcesCollected = LevelResourceValue;
			gameObject.SetActive(false);
		}
	}
}
