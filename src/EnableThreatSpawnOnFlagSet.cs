using UnityEngine;

public class EnableThreatSpawnOnFlagSet : BaseFlagWatcher {
	
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Update();
		
		
		if (spent)
		{
			FindObjectOfType<ThreatSpawn>().blockSpawn = false;
			gameObject.SetActive(false);
		}
	}
}
