/*
 * Drives the weapon-choice panel for one hardpoint. LoadData sets the hardpoint and reselects the
 * current weapon; WeaponTab clicks also call SelectWeapon. SelectWeapon shows only the tabs
 * matching the hardpoint's drone flag, and switches weapon if the chosen one doesn't match. It
 * then fills the arc picture, icon, texts, build button and the slider targets. Update eases the
 * sliders toward those targets and recolours the button by affordability. PurchaseWeapon assigns
 * the weapon to the hardpoint, charges the cost, reloads every HardpointPoint and reopens the
 * hardpoint info panel.
 */
using Assets.Scripts.Helper;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class WeaponSelect : AnimationDisable {

    public Image weaponImage;

    public Image arcImage;

    public Color unselectedWeapon;

    public Color selectedWeapon;

    /// <summary>
    /// This is not reset by LoadData, so reopening the panel for another hardpoint keeps the last
    /// choice unless the drone fallback replaces it.
    /// </summary>
    public WeaponType currentlyselectedWeapon;

    public HardpointLocation currentLocation;

    public TextMeshProUGUI hardPointLocationText;

    public TextMeshProUGUI weaponInstalledText;

    public TextMeshProUGUI weaponInstalledDescriptionText;

    [Header("Sliders")]
    public Slider currentDamage;

    public Slider currentPower;

    [Header("Buttons")]
    // main build button colours
    public Color availableColor;

    public Color notAvailableColor;

    public Color storeColor;

    // main build button text
    public string buildText;

    public string notAvailableText;
    public Button buildButton;
    public TextMeshProUGUI buildButtonText;
    public TextMeshProUGUI buildButtonCostText;
    /// <summary>
    /// These are the targets Update eases currentDamage and currentPower toward; only SelectWeapon
    /// sets them.
    /// </summary>
    float prevDamageval;
    float prevPowerval;
    /// <summary>
    /// Cached for Update's per-frame cost check.
    /// </summary>
    WeaponUpgradeHolder wuh;

    public void LoadData( HardpointLocation hpl) {
        currentLocation = hpl;
        SelectWeapon(currentlyselectedWeapon);
    }

    public void SelectWeapon(WeaponType wt) {
        currentlyselectedWeapon = wt;

        //update buttons
        SetButtonColor();

        // update information
        HardpointData hpd = ShipController.control.GetHardpointData(currentLocation);

        //- select drone weapons based on whether the panel is a drone hardpoint or not.
        WeaponTab[] wt2 = GetComponentsInChildren<WeaponTab>(true);
        for (int i = 0; i < wt2.Length; i++) {
            if (hpd.DronePoint == wt2[i].DroneWeapon) {
                wt2[i].gameObject.SetActive(true);
            } else {
                wt2[i].gameObject.SetActive(false);
            }
        }

        // firing arcs
        SetFiringArcPicture();

        hardPointLocationText.text = hpd.friendlyName;

        // get upgrade data from sheet? aka shipcontroller?
        wuh = ShipController.control.GetWeaponUpgradeData(wt);

        // make sure we only show drone OR weapon upgrades
        if (wuh.DroneWeapon != hpd.DronePoint) {
            // loop round for a different one to use
            wt2 = FindObjectsOfType<WeaponTab>();
            if (wt2.Length > 0) {
                currentlyselectedWeapon = wt2[0].weaponType;
                SetButtonColor();
                wuh = ShipController.control.GetWeaponUpgradeData(wt2[0].weaponType);
            } else {
                Debug.Log("Uhh.. help?!?!?");
            }
        }

        // weapon icon that actually works
        SetWeaponIconThatActuallyWorks(wuh);

        //- damage
        prevDamageval = wuh.Damage;
        prevPowerval = wuh.PowerUsage;

        //- cost check and build button
        if (ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateWeaponCost(wuh.cost))) {
            buildButton.GetComponent<Image>().color = availableColor;
        } else {
            buildButton.GetComponent<Image>().color = storeColor;
        }

        buildButtonText.text = buildText;
        buildButtonCostText.text = StarText.RUText(CombatController.combatcontroller.CalculateWeaponCost(wuh.cost));
        buildButton.interactable = true;

        //- weapon installed info
        weaponInstalledDescriptionText.text = wuh.descriptionText;
        weaponInstalledText.text = wuh.friendlyName + " Selected";
    }

    void Update() {
        // Each frame covers a fraction deltaTime*4 of the remaining gap. At 60 fps that is about
        // 0.067, so the slider closes roughly 6.7% of the distance per frame and approaches the
        // target exponentially.
        currentDamage.value = Mathf.Lerp(currentDamage.value, prevDamageval, Time.deltaTime * 4);
        currentPower.value = Mathf.Lerp(currentPower.value, prevPowerval, Time.deltaTime * 4);

        // cost check and build button
        if (ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateWeaponCost(wuh.cost))) {
            buildButton.GetComponent<Image>().color = availableColor;
        } else {
            buildButton.GetComponent<Image>().color = storeColor;
        }
    }

    public void PurchaseWeapon() {
        // The data is fetched again for the current selection rather than reusing wuh; after a
        // fallback both refer to the same weapon.
        WeaponUpgradeHolder qwuh = ShipController.control.GetWeaponUpgradeData(currentlyselectedWeapon);
        if (ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateWeaponCost(qwuh.cost))) {
            // buy 
            HardpointData hpd = ShipController.control.GetHardpointData(currentLocation);
            // The hardpoint's weapon type is set before the cost is deducted and before the scene
            // markers reload.
            hpd.currentWeaponType = currentlyselectedWeapon;
            ShipController.control.DeductPurchase(CombatController.combatcontroller.CalculateWeaponCost(qwuh.cost));
            // Every HardpointPoint in the scene reloads so the markers show the new weapon.
            UpdateHardPoints();

            MothershipGUI.instance.ClosePanel();
            MothershipGUI.instance.OpenPanelHardpointInfoPanel(currentLocation);
        } else {
            //show cannot afford
            MothershipGUI.instance.OpenCannotAffordPanel();
        }
    }

    /// <summary>
    /// Every active tab gets the selected colour if its type matches currentlyselectedWeapon, and
    /// the unselected colour otherwise.
    /// </summary>
    private void SetButtonColor() {
        WeaponTab[] wts = FindObjectsOfType<WeaponTab>();
        foreach (WeaponTab wt in wts) {
            if (wt.weaponType == currentlyselectedWeapon) {
                wt.setColour(selectedWeapon);
            } else {
                wt.setColour(unselectedWeapon);
            }
        }
    }

    private void UpdateHardPoints() {
        HardpointPoint[] hps = FindObjectsOfType<HardpointPoint>();
        foreach (HardpointPoint hp in hps) {
            hp.LoadData();
        }
    }

    /// <summary>
    /// The first entry for this location wins; with no match the previous arc sprite stays.
    /// </summary>
    private void SetFiringArcPicture() {
        FiringArcData[] fadArr = MothershipGUI.instance.firingArcPictures;
        foreach (FiringArcData fad in fadArr) {
            if (fad.location == currentLocation) {
                arcImage.sprite = fad.firingArcTexture;
                return;
            }
        }
    }

    /// <summary>
    /// Looks up the icon of the weapon installed at the hardpoint; the first match wins, and with
    /// no match the sprite is unchanged.
    /// </summary>
    private void SetWeaponIcon(HardpointData hpd) {
        WeaponIconData[] wiArr = MothershipGUI.instance.weaponIconPictures;
        foreach (WeaponIconData wi in wiArr) {
            if (wi.weaponType == hpd.currentWeaponType) {
                weaponImage.sprite = wi.weaponIcon;
                return;
            }
        }
    }

    /// <summary>
    /// This is the same lookup keyed by the upgrade holder's weapType; with no match the sprite is
    /// unchanged.
    /// </summary>
    private void SetWeaponIconThatActuallyWorks(WeaponUpgradeHolder wuh) {
        WeaponIconData[] wiArr = MothershipGUI.instance.weaponIconPictures;
        foreach (WeaponIconData wi in wiArr) {
            if (wi.weaponType == wuh.weapType) {
                weaponImage.sprite = wi.weaponIcon;
                return;
            }
        }
    }
}
