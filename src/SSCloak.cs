/*
 * A cloak subsystem button that is removed when no cloak is available. It spends a charge only
 * when the combat controller activates the cloak.
 */
using UnityEngine;

public class SSCloak : SubSystemButton {

	// Use this for initialization
	void Start () {
        if (!ShipController.control.CloakAvailable()) {
            Destroy(this.gameObject);
        }

        base.Start();
        // The cooldown-speed bonus divides the recharge time, so 30 s with a 1.5 bonus gives 20 s.
        chargeRechargeTime = ShipController.control.CloakTime() / LootboxController.instance.GetBonusValue(LootboxBonusType.CloakCooldownSpeed);
	}
	
	// Update is called once per frame
	void Update () {
        base.Update();
    }

    public void Activate() {
        if (CombatController.combatcontroller.ActivateCloak()) {
            storedCharges--;
        }
    }
}
