using UnityEngine;

public class SetFlagWhenGODeactivated : BaseFlagWatcher {

	public GameObject targetGO;
	public bool setFlagTo;
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		
		bool match = false;
		if (checkOtherFlag == false || (checkOtherFlag && otherFlage.set == otherTriggerState))
		{
		if (targetGO.activeInHierarchy == false)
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
