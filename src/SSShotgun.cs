using UnityEngine;
using UnityEngine.UI;

public class SSShotgun : SubSystemButton {

    // Use this for initialization
    void Start() {
        if (!ShipController.control.ShotgunAvailable()) {
            // Can't use this system. Destroy it.
            Destroy(gameObject);
        }

        base.Start();

        // A shotgun time of 8 with a cooldown bonus of 1.6 gives a 5 second recharge. A zero bonus
        // would make it infinite.
        chargeRechargeTime = ShipController.control.ShotgunTime() / LootboxController.instance.GetBonusValue(LootboxBonusType.ShotgunCooldownSpeed);
    }

    // Update is called once per frame
    void Update() {
        base.Update();
    }

    public void Activate() {
        // Trigger it!
        if (CombatController.combatcontroller.ActivateShotgun()) {
            storedCharges--;
        }
    }
}
