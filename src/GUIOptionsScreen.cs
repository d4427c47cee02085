/*
 * Options menu that reads settings from ShipController.control and writes each change back to it,
 * calling Save after every one. Load must run first because it copies the stored layout and
 * control scheme into layoutID and controlschemeID, which the change methods step from. Control
 * schemes cycle through the ControlScheme enum. Subsystem layouts cycle only through the layouts
 * that controlLayoutData allows for the current scheme, and reset to that scheme's first allowed
 * layout when the scheme changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System;

public class GUIOptionsScreen : MonoBehaviour {

    public Color disabledColour;
    public Color enabledColor;
    public Button musicButton;

    public Sprite[] textSpeedLevels;
    public Image textSpeedSprite;

    public SubsystemLayoutData[] layoutData;
    public ControlLayoutData[] controlLayoutData;
    private int layoutID;
    private int controlschemeID;

    //The GameObject for the menu that comes up when you hit the reset game button
    public GameObject confirmResetScreen;

    /// <summary>
    /// Links a control scheme to its label and the layouts allowed with it; the first entry of
    /// validLayouts is the one applied when this scheme is selected.
    /// </summary>
    [Serializable]
    public struct ControlLayoutData
    {
        public string text;
        public ControlScheme scheme;
        public SubsystemLayout[] validLayouts;

    }

    [Serializable]
    public struct SubsystemLayoutData
    {
        public string text;
        public SubsystemLayout layout;
        
    }

    public TextMeshProUGUI layoutText;
    public TextMeshProUGUI controlSchemeText;

    public void Load()
    {
        if (ShipController.control.musicEnabled)
        {
            musicButton.image.color = enabledColor;
        
        }
        else
        {
            musicButton.image.color = disabledColour;
        }

        // textSpeed is used directly as an index into textSpeedLevels.
        textSpeedSprite.sprite = textSpeedLevels[ShipController.control.textSpeed];

        layoutID = (int)ShipController.control.subSystemLayout;
        controlschemeID = (int)ShipController.control.controlscheme;
        SetLayoutText();
        SetControlSchemeText();
    }

    public void disableMe()
    {
        this.gameObject.SetActive(false);
    }

    public void ToggleMusic()
    {
        if (ShipController.control.musicEnabled)
        {
            ShipController.control.musicEnabled = false;
            musicButton.image.color = disabledColour;
            // Pauses rather than stops the main menu music, so UnPause resumes it from the same
            // point.
            FindObjectOfType<MainMenuGui>().mainMenuMusic.Pause();
            ShipController.control.Save();
        }
        else
        {
            ShipController.control.musicEnabled = true;
            musicButton.image.color = enabledColor;
            FindObjectOfType<MainMenuGui>().mainMenuMusic.UnPause();
            ShipController.control.Save();
        }

        
    }

    public void ChangeTextSpeed()
    {
        // Cycles through sprite indices and wraps: with three sprites the speed goes 0, 1, 2, 0.
        if (ShipController.control.textSpeed + 1 > textSpeedLevels.Length - 1)
        {
            ShipController.control.textSpeed = 0;
        }
        else ShipController.control.textSpeed += 1;

        ShipController.control.Save();

        textSpeedSprite.sprite = textSpeedLevels[ShipController.control.textSpeed];
    }

    public void OpenConfirmResetScreen()
    {
        confirmResetScreen.SetActive(true);
    }

    public void CloseConfirmResetScreen()
    {
        confirmResetScreen.SetActive(false);
    }

    public void ChangeSubSystemLayout()
    {
        ControlLayoutData currentControlLayoutData = new ControlLayoutData();
        for(int i = 0; i < controlLayoutData.Length; i++)
        {
            if((int)controlLayoutData[i].scheme == controlschemeID)
            {
                currentControlLayoutData = controlLayoutData[i];
                break;
            }
        }
        // With a single allowed layout there is nothing to cycle to. With several, the next one is
        // chosen and the last wraps to the first, e.g. [A, B, C] from C gives A. A layoutID not in
        // the list stays unchanged.
        if(currentControlLayoutData.validLayouts.Length > 1)
        {
            for(int i = 0; i < currentControlLayoutData.validLayouts.Length; i++)
            {
                if((int)currentControlLayoutData.validLayouts[i] == layoutID)
                {
                    if(i + 1 < currentControlLayoutData.validLayouts.Length)
                    {
                        layoutID = (int)currentControlLayoutData.validLayouts[i + 1];
                    }
                    else
                    {
                        layoutID = (int)currentControlLayoutData.validLayouts[0];
                    }
                    break;
                }
            }
        }

        ShipController.control.subSystemLayout = (SubsystemLayout)layoutID;
        SetLayoutText();
        ShipController.control.Save();
    }

    private void SetLayoutText()
    {
        // No break here, so if several entries share the layout the last one's text is shown; with
        // no match the text is left as it was.
        for(int i = 0; i < layoutData.Length; i++)
        {
            if((int)layoutData[i].layout == layoutID)
            {
                layoutText.text = layoutData[i].text;
            }
        }
    }

    private void SetControlSchemeText()
    {
        for (int i = 0; i < controlLayoutData.Length; i++)
        {
            if ((int)controlLayoutData[i].scheme == controlschemeID)
            {
                controlSchemeText.text = controlLayoutData[i].text;
                break;
            }
        }
    }

    public void ChangeQuality()
    {
        // The preference deletion is written to disk before build index 0 loads, so it persists
        // even if the game quits afterwards.
        PlayerPrefs.DeleteKey("QualitySet");
        PlayerPrefs.Save();
        SceneManager.LoadScene(0);
    }

    public void ChangeControlLayout()
    {
        // Wraps after the last ControlScheme value by count: with three values the ids go 0, 1, 2,
        // 0.
        if(Enum.GetValues(typeof(ControlScheme)).Length -1 < controlschemeID + 1)
        {
            controlschemeID = 0;
        }
        else controlschemeID += 1;
        ShipController.control.controlscheme = (ControlScheme)controlschemeID;
        for(int i = 0; i < controlLayoutData.Length; i++)
        {
            if((int)controlLayoutData[i].scheme == controlschemeID)
            {
                layoutID = (int)controlLayoutData[i].validLayouts[0];
                break;
            }
        }

        ShipController.control.subSystemLayout = (SubsystemLayout)layoutID;

        SetControlSchemeText();
        SetLayoutText();
        ShipController.control.Save();
    }
}
