using UnityEngine;
using UnityEngine.UI;

public class SSPointDefense : SubSystemButton {

    // Use this for initialization
    void Start() {
        if (!ShipController.control.PointDefenseAvailable()) {
            // Can't use this system. Destroy it.
            Destroy(gameObject);
        }

        base.Start();

        // This runs even when Destroy was just called, because Destroy is deferred. The bonus must
        // be non-zero: a bonus of 2 halves the recharge.
        chargeRechargeTime = ShipController.control.PointDefenseTime() / LootboxController.instance.GetBonusValue(LootboxBonusType.DeployablePointDefenseCooldownSpeed);
    }

    // Update is called once per frame
    void Update() {
        base.Update();
    }

    public void Activate() {
        // Trigger it!
        if (CombatController.combatcontroller.ActivatePointDefense()) {
            storedCharges--;
        }
    }
}
