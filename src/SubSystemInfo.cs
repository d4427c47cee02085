/*
 * Fills the info panel for the subsystem installed at one ship location, and handles upgrading and
 * removing it. LoadData remembers the location and reads the installed type from ShipController.
 * It then fills icons, text, up to four stat sliders and the upgrade button from two holders: the
 * current level and the next upgrade, which is kept in a field. UpgradeSubSystem and
 * RemoveSubSystem act on the remembered location, so LoadData must run first. Update recolours the
 * upgrade button every frame from the stored next-upgrade holder, so the colour follows
 * IsValidPurchase as it changes.
 */
using UnityEngine;
using Assets.Scripts.Helper;
using UnityEngine.UI;
using TMPro;

public class SubSystemInfo : AnimationDisable
{
    /// <summary>
    /// Set by LoadData and reused later by the upgrade and remove actions.
    /// </summary>
    private SubSystemLocation currentLocation;
    public Image locationImage;
    public Image weaponImage;
    public string positionPreText;
    public TextMeshProUGUI positionText;
    public TextMeshProUGUI subSystemTypeText;
    public TextMeshProUGUI subSystemDescriptionText;

    public string noUpgradeAvailableText;
    public string UpgradeAvailableText;

    public Color availableColor;
    public Color storeColor;

    public Button upgradeButton;
    public TextMeshProUGUI upgradeText;
    public TextMeshProUGUI upgradeCostText;
    public GameObject upgradesCompleteOn;
    public GameObject upgradesCompleteOff;

    [Header("Sliders")]

    public TextMeshProUGUI sliderOneText;
    public Slider sliderOneValue;
    public Slider sliderOneUpgradeValue;

    public TextMeshProUGUI sliderTwoText;
    public Slider sliderTwoValue;
    public Slider sliderTwoUpgradeValue;

    public TextMeshProUGUI sliderThreeText;
    public Slider sliderThreeValue;
    public Slider sliderThreeUpgradeValue;


    public TextMeshProUGUI sliderFourText;
    public Slider sliderFourValue;
    public Slider sliderFourUpgradeValue;

    /// <summary>
    /// Next upgrade for the installed type, or null when none is returned. Null disables the
    /// upgrade button and makes Update use storeColor.
    /// </summary>
    private SubSystemUpgradeHolder upgradessuh;

    // Use this for initialization
    void Start()
    {
        
    }

    

