/*
 * Each frame, checks the kill counts for each listed enemy type against the required quantity, and
 * once all are met writes setFlagTo and deactivates.
 */
using UnityEngine;

public class SetFlagWhenEnemiesDead : BaseFlagWatcher {

	
	[System.Serializable]
	public class EnemyDeath
	{
		public int quantity;
		public EnemyTypes type;
		
	}
	
	public EnemyDeath[] enemyCount;

	public bool setFlagTo;

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		
		
		bool allmatched = true;
		
		foreach (EnemyDeath ed in enemyCount)
		{
			// Kill counts are indexed by the enum's integer value.
			if (CombatController.combatcontroller.currentEnemiesKilled[(int)ed.type] < ed.quantity)
			{
				allmatched = false;
			}

			// Returns on the first shortfall; an empty enemyCount array fires at once.
			if (!allmatched)
			{
				return;
			}
		}
		
		if (allmatched)
		{
			flagCache.set = setFlagTo;
			gameObject.SetActive(false);
		}

		
	}
}
