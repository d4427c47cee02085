using UnityEngine;
using UnityEngine.UI;

public class SSMine : SubSystemButton {

    // Use this for initialization
    void Start() {
        if (!ShipController.control.MineAvailable()) {
            // Can't use this system. Destroy it.
            Destroy(gameObject);
        }

        base.Start();

        // The lootbox bonus divides the cooldown, so it must be non-zero. A mine time of 10 with a
        // bonus of 2 recharges in 5 seconds.
        chargeRechargeTime = ShipController.control.MineTime() / LootboxController.instance.GetBonusValue(LootboxBonusType.DeployableMinesCooldownSpeed);
    }

    // Update is called once per frame
    void Update() {
        base.Update();
    }

    public void Activate() {
        // Trigger it!
        if (CombatController.combatcontroller.ActivateMine()) {
            storedCharges--;
        }
    }
}
