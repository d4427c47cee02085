using UnityEngine;

public class AddResources : BaseFlagWatcher {

	// Use this for initialization

	public int rewardResources;

	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();


		if (spent)
		{
			ShipController.control.AddResources(rewardResources, true);
			gameObject.SetActive(false);
		}
	}
}
