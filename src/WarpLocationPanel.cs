/*
 * A panel describing one map level. LoadLevel stores the level tag, and LoadDetails fills in zone,
 * mission, difficulty, resource and warning information from its LevelData before choosing the
 * warp button's text and state. WarpNow repeats the same decision in order to act: nothing when
 * the ship is already there, buy and then move when the level is unlocked but not purchased, and
 * just move when it is purchased. After a move the panel redraws itself and asks MothershipGUI to
 * reload waypoint data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using TMPro;

public class WarpLocationPanel : AnimationDisable
{
    [Header("Level GUI Stuff")]

    public TextMeshProUGUI locationName;
    public TextMeshProUGUI locationText;
    public GameObject missionIcon;
    public GameObject missionHeader;
    public TextMeshProUGUI missionText;
    public Slider difficultySlider;
    public Slider resourcesSlider;
    public Button warpButton;
    public TextMeshProUGUI warpText;
    public TextMeshProUGUI warpCost;
    public TextMeshProUGUI warningMessage;
    public Button cancelButton;
    public GameObject warningIcon;
    public GameObject visitedMessage;
    public GameObject wipeProgression;
    

    [Header("Default Text")]
    public string defaultCanWarpText;
    public string defaultWarpPurchaseText;
    public string defaultWarplocked;
    public string defaultAlreadyHereText;

    /// <summary>
    /// Tag of the level shown. Only LoadLevel sets it, so LoadLevel must run before LoadDetails or
    /// WarpNow.
    /// </summary>
    private string currentLevel;

    public void LoadLevel(string levelTag)
    {
        currentLevel = levelTag;
        LoadDetails();
    }

    private void LoadDetails()
    {
        LevelData level = ShipController.control.FindLevelDataByTag(currentLevel);
        locationName.text = level.zoneName;
        locationText.text = level.zoneText;
        if(level.missionText !=string.Empty)
        {
            // Replaces the two-character sequence of a backslash followed by n with a real
            // newline, so stored mission text can contain line breaks.
            missionText.text = level.missionText.Replace("\\n", "\n");
            missionHeader.SetActive(true);
            missionIcon.SetActive(true);
        }
        else
        {
            missionHeader.SetActive(false);
            missionIcon.SetActive(false);
            missionText.text = string.Empty;
        }

        difficultySlider.value = level.difficulty;
        resourcesSlider.value = level.resources;
        // Enabled by default; only the already-here and locked cases below disable it.
        warpButton.interactable = true;

        warningMessage.text = level.warningMessage;
        // The icon's visibility follows the text just assigned, so an empty warning hides it.
        if(warningMessage.text == string.Empty)
        {
            warningIcon.SetActive(false);
        }
        else
        {
            warningIcon.SetActive(true);
        }
        // Cleared here so that a cost appears only in the purchase case.
        warpCost.text = string.Empty;

        // Checked before the unlocked and purchased flags, so the current level always reads as
        // already here.
        if(currentLevel== ShipController.control.currentLevel)
        {
            warpText.text = defaultAlreadyHereText;
            warpButton.interactable = false;
        }
        else
        {

            // Unlocked but not bought: shows the unlock cost. The button stays enabled even when
            // the cost is unaffordable, and WarpNow handles that case.
            if (level.unlocked == true && level.purchased == false)
            {
                warpText.text = defaultWarpPurchaseText;
                warpCost.text = Assets.Scripts.Helper.StarText.RUText(level.unlockCost);
            }
            else if (level.unlocked == true && level.purchased == true)
            {
                warpText.text = defaultCanWarpText;


            }
            else
            {
                warpText.text = defaultWarplocked;
                warpCost.text = string.Empty;
                warpButton.interactable = false;
            }
        }

        // The visited marker depends only on finishedLevel, separately from the warp state.
        if (level.finishedLevel == true)
        {
            visitedMessage.SetActive(true);
        }
        else
        {
            visitedMessage.SetActive(false);
        }

    }

    public void WarpNow()
    {

        LevelData level = ShipController.control.FindLevelDataByTag(currentLevel);


        // Uses the same order as LoadDetails, so the button text and the action agree. A locked
        // level matches none of the branches, and nothing happens.
        if(currentLevel == ShipController.control.currentLevel)
        {
            return;
        }
        else if (level.unlocked == true && level.purchased == false)
        {
            if (ShipController.control.IsValidPurchase(level.unlockCost))
            {
                // Funds are taken and purchased is set before the move, so a later warp back here
                // goes through the branch without a cost.
                ShipController.control.DeductPurchase(level.unlockCost);
                level.purchased = true;
                ShipController.control.currentLevel = currentLevel;
                // Redrawn after the move: this level now equals currentLevel and shows as already
                // here.
                LoadDetails();
                MothershipGUI.instance.ReloadWaypointData();

            }
            else
            {

                
                MothershipGUI.instance.OpenCannotAffordPanel();
                
            }

        }
        else if (level.unlocked == true && level.purchased == true)
        {
            ShipController.control.currentLevel = currentLevel;
            LoadDetails();
            MothershipGUI.instance.ReloadWaypointData();

        }


    }

    public void WipeProgression()
    {
        MothershipGUI.instance.WipeLevelProgression();
    }

    public void Cancel()
    {
        MothershipGUI.instance.ClosePanel();
    }

}
