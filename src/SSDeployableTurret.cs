using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Destroy only takes effect at the end of the frame, so the recharge time below is still set on an
/// unavailable turret.
/// </summary>
public class SSDeployableTurret : SubSystemButton {

    // Use this for initialization
    void Start() {
        base.Start();

        if (!ShipController.control.DeployableTurretAvailable()) {
            // Can't use this system. Destroy it.
            Destroy(gameObject);
        }

        chargeRechargeTime = ShipController.control.DeployableTurretTime();
    }

    public void Activate() {
        // Trigger it!
        if (CombatController.combatcontroller.ActivateDeployableTurret()) {
            storedCharges--;
        }
    }
}
