using UnityEngine;

public class SSBlackHoleGenerator : SubSystemButton {

	// Use this for initialization
	void Start () {
        base.Start();
        chargeRechargeTime = ShipController.control.BlackHoleTime() / LootboxController.instance.GetBonusValue(LootboxBonusType.AbyssGeneratorCooldownSpeed);
	}
	
	// Update is called once per frame
	void Update () {
        base.Update();
    }

    public void Activate() {
        if (CombatController.combatcontroller.ActivateBlackHoleGenerator()) {
            storedCharges--;
        }
    }
}
