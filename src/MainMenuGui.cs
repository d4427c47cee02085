/*
 * Runs the main menu. On Awake it loads saved ship and story data once, corrects the control
 * scheme, and fills in the sector, resource, lootbox and shop texts. Update polls ShipController,
 * AdHandler and LootboxController each frame to refresh the resource count, the watch-video button
 * and the lootbox progress bar. Button handlers save and start the game, delete the save files,
 * toggle the instruction and option screens, and open share, store and web links through the
 * platform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;
using System.IO;
using Assets.Scripts.Helper;

public class MainMenuGui : MonoBehaviour
{
	public TextMeshProUGUI sectorText;
	public TextMeshProUGUI resourceText;

	public GameObject[] InstructionsActivateTurnOn;
	public GameObject[] InstructionsActivateTurnOff;
	public GameObject loadingScreen;
    public GameObject optionScreen;
    public GameObject lootboxScreen;
    public GameObject purchaseScreen;

    public TextMeshProUGUI lootboxAvailableText;
    public TextMeshProUGUI shopFlavourText;

    public AudioSource mainMenuMusic;


    [Header("Lootbox")]
    public Button watchVideoButton;
    public TextMeshProUGUI watchVideoPointText;
    public String lootboxVideoAvailable;
    public String lootboxVideoUnavailable;
    public String lootboxrewardPointsTextUnavailable;
    public String loadAdErrorTooManyAds;
    public String loadAdErrorNoNetwork;
    public String loadAdErrorGeneric;
    public int secondsToWaitForVideo = 10;
    public String lootboxrewardPointsText = " Points";

    public TextMeshProUGUI availableText;
    public TextMeshProUGUI openedText;
    public Slider progressValue;
    public TextMeshProUGUI progressPointText;

    /// <summary>
    /// Starts at -1 so the first Update always fills in the lootbox progress display.
    /// </summary>
    private float previousLootboxPointValue = -1;
    private int previousLootboxesAvailable;
    public string[] shopStrings;
    private string subject = "Starlost by Northwind Games";
    private string body = "Check out Starlost, a mobile tower defense game available on android. http://game.example";

    private void Awake()
	{
		// The hasLoadedData flags stop a return to the menu from calling Load a second time.
		if (!ShipController.control.hasLoadedData)
		{
			ShipController.control.Load();
			ShipController.control.hasLoadedData = true;
		}
		if (!StoryController.controller.hasLoadedData)
		{
			StoryController.controller.Load();
			StoryController.controller.hasLoadedData = true;
		}
        
        // A left D-pad scheme is kept only with the DiamondRight subsystem layout and a right
        // D-pad scheme only with DiamondLeft; any other pairing falls back to Fullscreen.
        if(ShipController.control.controlscheme == ControlScheme.DpadLeft || ShipController.control.controlscheme == ControlScheme.DpadLowerLeft)
        {
            if (ShipController.control.subSystemLayout != SubsystemLayout.DiamondRight)
            {
                ShipController.control.controlscheme = ControlScheme.Fullscreen;
            }
        }
        else if(ShipController.control.controlscheme == ControlScheme.DpadLowerRight || ShipController.control.controlscheme == ControlScheme.DpadRight)
        {
            if(ShipController.control.subSystemLayout != SubsystemLayout.DiamondLeft)
            {
                ShipController.control.controlscheme = ControlScheme.Fullscreen;
            }
        }

        // Counts unlocked levels against all levels, so 3 unlocked of 12 shows "3 of 12".
        int used = 0, totalAvailable = 0;
		foreach (LevelData lvl in ShipController.control.levelData)
		{
			if (lvl.unlocked)
			{
				used++;
			}
		}
		totalAvailable = ShipController.control.levelData.Length;
		sectorText.text = used.ToString() + " of " + totalAvailable.ToString();
		resourceText.text = StarText.RUText(ShipController.control.Resources);
        if (!ShipController.control.musicEnabled)
        {
            mainMenuMusic.Pause();
        }

        UpdateLootbox();
        // Truncating the float gives an index from 0 to Length-1; with 4 strings the highest
        // value, just under 3.99, becomes 3.
        shopFlavourText.text = shopStrings[(int)(UnityEngine.Random.Range(0f, shopStrings.Length - 0.01f))];

    }
    public void UpdateLootbox()
    {
        if(LootboxController.instance.LootboxAvailableToOpen())
        {
            lootboxAvailableText.text = LootboxController.instance.LootboxesAvailable().ToString() + " Available";
        }
        else
        {
            // Shows 0 whenever no lootbox can be opened, whatever LootboxesAvailable returns.
            lootboxAvailableText.text = 0 + " Available";
        }
    }
	private void Start()
    {
        // Gives every active AudioSource a mostly 3D spatial blend of 0.8.
        AudioSource[] audioarr = FindObjectsOfType<AudioSource>();
        foreach (var item in audioarr)
        {
            item.spatialBlend = 0.8f;
        }
	}


	float timer;
	void Update()
	{
		// Refreshes the resource text every two seconds rather than every frame.
		timer += Time.deltaTime;
		if(timer > 2f)
		{
			resourceText.text = StarText.RUText(ShipController.control.Resources);
			timer = 0;
		}

        // The button follows the ad. It is enabled with the bonus points when a rewarded ad is
        // ready. Otherwise it is disabled and shows a countdown while TimeUntilVideoReady is
        // positive, or the unavailable or error text.
        if (AdHandler.ads.RewardedAdReady())
        {
            if (!watchVideoButton.interactable)
            {
                watchVideoButton.interactable = true;
            }
            // Any <points> placeholder in the template is replaced with the current
            // LootboxBonusPoints value.
            watchVideoPointText.text = lootboxrewardPointsText.Replace("<points>", LootboxController.instance.LootboxBonusPoints().ToString());

        }
        else if(watchVideoButton.interactable && AdHandler.ads.TimeUntilVideoReady() == 0)
        {
            watchVideoButton.interactable = false;
            watchVideoPointText.text = lootboxrewardPointsTextUnavailable;
        }
        else if(AdHandler.ads.TimeUntilVideoReady() != 0)
        {
            if (watchVideoButton.interactable)
            {
                watchVideoButton.interactable = false;
            }
            if (AdHandler.ads.TimeUntilVideoReady() > 0)
            {
                // Drops the last character of the unavailable text and appends the wait, so with 7
                // seconds left it ends in " 7s".
                watchVideoPointText.text = lootboxrewardPointsTextUnavailable.Substring(0, lootboxrewardPointsTextUnavailable.Length - 1) + " " + AdHandler.ads.TimeUntilVideoReady().ToString() + "s";

            }
            else
            {
                watchVideoPointText.text = lootboxrewardPointsTextUnavailable;
            }
        }
        else if(!watchVideoButton.interactable)
        {
            watchVideoPointText.text = lootboxrewardPointsTextUnavailable;

            if (AdHandler.ads.AdError)
            {
                switch (AdHandler.ads.AdLoadError)
                {
                    case "too many ads":
                        watchVideoPointText.text = loadAdErrorTooManyAds;
                        break;
                    case "no network":
                        watchVideoPointText.text = loadAdErrorNoNetwork;
                        break;
                    case "error":
                    default:
                        watchVideoPointText.text = loadAdErrorGeneric;
                        break;
                }
            }
        }

        // The lootbox display is rebuilt only when the points or the available count have changed
        // since the last rebuild.
        if (previousLootboxPointValue != LootboxController.instance.LootboxPoints() || previousLootboxesAvailable != LootboxController.instance.LootboxesAvailable())
        {
            UpdateLootbox();
            availableText.text = LootboxController.instance.LootboxesAvailable().ToString();
            progressPointText.text = LootboxController.instance.LootboxPoints() + " / " + LootboxController.instance.PointsRequiredForLootbox();
            // The float cast keeps the fraction, so 30 of 120 points sets the slider to 0.25.
            progressValue.value = (float)LootboxController.instance.LootboxPoints() / LootboxController.instance.PointsRequiredForLootbox();
            previousLootboxPointValue = LootboxController.instance.LootboxPoints();
            previousLootboxesAvailable = LootboxController.instance.LootboxesAvailable();
        }
    }

    public void StartGame()
    {
        // Both controllers save before the loading scene is loaded.
        ShipController.control.Save();
        StoryController.controller.Save();
        SceneManager.LoadScene("LoadingScene");
    }
    public void OpenLootboxScreen()
    {
        lootboxScreen.SetActive(true);
        lootboxScreen.GetComponent<LootboxGUI>().Show(true);

    }
    public void OpenPurchaseScreen()
    {
        purchaseScreen.SetActive(true);

    }
    
    public void DeleteGame()
	{
		// Each save file is deleted only if it exists, so missing files are skipped.
		if(File.Exists(ShipController.control.savepath + "/PStats.dat"))
		{
			File.Delete(ShipController.control.savepath + "/PStats.dat");
		}
		if(File.Exists(ShipController.control.savepath + "/LevelD.dat"))
		{
			File.Delete(ShipController.control.savepath + "/LevelD.dat");
		}
		if(File.Exists(ShipController.control.savepath + "/HardpointD.dat"))
		{
			File.Delete(ShipController.control.savepath + "/HardpointD.dat");
		}
		if(File.Exists(ShipController.control.savepath + "/SubSystemD.dat"))
		{
			File.Delete(ShipController.control.savepath + "/SubSystemD.dat");
		}
		if(File.Exists(ShipController.control.savepath + "/StoryState.dat"))
		{
			File.Delete(ShipController.control.savepath + "/StoryState.dat");
		}
		// Destroying the ShipController and StoryController objects drops their in-memory state
		// before the main menu scene loads again.
		Destroy(FindObjectOfType<ShipController>().gameObject);
		Destroy(FindObjectOfType<StoryController>().gameObject);
		SceneManager.LoadScene("MainMenu3");
	}
	public void Quit()
	{
		Application.Quit();
	}

	public void OpenFeedback()
	{
		Application.OpenURL("http://game.example/feedback");
    }
    public void OpenFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/examplegame/");
    }



    /// <summary>
    /// Shows the InstructionsActivateTurnOn objects and hides the TurnOff ones; CloseInstructions
    /// reverses both sets.
    /// </summary>
    public void OpenInstructions()
	{
		foreach(GameObject x in InstructionsActivateTurnOn)
		{
			x.SetActive(true);
		}
		foreach(GameObject x in InstructionsActivateTurnOff)
		{
			x.SetActive(false);
		}
	}

	public void CloseInstructions()
	{

		foreach(GameObject x in InstructionsActivateTurnOff)
		{
			x.SetActive(true);
		}
		foreach(GameObject x in InstructionsActivateTurnOn)
		{
			x.SetActive(false);
		}
	}




    public void openOptionsScreen()
    {

        // FindObjectOfType ignores inactive objects, so the screen is activated before the
        // GUIOptionsScreen lookup.
        optionScreen.SetActive(true);

        FindObjectOfType<GUIOptionsScreen>().Load();
    }
    public void closeOptionsScreen()
    {
        // Only fires the animator's Exit trigger; the screen object itself is not deactivated
        // here.
        optionScreen.GetComponent<Animator>().SetTrigger("Exit");
    }

    public void shareText()
    {
        
        // Builds an Android ACTION_SEND intent with a plain-text subject and body, wraps it in a
        // chooser titled "Share Via", and starts it from Unity's current activity.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", chooser);
    }

    public void ShareGooglePlus()
    {

        Application.OpenURL("twitter://user?user_id=000000000000000000");
    }

    public void OpenMarketPlace()
    {
        Application.OpenURL("market://details?id=com.example.game");
    }


}
