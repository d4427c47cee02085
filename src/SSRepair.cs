using UnityEngine;
using UnityEngine.UI;

public class SSRepair : SubSystemButton {

    // Use this for initialization
    void Start() {
        if (!ShipController.control.RepairAvailable()) {
            // Can't use this system. Destroy it.
            Destroy(gameObject);
        }

        base.Start();

        // No lootbox bonus applies to repair, so the recharge time is taken straight from the
        // ship.
        chargeRechargeTime = ShipController.control.RepairTime();
    }

    // Update is called once per frame
    void Update() {
        base.Update();

    }

    public void Activate() {
        // Trigger it!
        if (CombatController.combatcontroller.ActivateEmergencyRepair()) {
            storedCharges--;
        }
    }
}
