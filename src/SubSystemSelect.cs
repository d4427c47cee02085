/*
 * A panel for choosing which subsystem type to install at a location. LoadData(location) stores
 * the location and redraws for the type last chosen. LoadData(type), which each SubSystemTab also
 * calls, highlights the matching tabs, fills in the details and sets the select button's state.
 * SelectSubSystem writes the chosen type into the location's SubSystemData, switches to the info
 * panel and refreshes every SubSystemPoint.
 */
using UnityEngine;
using Assets.Scripts.Helper;
using UnityEngine.UI;
using TMPro;

public class SubSystemSelect : AnimationDisable
{
    /// <summary>
    /// Public and kept between openings, so reopening the panel shows the type chosen last time.
    /// </summary>
    public SubSystemType currentSubSystem;
    private SubSystemLocation currentlocation;

    public Image positionImage;
    public TextMeshProUGUI positionText;
    public TextMeshProUGUI subSystemTypeText;
    public TextMeshProUGUI subSystemDescriptionText;
    public TextMeshProUGUI subSystemUpgradeText;
    public string subSystemLockedText;
    public string subSystemLocationPreText;

    public Image subSystemImage;

    public Color unselectedSubSystem;
    public Color selectedSubSystem;
    public Color lockedColor;
    public Color unlockedColor;
    public string unAvailableLockedText;
    public string unAvailableInUseText;
    public string availableText;

    public Button selectButton;
    public TextMeshProUGUI selectButtonText;

    public void LoadData(SubSystemLocation location)
    {
        this.currentlocation = location;
        LoadData(currentSubSystem);
    }

    public void LoadData(SubSystemType subSystem)
    {
        this.currentSubSystem = subSystem;

        // Every tab in the scene is reloaded. Tabs whose systemType matches the chosen type get
        // selectedSubSystem; all others get unselectedSubSystem.
        SubSystemTab[] tabs = GameObject.FindObjectsOfType<SubSystemTab>();
        foreach(SubSystemTab t in tabs)
        {
            t.LoadData();
            if(t.systemType == currentSubSystem)
            {
                t.SetColor(selectedSubSystem);
            }
            else
            {
                t.SetColor(unselectedSubSystem);
            }
        }

        SubSystemLocationIconData data = MothershipGUI.instance.GetSubSystemLocationIconData(currentlocation);
        positionImage.sprite = data.locationIcon;
        positionText.text = subSystemLocationPreText + " " + data.locationName;

        subSystemImage.sprite = MothershipGUI.instance.GetSubSystemIconData(subSystem).subSystemIcon;


        // Cleared first so no text from a previously shown type remains. The locked branch below
        // leaves the description empty.
        subSystemTypeText.text = string.Empty;
        subSystemDescriptionText.text = string.Empty;
        subSystemUpgradeText.text = string.Empty;

        // A null holder is treated as a type that is not available yet, which produces the locked
        // state.
        SubSystemUpgradeHolder ssuh = ShipController.control.GetCurrentSubSystemUpgradeData(subSystem);
        if (ssuh!=null)
        {
            // When IsSubSystemAlreadyInstalled reports true, the button is disabled, but the
            // type's details are still shown.
            if(ShipController.control.IsSubSystemAlreadyInstalled(currentSubSystem))
            {
                
                selectButton.interactable = false;
                selectButtonText.text = unAvailableInUseText;
                selectButton.image.color = lockedColor;
            }
            else
            {
                selectButton.interactable = true;
                selectButtonText.text = availableText;
                selectButton.image.color = unlockedColor;
            }

            subSystemTypeText.text = ssuh.friendlyName + " selected";
            subSystemDescriptionText.text = ssuh.descriptionText;
            subSystemUpgradeText.text = ssuh.upgradeText;
        }
        else
        {
            subSystemTypeText.text = unAvailableLockedText;
            selectButton.interactable = false;
            selectButton.image.color = lockedColor;
            selectButtonText.text = unAvailableLockedText;
            subSystemUpgradeText.text = subSystemLockedText;
        }



    }

    public void SelectSubSystem()
    {
        SubSystemData ssdata = ShipController.control.GetSubSystemData(currentlocation);
        // Writes straight into the record returned for the location, which changes the ship's
        // stored layout.
        ssdata.subSystemType = currentSubSystem;

        MothershipGUI.instance.ClosePanel();

        MothershipGUI.instance.OpenPanelSubSystemInfoPanel(currentlocation);

        // The refresh comes after the write, so each location marker picks up the new icon and
        // colour.
        SubSystemPoint[] ssp = GameObject.FindObjectsOfType<SubSystemPoint>();

        foreach (SubSystemPoint s in ssp)
        {
            s.LoadData();
        }

    }
}
