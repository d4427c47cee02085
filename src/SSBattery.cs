/*
 * A battery subsystem button. It is removed when the ship has no battery, takes its recharge time
 * from the ship, and spends a charge only when the combat controller accepts the recharge.
 */
using UnityEngine;

public class SSBattery : SubSystemButton {
    // Use this for initialization
    void Start () {
        // Destroy takes effect at the end of the frame, so the rest of Start still runs.
        if (!ShipController.control.BatteryAvailable()) {
            Destroy(this.gameObject);
        }

        base.Start();
        chargeRechargeTime = ShipController.control.BatteryTime();
	}
	
	// Update is called once per frame
	void Update () {
        base.Update();
    }

    public void Activate() {
        if (CombatController.combatcontroller.ActivateBatteryRecharge()) {
            storedCharges--;
        }
    }


}
