using UnityEngine;

public class SSDeathPulse : SubSystemButton {

	// Use this for initialization
	void Start () {
        base.Start();
        chargeRechargeTime = ShipController.control.DeathPulseTime() / LootboxController.instance.GetBonusValue(LootboxBonusType.EnergyPulseCooldownSpeed);
	}
	
	// Update is called once per frame
	void Update () {
        base.Update();
    }

    public void ActivateDeathPulse() {
        if (CombatController.combatcontroller.ActivateDeathPulse()) {
            storedCharges--;
        }
    }
}
