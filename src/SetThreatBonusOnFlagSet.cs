using UnityEngine;

public class SetThreatBonusOnFlagSet : BaseFlagWatcher {

	public int bonusValue;

	ThreatSpawn ts;
	
	// Use this for initialization
	void Start () {
		base.Start();

		ts = FindObjectOfType<ThreatSpawn>();
	}
	
	// Update is called once per frame
	void Update () {
		
		
		base.Update();
		
		
		if (spent)
		{
			
			ts.threatBonus += bonusValue;
			gameObject.SetActive(false);
		}
	}
}
