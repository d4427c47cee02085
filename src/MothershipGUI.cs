/*
 * Runs the mothership overlay: each frame it tweens the shown resource total toward
 * ShipController's value and refreshes the lootbox count, and at start it shows the sector number
 * from levelOrder. The map, upgrade and hardpoint screens are switched with one highlighted
 * button, and detail panels open one at a time inside panelWindow, with panelOpen recording which
 * one ClosePanel must animate out. Display hides the follow cameras and shows the GUI. Launch
 * saves, then either rebuilds the weapons in place for the current level or loads LoadingScene.
 * The serializable records at the end are the icon data the lookup methods search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Helper;

public class MothershipGUI : MonoBehaviour {

    // Singleton
    public static MothershipGUI instance;

    [Header("Main Screens")]
    public TextMeshProUGUI resourceText;

    public TextMeshProUGUI sectorText;

    public TextMeshProUGUI lootboxText;

    public GameObject UpgradeScreen;

    public GameObject HardpointScreen;

    public GameObject MapScreen;

    public GameObject LootboxScreen;

    public GameObject StoreScreen;

    public Image mapButton;

    public Image turretButton;

    public Image upgradeButton;

    public Color unselectedColour;

    public Color selectedColour;

    /// <summary>
    /// Names the highlighted bottom button; UpdateButton recolours only this one.
    /// </summary>
    MothershipButton selectedButton;

    [Header("Panels")]
    public GameObject panelWindow;

    public GameObject panelWarpLocation;

    public GameObject panelHardpointInfo;

    public GameObject panelHardpointSelect;

    public GameObject panelSubsystemSelect;

    public GameObject panelSubsystemInfo;

    public GameObject panelResearchItem;

    public GameObject panelCannotAfford;

    public GameObject panelPurchaseSuccessful;

    /// <summary>
    /// isPanelOpen says whether a panel is up. panelOpen remembers the last opened panel and is not
    /// cleared on close, so a later ClosePanel triggers that panel's Exit again.
    /// </summary>
    bool isPanelOpen = false;
    PanelType panelOpen;

    [Header("Data")]
    public FiringArcData[] firingArcPictures;

    public WeaponIconData[] weaponIconPictures;

    public SubSystemDataIconData[] SubsystemIconPictures;

    public SubSystemLocationIconData[] SubSystemLocationIconPictures;

    public SystemUpgradeIconData[] UpgradeIconPictures;

    /// <summary>
    /// Level tags in play order; Start shows the current level's place in this list as the sector
    /// number.
    /// </summary>
    public string[] levelOrder;


    #region Unity Core
    void Start() {
        if (instance == null) { instance = this; }

        // Seeding ruUpdate with the total makes the first Update skip the tween. Convert.ToInt32
        // throws OverflowException for a total outside int's range.
        ruUpdate = ShipController.control.Resources;
        UpdateRUValue(Convert.ToInt32(ruUpdate));

        //Find out where the player is in the levels list!
        var index = 1;
        for (int i=0; i < levelOrder.Length; i++) {
            if (levelOrder[i] == ShipController.control.currentLevel ) {
                index = i+1;
            }
        }

        // set sector start at one and count up
        sectorText.text = "SECTOR " + index.ToString() + " OF " + levelOrder.Length.ToString();


        // start inactive!
        if (!ShipController.control.isMainMenu) {
            // Outside the main menu the GUI starts hidden, and Display shows it later.
            gameObject.SetActive(false);
        }
    }

    long ruUpdate;
    // Update is called once per frame
    void Update() {
        // A change in the total starts a one-second ease-out tween from the last shown total to
        // the new one, calling UpdateRUValue on each step. ruUpdate then takes the new total, so
        // the tween starts once per change.
        if (ruUpdate != ShipController.control.Resources) {
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "time", 1,
                    "from", Convert.ToInt32(ruUpdate),
                    "to", Convert.ToInt32(ShipController.control.Resources),
                    "easetype", iTween.EaseType.easeOutExpo,
                    "onupdate", "UpdateRUValue"
                )
            );

            ruUpdate = ShipController.control.Resources;
        }


        // Update lootbox setting
        UpdateLootbox();
    }

    /// <summary>
    /// Runs every frame: the number of boxes shows only while one can be opened, and 0 otherwise.
    /// </summary>
    void UpdateLootbox() {
        // check if can be opened

        // check timer
        if (LootboxController.instance.LootboxAvailableToOpen()) {
            lootboxText.text = LootboxController.instance.LootboxesAvailable().ToString() + " Available";
        } else {
            lootboxText.text = "0 Available";
        }
    }

    // animate with callback
    void UpdateRUValue(int amount) {
        // N0 prints whole numbers with the current culture's group separators, so 12345 becomes
        // 12,345 under an English culture.
        resourceText.text = String.Format("{0:N0}",amount);
    }
    #endregion


    #region ClosePanels
    /// <summary>
    /// Hides the two purchase popups at once, clears isPanelOpen and plays Exit on the panel that
    /// panelOpen names. For any other value of panelOpen, the window is hidden at once instead.
    /// </summary>
    public void ClosePanel() {
        if (panelCannotAfford.activeInHierarchy) {
            panelCannotAfford.SetActive(false);
        }

        if (panelPurchaseSuccessful.activeInHierarchy) {
            panelPurchaseSuccessful.SetActive(false);
        }

        isPanelOpen = false;

        switch (panelOpen) {
            case PanelType.HardPointInfo: {
                    panelHardpointInfo.GetComponent<Animator>().SetTrigger("Exit");
                    break;
                }
            case PanelType.HardPointSelect: {
                    panelHardpointSelect.GetComponent<Animator>().SetTrigger("Exit");
                    break;
                }
            case PanelType.WarpLocation: {
                    panelWarpLocation.GetComponent<Animator>().SetTrigger("Exit");
                    break;
                }
            case PanelType.SubsystemSelect: {
                    panelSubsystemSelect.GetComponent<Animator>().SetTrigger("Exit");
                    break;
                }
            case PanelType.SubsystemInfo: {
                    panelSubsystemInfo.GetComponent<Animator>().SetTrigger("Exit");
                    break;
                }
            case PanelType.ResearchItem: {
                    panelResearchItem.GetComponent<Animator>().SetTrigger("Exit");
                    break;
                }
            default: {
                    panelWindow.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Hides the window only while no panel is open, so a call arriving after a new panel has
    /// opened leaves it up.
    /// </summary>
    public void DisablePanel() {
        if (!isPanelOpen) {
            panelWindow.SetActive(false);
        }
    }
    #endregion

    #region PanelOpeners
    /// <summary>
    /// Each opener first closes the current panel, then records the new one before showing it, and
    /// loads the panel's data once it is active. The other openers below follow the same order.
    /// </summary>
    public void OpenPanelWayPointPanel(string leveltag) {
        ClosePanel();

        isPanelOpen = true;
        panelOpen = PanelType.WarpLocation;
        panelWindow.SetActive(true);
        panelWarpLocation.SetActive(true);
        panelWarpLocation.GetComponent<WarpLocationPanel>().LoadLevel(leveltag);
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects by default, so this refreshes the points and
    /// lines of a map that is showing; OpenWayPoints and Display call it after activating.
    /// </summary>
    public void ReloadWaypointData() {
        //update the destinationpoints and travelllines
        DestinationPoint[] dps = FindObjectsOfType<DestinationPoint>();
        TravelLine[] tls = FindObjectsOfType<TravelLine>();

        foreach (DestinationPoint dp in dps) {
            dp.CheckLevel();
        }

        foreach (TravelLine tl in tls) {
            tl.CheckLevel();
        }

    }

    public void OpenPanelHardpointInfoPanel(HardpointLocation hardpointloc) {
        ClosePanel();

        isPanelOpen = true;
        panelOpen = PanelType.HardPointInfo;
        panelWindow.SetActive(true);
        panelHardpointInfo.SetActive(true);
        panelHardpointInfo.GetComponent<HardpointInfo>().LoadData(hardpointloc);
    }

    public void OpenPanelHardpointSelectPanel(HardpointLocation hardpointloc) {
        ClosePanel();

        isPanelOpen = true;
        panelOpen = PanelType.HardPointSelect;

        panelWindow.SetActive(true);
        panelHardpointSelect.SetActive(true);
        panelHardpointSelect.GetComponent<WeaponSelect>().LoadData(hardpointloc);
    }

    public void OpenPanelSubSystemSelectPanel(SubSystemLocation location) {
        ClosePanel();

        isPanelOpen = true;
        panelOpen = PanelType.SubsystemSelect;

        panelWindow.SetActive(true);
        panelSubsystemSelect.SetActive(true);
        panelSubsystemSelect.GetComponent<SubSystemSelect>().LoadData(location);
    }

    public void OpenPanelSubSystemInfoPanel(SubSystemLocation location) {
        ClosePanel();

        isPanelOpen = true;
        panelOpen = PanelType.SubsystemInfo;

        panelWindow.SetActive(true);
        panelSubsystemInfo.SetActive(true);
        panelSubsystemInfo.GetComponent<SubSystemInfo>().LoadData(location);
    }

    public void OpenPanelResearchItem(SystemUpgradeType upgradeType, int level) {
        ClosePanel();

        isPanelOpen = true;
        panelOpen = PanelType.ResearchItem;

        panelWindow.SetActive(true);
        panelResearchItem.SetActive(true);
        panelResearchItem.GetComponent<ResearchItem>().LoadData(upgradeType, level);
    }

    /// <summary>
    /// These small popups are not tracked in panelOpen; ClosePanel hides them directly.
    /// </summary>
    public void OpenCannotAffordPanel() {
        panelCannotAfford.SetActive(true);
    }

    public void CloseCannotAffordPanel() {
        panelCannotAfford.SetActive(false);
    }

    public void OpenPurchaseSuccessfulPanel() {
        panelPurchaseSuccessful.SetActive(true);
    }

    public void ClosePurchaseSuccessfulPanel() {
        panelPurchaseSuccessful.SetActive(false);
    }
    #endregion

    #region Open Screens
    /// <summary>
    /// The old button is set to the unselected colour before selectedButton changes and the new one
    /// to the selected colour after, since UpdateButton touches one button per call.
    /// </summary>
    public void OpenWayPoints() {
        CloseScreens();

        UpdateButton(unselectedColour);
        selectedButton = MothershipButton.Map;
        UpdateButton(selectedColour);

        MapScreen.SetActive(true);

        // update lines to show both way

        ReloadWaypointData();
        
    }

    /// <summary>
    /// The lootbox and store screens open without closing the current screen or panel.
    /// </summary>
    public void OpenLootboxes() {
        LootboxScreen.SetActive(true);
        LootboxScreen.GetComponent<LootboxGUI>().Show(false);
    }

    public void OpenStore() {
        StoreScreen.SetActive(true);
        if (panelCannotAfford.activeInHierarchy) {
            panelCannotAfford.SetActive(false);
        }
    }

    public void OpenUpgrades() {
        CloseScreens();

        UpdateButton(unselectedColour);
        selectedButton = MothershipButton.Upgrade;
        UpdateButton(selectedColour);

        UpgradeScreen.SetActive(true);
    }

    public void OpenHardpoints() {
        CloseScreens();

        UpdateButton(unselectedColour);
        selectedButton = MothershipButton.Turret;
        UpdateButton(selectedColour);

        HardpointScreen.SetActive(true);
    }

    private void CloseScreens() {
        ClosePanel();

        if (MapScreen.activeInHierarchy) { MapScreen.SetActive(false); }
        if (UpgradeScreen.activeInHierarchy) { UpgradeScreen.SetActive(false); }
        if (HardpointScreen.activeInHierarchy) { HardpointScreen.SetActive(false); }
    }

    /// <summary>
    /// Buttons other than Map, Turret and Upgrade are left unchanged.
    /// </summary>
    private void UpdateButton(Color color) {
        // find correct button and set color to colour
        switch (selectedButton) {
            case MothershipButton.Map: {
                    mapButton.color = color;
                    break;
                }
            case MothershipButton.Turret: {
                    turretButton.color = color;
                    break;
                }
            case MothershipButton.Upgrade: {
                    upgradeButton.color = color;
                    break;
                }
        }
    }

    #endregion

    #region Data Accessors

    /// <summary>
    /// The lookups scan their arrays in order and return the first match, or null when none
    /// matches, so callers need a null check.
    /// </summary>
    public WeaponIconData GetWeaponIconData(WeaponType weaponType) {
        foreach (WeaponIconData wid in weaponIconPictures) {
            if (wid.weaponType == weaponType) {
                return wid;
            }
        }
        return null;
    }

    public SubSystemDataIconData GetSubSystemIconData(SubSystemType sst) {
        foreach (SubSystemDataIconData icon in SubsystemIconPictures) {
            if (sst == icon.type) {
                return icon;
            }
        }
        return null;
    }

    public SubSystemLocationIconData GetSubSystemLocationIconData(SubSystemLocation location) {
        foreach (SubSystemLocationIconData icon in SubSystemLocationIconPictures) {
            if (icon.location == location) {
                return icon;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on type and level together. Instead of null it returns a new record whose type is
    /// Nothing, so callers can test the type.
    /// </summary>
    public SystemUpgradeIconData GetSystemUpgradeIconData(SystemUpgradeType upgradeType, int level) {
        foreach (SystemUpgradeIconData sci in UpgradeIconPictures) {
            if (sci.type == upgradeType && sci.level == level) {
                return sci;
            }
        }

        SystemUpgradeIconData sucID = new SystemUpgradeIconData();
        sucID.type = SystemUpgradeType.Nothing;
        return sucID;
    }
    #endregion

    /// <summary>
    /// Filled by Display and reused by Launch to switch the cameras back on, so Display must run
    /// before Launch takes its in-place path.
    /// </summary>
    CameraFollow[] cfs;

    /// <summary>
    /// The follow cameras are found while still active, since FindObjectsOfType skips inactive
    /// ones, and are switched off before the GUI shows.
    /// </summary>
    public void Display() {
        // shut off follow cams
        cfs = FindObjectsOfType<CameraFollow>();
        foreach (CameraFollow cf in cfs){ cf.gameObject.SetActive(false); }

        gameObject.SetActive(true);

        ReloadWaypointData();

        //garbage collection? - let it do its thing
        GC.Collect();
    }

    /// <summary>
    /// Saves ship and lootbox data first. If the loaded level is the ship's current level, the
    /// weapons are rebuilt in place; otherwise, or when there is no LevelController, the story is
    /// loaded and LoadingScene takes over.
    /// </summary>
    public void Launch() {
        // save data
        ShipController.control.Save();
        LootboxController.instance.Save();

        if (AudioController.music != null) {
            AudioController.music.SetMusic("ambient");
        }

        //if we are clearing up from our current level - we can change the stuff without reloading the level
        if(LevelController.levelcontroller != null){
            if (LevelController.levelcontroller.levelTag == ShipController.control.currentLevel){
                //load stuff
                Hardpoint[] hps = FindObjectsOfType<Hardpoint>();

                List<GameObject> wepObjects = new List<GameObject>();

                //hopefully clear out all of the currently existing guns
                WeaponControl.weaponcontrol.ClearWeapons();
                List<BaseWeapon> baseWeapons = WeaponControl.weaponcontrol.RawWeaponList();
                // The walk runs from the end, so removals cannot shift entries still to visit if
                // Remove shrinks this list.
                for (int i = baseWeapons.Count - 1; i > -1; i--) {
                    if (!baseWeapons[i].isStaticTurret) {
                        WeaponControl.weaponcontrol.Remove(baseWeapons[i]);
                        // clean up drone based weapons
                        IDrone id = baseWeapons[i].GetComponent<IDrone>();
                        if (id != null) {
                            id.CleanUp();
                        }
                    }
                }

                baseWeapons = null;

                //get rid of all children of hardpoints.
                foreach (Hardpoint hp in hps) {
                    // Hardpoint children are destroyed from the last index down.
                    for (int i = hp.transform.childCount - 1; i >= 0; i--) {
                        Destroy(hp.transform.GetChild(i).gameObject);
                    }
                }

                // Any weapon component still carrying an IDrone is cleaned up, and the component
                // itself is destroyed while its GameObject stays.
                BaseWeapon[] weapons = FindObjectsOfType<BaseWeapon>();
                for (int i = weapons.Length - 1; i > -1; i--) {
                    //- deal with big drone stuff
                    IDrone id = weapons[i].GetComponent<IDrone>();
                    if (id != null) {
                        id.CleanUp();
                        Destroy(weapons[i]);
                    }
                }

                // Hardpoint data reloads only after the old weapons are gone.
                WeaponControl.weaponcontrol.ReloadHardPointData();

                //switch on cameras
                foreach (CameraFollow cf in cfs) { cf.gameObject.SetActive(true); }

                ShipController.control.isMainMenu = false;

                gameObject.SetActive(false);


                ShipController.control.ClearSubSystemCalculations();
                ShipController.control.ClearUpgradeCalculations();

                // Both launch paths reset the time scale to 1 before play resumes.
                Time.timeScale = 1f;

                //set the max values in the GuiReport (Doing this here so that if the player buys subsystems it changes on launch)
                if (GuiController.report)
                    GuiController.report.SetBoostChargeAvailableMaxValue(ShipController.control.ShipDashChargeQuantity());

                if (GuiController.report) {
                    GuiController.report.exitMothership();

                    // reload subsystems
                    SubsystemLoader.instance.LoadSubsystems();
                }

                // switch off cloaking
                CombatController.combatcontroller.SetCloakedStatus(false);

                //garbage collection? - let it do its thing
                GC.Collect();
            } else {

                // A different level needs a scene load, so the story state is loaded and
                // LoadingScene is opened.
                ShipController.control.isMainMenu = false;

                StoryController.controller.Load();

                Time.timeScale = 1f;
                SceneManager.LoadScene("LoadingScene");
            }
        }else{

            ShipController.control.isMainMenu = false;

            StoryController.controller.Load();

            Time.timeScale = 1f;
            SceneManager.LoadScene("LoadingScene");
        }
    }

    /// <summary>
    /// Wipes and saves the story flags, loads them back, zeroes the resources collected for the
    /// current level and reloads through LoadingScene; LevelController.levelcontroller must be set.
    /// </summary>
    public void WipeLevelProgression() {
        //reset the story level.
        StoryController.controller.WipeCurrentStoryFlags();
        StoryController.controller.Save();
        
        //reload this level BUT do not reset story controller.
        ShipController.control.isMainMenu = false;

        StoryController.controller.Load();

        Time.timeScale = 1f;

        ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag).resourcesCollected = 0;

        SceneManager.LoadScene("LoadingScene");
    }
}

/// <summary>
/// Marked Serializable so these records can be filled in arrays in the inspector; the icon lookup
/// methods above search them.
/// </summary>
[Serializable]
public class FiringArcData {
    public HardpointLocation location;
    public Sprite firingArcTexture;
}

[Serializable]
public class WeaponIconData {
    public WeaponType weaponType;
    public Sprite weaponIcon;
    public int level;
}

[Serializable]
public class SubSystemDataIconData {
    public SubSystemType type;
    public Sprite subSystemIcon;
}

[Serializable]
public class SubSystemLocationIconData {
    public SubSystemLocation location;
    public Sprite locationIcon;
    public string locationName;
}
