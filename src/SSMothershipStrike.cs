using UnityEngine;
using UnityEngine.UI;

public class SSMothershipStrike : SubSystemButton {

    // Use this for initialization
    void Start() {
        base.Start();
        // Unlike the other subsystems there is no availability check. A bonus of 1 leaves the base
        // strike time unchanged.
        chargeRechargeTime = ShipController.control.MothershipStrikeTime() / LootboxController.instance.GetBonusValue(LootboxBonusType.MothershipeStrikeCooldownSpeed);
    }

    // Update is called once per frame
    void Update() {
        base.Update();
    }
    public void ActivateStrike() {
        // Trigger it!
        if (CombatController.combatcontroller.ActivateMothershipStrike()) {
            // A charge is spent only when the combat controller reports that the strike fired.
            storedCharges--;
        }
    }
}