    public void LoadData(SubSystemLocation location)
    {
        this.currentLocation = location;

        SubSystemData ssdata = ShipController.control.GetSubSystemData(location);

        // ssuh describes the installed level and supplies the text and the main slider values.
        SubSystemUpgradeHolder ssuh = ShipController.control.GetCurrentSubSystemUpgradeData(ssdata.subSystemType);
        locationImage.sprite = MothershipGUI.instance.GetSubSystemLocationIconData(currentLocation).locationIcon;
        positionText.text = positionPreText + " " + MothershipGUI.instance.GetSubSystemLocationIconData(currentLocation).locationName;

        // Stored in the field rather than a local, so Update can keep recolouring the button
        // afterwards.
        upgradessuh = ShipController.control.GetUpgradedSubSystemUpgradeData(ssdata.subSystemType);

        weaponImage.sprite = MothershipGUI.instance.GetSubSystemIconData(ssdata.subSystemType).subSystemIcon;
        subSystemTypeText.text = ssuh.friendlyName + " Installed";
        subSystemDescriptionText.text = ssuh.descriptionText;

        // All four slider blocks follow the same pattern. When a slider is invalid, its value
        // slider and label are hidden. Otherwise the value slider shows the current level and the
        // upgrade slider shows the next level's value, or 0 when there is no upgrade.
        if (ssuh.sliderOneValid)
        {
            sliderOneValue.gameObject.SetActive(true);
            sliderOneText.gameObject.SetActive(true);
            sliderOneValue.value = ssuh.sliderOneValue;
            sliderOneText.text = ssuh.sliderOneText;

            if (upgradessuh != null)
            {
                sliderOneUpgradeValue.value = upgradessuh.sliderOneValue;
            }
            else
            {
                sliderOneUpgradeValue.value = 0f;
            }

        }
        else
        {
            sliderOneValue.gameObject.SetActive(false);
            sliderOneText.gameObject.SetActive(false);
        }

        if(ssuh.sliderTwoValid)
        {
            sliderTwoValue.gameObject.SetActive(true);
            sliderTwoText.gameObject.SetActive(true);
            sliderTwoValue.value = ssuh.sliderTwoValue;
            sliderTwoText.text = ssuh.sliderTwoText;

            if (upgradessuh != null)
            {
                sliderTwoUpgradeValue.value = upgradessuh.sliderTwoValue;
            }
            else
            {
                sliderTwoUpgradeValue.value = 0f;
            }


        }
        else
        {
            sliderTwoValue.gameObject.SetActive(false);
            sliderTwoText.gameObject.SetActive(false);
        }

        if(ssuh.sliderThreeValid)
        {
            sliderThreeValue.gameObject.SetActive(true);
            sliderThreeText.gameObject.SetActive(true);
            sliderThreeValue.value = ssuh.sliderThreeValue;
            sliderThreeText.text = ssuh.sliderThreeText;

            if (upgradessuh != null)
            {
                sliderThreeUpgradeValue.value = upgradessuh.sliderThreeValue;
            }
            else
            {
                sliderThreeUpgradeValue.value = 0f;
            }

        }
        else
        {
            sliderThreeValue.gameObject.SetActive(false);
            sliderThreeText.gameObject.SetActive(false);
        }

        if(ssuh.sliderFourValid)
        {
            sliderFourValue.gameObject.SetActive(true);
            sliderFourText.gameObject.SetActive(true);
            sliderFourValue.value = ssuh.sliderFourValue;
            sliderFourText.text = ssuh.sliderFourText;

            if (upgradessuh != null)
            {
                sliderFourUpgradeValue.value = upgradessuh.sliderFourValue;
            }
            else
            {
                sliderFourUpgradeValue.value = 0f;
            }
        }
        else
        {
            sliderFourValue.gameObject.SetActive(false);
            sliderFourText.gameObject.SetActive(false);
        }



        // No next upgrade: the button is disabled, the cost text is cleared and the completed
        // marker is shown.
        if (upgradessuh == null)
        {
             upgradeButton.interactable = false;
            upgradeText.text = noUpgradeAvailableText;
            upgradeCostText.text = string.Empty;
            upgradesCompleteOn.SetActive(true);
            upgradesCompleteOff.SetActive(false);
        }
        else
        {
            upgradeButton.interactable = true;
            upgradeText.text = UpgradeAvailableText;
            // The raw cost goes through CalculateSystemUpgradeCost for display and for the
            // affordability check. UpgradeSubSystem deducts this same computed value.
            upgradeCostText.text = StarText.RUText(CombatController.combatcontroller.CalculateSystemUpgradeCost(upgradessuh.cost));
            upgradesCompleteOn.SetActive(false);
            upgradesCompleteOff.SetActive(true);

            // Sets the colour immediately; Update keeps it current from then on.
            if (ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateSystemUpgradeCost(upgradessuh.cost)))
            {
                upgradeButton.GetComponent<Image>().color = availableColor;
            }
            else
            {
                upgradeButton.GetComponent<Image>().color = storeColor;
            }


        }


    }

    public void UpgradeSubSystem()
    {
        SubSystemData ssdata = ShipController.control.GetSubSystemData(currentLocation);

        // Looks up the next upgrade again instead of using the field, so the purchase is based on
        // the ship's present state.
        SubSystemUpgradeHolder upgradessuh = ShipController.control.GetUpgradedSubSystemUpgradeData(ssdata.subSystemType);

        if(upgradessuh!=null)
        {
            if (ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateSystemUpgradeCost(upgradessuh.cost)))
            {
                // The level is raised first, then the cost is deducted. The cost comes from the
                // holder fetched before the raise, so the amount charged is for the upgrade just
                // bought.
                ShipController.control.UpgradeSubsystemLevel(ssdata.subSystemType);
                ShipController.control.DeductPurchase(CombatController.combatcontroller.CalculateSystemUpgradeCost(upgradessuh.cost));

                // Reloading moves the text, the sliders and the stored next-upgrade holder to the
                // new level.
                LoadData(currentLocation);

            }
            else
            {

                
                // When the cost cannot be paid, the subsystem is left at its current level.
                MothershipGUI.instance.OpenCannotAffordPanel();

            }
        }

    }

    public void RemoveSubSystem()
    {
        SubSystemData ssdata = ShipController.control.GetSubSystemData(currentLocation);
        // Clears the slot in the shared SubSystemData record for this location.
        ssdata.subSystemType = SubSystemType.Nothing;

        // Every SubSystemPoint in the scene is reloaded so that its icon shows the now-empty slot.
        SubSystemPoint[] ssp = GameObject.FindObjectsOfType<SubSystemPoint>();

        foreach(SubSystemPoint s in ssp)
        {
            s.LoadData();
        }

        // This panel closes and the select panel opens for the same location, so a replacement can
        // be picked.
        MothershipGUI.instance.ClosePanel();

        MothershipGUI.instance.OpenPanelSubSystemSelectPanel(currentLocation);
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame; with no pending upgrade the button stays storeColor.
        if (upgradessuh!=null && ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateSystemUpgradeCost(upgradessuh.cost)))
        {
            upgradeButton.GetComponent<Image>().color = availableColor;
        }
        else
        {
            upgradeButton.GetComponent<Image>().color = storeColor;
        }
    }
}
