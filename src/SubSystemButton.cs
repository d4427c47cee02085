/*
 * Base UI button for a ship subsystem that holds rechargeable charges. It starts with
 * startingCharges and regains one charge every chargeRechargeTime seconds, up to charges. It
 * enables its button only when a charge is stored, the ship has fuel, and the ship is not stunned.
 * The subclasses in this program set chargeRechargeTime in their own Start and spend charges
 * themselves when activation succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubSystemButton : MonoBehaviour {

    public int charges = 1;
    public int startingCharges = 1;
    protected int storedCharges;
    public float chargeRechargeTime;
    private float chargeRechargeTimer;
    public int fuelConsumption;
    public bool abilityActive = true;

	public Slider abilitySlider;
	public Button abilityButton;

	public SubSystemType subSystemType;

    // Use this for initialization
    public virtual void Start() {
        storedCharges = startingCharges;
    }

    // Update is called once per frame
    public virtual void Update() {
        // The timer only runs while charges are missing, so a full button keeps its timer at zero.
        if (storedCharges < charges) {
            chargeRechargeTimer += Time.deltaTime;
            if (chargeRechargeTime < chargeRechargeTimer) {
                if (storedCharges + 1 < charges) {
                    // While more charges remain to fill, the overshoot carries into the next
                    // charge; once full, the timer resets so the bar reads exactly full.
                    chargeRechargeTimer -= chargeRechargeTime;
                } else {
                    chargeRechargeTimer = 0;
                }
                storedCharges++;
            }
        }

        if (storedCharges > 0 && ShipController.control.HasFuel()) {
            // Active!
            if (!abilityButton.interactable) {
                abilityButton.interactable = true;
            }
        } else {
            // not active
            if (abilityButton.interactable) {
                abilityButton.interactable = false;
            }
        }

        // The stun check runs after the charge and fuel check, so it disables the button for this
        // frame even when a charge and fuel are available.
        if (ShipController.control.IsStunned()) {
            abilityButton.interactable = false;
        }

        // The bar shows whole charges plus the partial one: with 1 of 2 charges and the timer
        // halfway, (1 + 0.5) / 2 = 0.75.
        abilitySlider.value = (storedCharges + (chargeRechargeTimer / chargeRechargeTime)) / charges;
    }
}

/// <summary>
/// Pairs a subsystem kind with the location it is mounted in.
/// </summary>
[System.Serializable]
public class SubSystemData {
    public SubSystemType subSystemType;
    public SubSystemLocation subSystemLocation;
}
