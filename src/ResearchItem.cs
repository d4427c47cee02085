/*
 * Shows one system upgrade's research panel: its icon, description, unlock list, optional slider,
 * prerequisites and a purchase button. LoadData(type, level) stores the key, and the parameterless
 * LoadData rebuilds the panel from ShipController data for that key. PurchaseUpgrade checks the
 * upgrade, charges the cost and records it, then refreshes this panel and every UpgradePoint and
 * UpgradeLine in the scene so the tree shows the new state. Update recolours the button each frame
 * from the upgrade data that LoadData cached in ugh.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResearchItem : AnimationDisable {

    #region Params

    public Image upgradeIcon;
    public TextMeshProUGUI sliderText;
    public GameObject sliderTextGO;
    public Slider sliderValue;
    public Slider sliderUpgradeValue;
    public TextMeshProUGUI upgradeText;
    public TextMeshProUGUI upgradeDescriptionText;
    public TextMeshProUGUI unlocksText;
    /// <summary>
    /// Together with currentLevel, this is the key for every ShipController lookup in this class.
    /// </summary>
    private SystemUpgradeType currentUpgradeType;

    // research buttons text
    public string canPurchaseText;
    public string purchasedText;
    public string lockedText;
    public string lockedSubText;
    public string cannotAffordText;

    // research level button colours
    public Color availableColor;
    public Color notAvailableColor;
    public Color storeColor;

    // research buttons text completedness
    public GameObject researchCompleteMessage;
    public GameObject gotoHardpointEditorScreen;
    public Button researchButton;
    public TextMeshProUGUI requiresBlurb;
    public string noRequirements;
    public TextMeshProUGUI researchText;
    public TextMeshProUGUI researchCostText;
    /// <summary>
    /// Cached by LoadData and read every frame by Update for the unlock cost; PurchaseUpgrade
    /// fetches its own copy into a local of the same name.
    /// </summary>
    UpgradeHolder ugh;
    int currentLevel;

    #endregion Params

    /// <summary>
    /// The parameterless overload reuses the stored key, so the panel can be refreshed after a
    /// purchase without passing it again.
    /// </summary>
    public void LoadData(SystemUpgradeType upgradeType, int level) {
        currentUpgradeType = upgradeType;
        currentLevel = level;
        LoadData();
    }

    public void LoadData() {
        // load the center information aka the upgrade

        // get upgrade
        SystemUpgradeIconData supgID = MothershipGUI.instance.GetSystemUpgradeIconData(currentUpgradeType, currentLevel);
        // The icon is replaced only for a real upgrade; for Nothing the previous sprite stays.
        if (supgID.type != SystemUpgradeType.Nothing) {
            upgradeIcon.sprite = supgID.upgradeIcon;
        }

        ugh = ShipController.control.GetUpgradeData(currentUpgradeType, currentLevel);
        if (ugh != null) {
            upgradeText.text = (ugh.isSubsystemUpgrade ? "SUBSYSTEM: " : "PASSIVE UPGRADE: ") + ugh.upgradeTag;
            upgradeDescriptionText.text = ugh.description;
            // The unlocks text holds literal backslash-n pairs; each one becomes a real line break
            // plus the same small glyph prefix. For example, "A\nB" shows two lines, each starting
            // with the glyph.
            unlocksText.text = "<size=-5>\uE131</size>   " + ugh.unlocks.Replace("\\n", "\n<size=-5>\uE131</size>   ");

            // show slider
            if (ugh.sliderOneValid) {
                sliderTextGO.SetActive(true);
                sliderText.text = ugh.sliderOneName;
                sliderValue.gameObject.SetActive(true);
                sliderValue.value = ugh.sliderOneValue;
                sliderUpgradeValue.value = ugh.sliderOneUpgradeValue;
            } else {
                // With no slider, both the label and the slider are hidden; sliderUpgradeValue is
                // not toggled here.
                sliderTextGO.SetActive(false);
                sliderValue.gameObject.SetActive(false);
            }

            // check to show string
            requiresBlurb.text = string.Empty;

            if (ugh.prerequisites.Length > 0) {
                // Each prerequisite gives one line: a bought one gets a glyph and spacing before
                // its tag, an unbought one shows only its tag. Every line ends with a newline, the
                // last one included.
                foreach (UpgradeItem ui in ugh.prerequisites) {
                    UpgradeHolder uh = ShipController.control.GetUpgradeData(ui.upgradeItem, ui.level);

                    if (ShipController.control.UpgradeBought(ui.upgradeItem, ui.level)) {
                        requiresBlurb.text += "\uE013" + "      " + uh.upgradeTag;
                    } else {
                        requiresBlurb.text += uh.upgradeTag;
                    }
                    requiresBlurb.text += "\n";
                }
            } else {
                requiresBlurb.text = noRequirements;
            }

            // There are three exclusive states. A bought subsystem shows the hardpoint-editor
            // link, a bought passive upgrade shows the complete message, and anything unbought
            // shows the research button.
            if (ShipController.control.UpgradeBought(currentUpgradeType, currentLevel)) {
                // show complete message
                if (ugh.isSubsystemUpgrade) {
                    researchButton.gameObject.SetActive(false);
                    researchCompleteMessage.SetActive(false);
                    gotoHardpointEditorScreen.SetActive(true);

                } else {
                    researchButton.gameObject.SetActive(false);
                    researchCompleteMessage.SetActive(true);
                    gotoHardpointEditorScreen.SetActive(false);
                }
            } else {
                researchCompleteMessage.SetActive(false);
                researchButton.gameObject.SetActive(true);
                gotoHardpointEditorScreen.SetActive(false);
                // A buyable upgrade stays interactable even when unaffordable, with storeColor
                // instead of availableColor, so PurchaseUpgrade opens the cannot-afford panel. A
                // locked one is greyed and cannot be clicked.
                if (ShipController.control.UpgradeCanBeBought(currentUpgradeType, currentLevel)) {
                    if (ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateSystemUpgradeCost(ugh.unlockCost))) {
                        researchButton.GetComponent<Image>().color = availableColor;
                    } else {
                        researchButton.GetComponent<Image>().color = storeColor;
                    }
                    researchButton.interactable = true;
                    researchText.text = canPurchaseText;
                    researchCostText.text = Assets.Scripts.Helper.StarText.RUText(CombatController.combatcontroller.CalculateSystemUpgradeCost(ugh.unlockCost));
                } else {
                    researchButton.GetComponent<Image>().color = notAvailableColor;
                    researchButton.interactable = false;
                    researchText.text = lockedText;
                    researchCostText.text = lockedSubText;
                }
            }
        } else {
            // No data for this key closes the panel instead of showing it.
            MothershipGUI.instance.ClosePanel();
        }
    }

    /// <summary>
    /// The checks run in order: the data exists, it is not yet bought, it can be bought, and it is
    /// affordable. Only the last failing opens the cannot-afford panel; the earlier ones do
    /// nothing.
    /// </summary>
    public void PurchaseUpgrade() {
        UpgradeHolder ugh = ShipController.control.GetUpgradeData(currentUpgradeType, currentLevel);
        if (ugh != null) {

            if (ShipController.control.UpgradeBought(currentUpgradeType, currentLevel) == false) {

                if (ShipController.control.UpgradeCanBeBought(currentUpgradeType, currentLevel) == true) {

                    // check can be bought
                    if (ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateSystemUpgradeCost(ugh.unlockCost))) {
                        ShipController.control.DeductPurchase(CombatController.combatcontroller.CalculateSystemUpgradeCost(ugh.unlockCost));
                        // The level is recorded from the holder's own type and level, after the
                        // cost has been deducted.
                        ShipController.control.SetUpgradeLevel(ugh.upgradeType, ugh.level);

                        //update bought item
                        LoadData();
                        // update the upgradepoint screen
                        UpgradePoint[] ups = FindObjectsOfType<UpgradePoint>();
                        // After the level is set, every node and connector in the scene reloads,
                        // so nodes whose prerequisites are now met turn buyable.
                        UpgradeLine[] uls = FindObjectsOfType<UpgradeLine>();
                        foreach (UpgradePoint up in ups) {
                            up.LoadData();
                        }

                        foreach (UpgradeLine ul in uls) {
                            ul.LoadData();
                        }
                    } else {
                        // open panel can't afford
                        MothershipGUI.instance.OpenCannotAffordPanel();
                    }
                }
            }
        }
    }

    private void Update() {
        // Only buyable upgrades are recoloured, so the bought and locked colours set by LoadData
        // persist. The colour follows credit changes while the panel is open.
        if (ShipController.control.UpgradeCanBeBought(currentUpgradeType, currentLevel)) {
            // check can be bought
            if (ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateSystemUpgradeCost(ugh.unlockCost))) {
                researchButton.GetComponent<Image>().color = availableColor;
            } else {
                researchButton.GetComponent<Image>().color = storeColor;
            }
        }
    }
}
