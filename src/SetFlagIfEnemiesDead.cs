/*
 * Each frame, once the BaseEnemy found under this object is dead, writes triggerState into the
 * flag and marks spent.
 */
using UnityEngine;


public class SetFlagIfEnemiesDead : BaseFlagWatcher {
	
	
	BaseEnemy enemy;
	

	void Start () {
		base.Start();
		enemy = GetComponentInChildren<BaseEnemy>();
	}
	
	// Update is called once per frame
	void Update () {

		base.Update ();

		if (enemy.IsDead() && spent == false)
		{
			flagCache.set = triggerState;
			spent = true;
		}
	}
}
