/*
 * Once targetGO is active in the hierarchy, and the optional second flag matches, writes setFlagTo
 * into the flag and deactivates.
 */
using UnityEngine;


public class SetFlagWhenGOActivated : BaseFlagWatcher {
	
	public GameObject targetGO;
	public bool setFlagTo;
	

	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		

		bool match = false;

		// With checkOtherFlag on, nothing happens until the other flag equals otherTriggerState.
		if (checkOtherFlag == false || (checkOtherFlag && otherFlage.set == otherTriggerState))
		{
		if (targetGO.activeInHierarchy == true)
		{
			match = true;
		}

		if (match == true)
		{
			flagCache.set = setFlagTo;
			gameObject.SetActive(false);
		}
		}
		
	}
}
