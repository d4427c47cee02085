/*
 * Once the flag is spent, activates every object in enableObjects, then deactivates itself.
 */
using UnityEngine;


public class EnableObjectsIfFlagSet : BaseFlagWatcher {
	
	public GameObject[] enableObjects;
	
	void Start () {
		base.Start();
	}
	
	void Update () {
		
		base.Update();
		
		
		if (spent)
		{
			foreach(var v in enableObjects)
			{
				v.SetActive(true);
			}

			gameObject.SetActive(false);
		}
	}
}
