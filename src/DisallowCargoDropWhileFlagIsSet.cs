/*
 * Sets CombatController's disallowCargoDrop while this watcher starts active and unspent. Once the
 * base watcher reports spent, it clears the setting and deactivates itself.
 */
using UnityEngine;

public class DisallowCargoDropWhileFlagIsSet : BaseFlagWatcher
{
	void Start ()
	{
		base.Start();
		if (gameObject.activeInHierarchy && !spent)
			CombatController.combatcontroller.disallowCargoDrop = true;
	}

	void Update ()
	{
		base.Update();
		if (spent)
		{
			CombatController.combatcontroller.disallowCargoDrop = false;
			gameObject.SetActive(false);
		}
	}
}
