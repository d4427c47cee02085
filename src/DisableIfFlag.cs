using UnityEngine;

public class DisableIfFlag : BaseFlagWatcher {

	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Update();
		
		if (spent)
		{
			gameObject.SetActive(false);
		}
	}
}
