/*
 * Sets CombatController's disallowRepair while this watcher starts active and unspent. Once it is
 * spent, it clears the setting and deactivates itself.
 */
using UnityEngine;

public class DisallowRepairWhileFlagIsSet : BaseFlagWatcher
{
	void Start ()
	{
		base.Start();
		if (gameObject.activeInHierarchy && !spent)
			CombatController.combatcontroller.disallowRepair = true;
	}

	void Update ()
	{
		base.Update();
		if (spent)
		{
			CombatController.combatcontroller.disallowRepair = false;
			gameObject.SetActive(false);
		}
	}
}
