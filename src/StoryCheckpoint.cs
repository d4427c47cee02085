using UnityEngine;


public class StoryCheckpoint : BaseFlagWatcher {
	
	
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Update();
		
		
		if (spent)
		{
			ShipController.control.Save();
			StoryController.controller.Save();
			gameObject.SetActive(false);
		}
	}
}
