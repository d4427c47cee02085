/*
 * Drives the lootbox screen. Show caches the current point total and fills the counters, the
 * progress bar, the open button and the active-bonus list from LootboxController. Update then
 * polls every frame to keep the rewarded-video button, the counters and the open button in step. A
 * single openedPanel value records which popup is showing: the Open methods set it, and ClosePanel
 * reads it to decide what closing means, so the open-box animation leads on to the opened-box
 * result. Other popup scripts call back into this object through FindObjectOfType.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxGUI : MonoBehaviour
{
	/// <summary>
	/// Tells ClosePanel which popup to act on; Nothing means no popup is tracked and closing does
	/// nothing.
	/// </summary>
	private enum LootboxPanel
	{
        Nothing,
		ConfirmBuy,
		OpenedBox,
		OpenBox,
		Objectives
	}
	
	public GameObject bonusContentViewport;
	
	public GameObject bonusObjectPrefab;
	
	public GameObject bonusTextPrefab;
	
	public GameObject openBoxButton;
	
	private Button openBoxButtonComponent;
	
	public GameObject noBoxIcon;
	
	public ParticleSystem openBoxParticleSystemOne;
	
	public ParticleSystem openBoxParticleSystemTwo;
	
	public Slider sliderOneValue;
	
	public TextMeshProUGUI sliderOneText;
	
	public TextMeshProUGUI sliderOnePointGainText;
	
	public Slider sliderTwoValue;
	
	public TextMeshProUGUI sliderTwoText;
	
	public TextMeshProUGUI sliderTwoPointGainText;
	
	public ParticleSystem overallProgressParticleSystem;
	
	public Button watchVideoButton;
	
	public TextMeshProUGUI watchVideoAvailableText;
	
	public TextMeshProUGUI watchVideoPointText;
	
	/// <summary>
	/// Shown when a rewarded ad is ready; a literal backslash-n typed into the text is turned into
	/// a real line break before display.
	/// </summary>
	public string lootboxVideoAvailable;
	
	public string lootboxVideoUnavailable;
	
	/// <summary>
	/// Template for the reward line; any "&lt;points&gt;" in it is replaced with the value of
	/// LootboxController.LootboxBonusPoints.
	/// </summary>
	public string lootboxrewardPointsText = " Points";
	
	/// <summary>
	/// Used while no video can be watched; during a countdown its last character is dropped and the
	/// remaining seconds are appended.
	/// </summary>
	public string lootboxrewardPointsTextUnavailable;
	
	/// <summary>
	/// This and the next two texts replace the reward line when the ad handler reports a load
	/// error, chosen by the error string.
	/// </summary>
	public string loadAdErrorTooManyAds;
	
	public string loadAdErrorNoNetwork;
	
	public string loadAdErrorGeneric;
	
	public Slider progressValue;
	
	public TextMeshProUGUI progressPointText;
	
	public GameObject progressParticleSystem;
	
	public TextMeshProUGUI availableText;
	
	public TextMeshProUGUI openedText;
	
	public string openPanelTrigger;
	
	public string closePanelTrigger;
	
	[Header("Panel")]
	public GameObject mainBG;
	
	public GameObject popupOpenBG;
	
	public GameObject primaryPanel;
	
	public GameObject confirmBuyPanel;
	
	public GameObject purchasePanel;
	
	public GameObject objectiveStatsPanel;
	
	public GameObject openedBoxPanel;
	
	public GameObject openBoxPanel;

	public GameObject purchaseConfirmedPanel;

	public GameObject purchaseFailedPanel;

	/// <summary>
	/// Current popup state; the Open methods set it and ClosePanel reads it and resets it.
	/// </summary>
	private LootboxGUI.LootboxPanel openedPanel;
	
	/// <summary>
	/// Set by Show; when true, UpdateScreen also refreshes the main menu's lootbox display.
	/// </summary>
	private bool isMainMenu;
	
	/// <summary>
	/// Point total last drawn; Update redraws the counters only when the controller's total differs
	/// from it.
	/// </summary>
	private float previousLootboxPointValue;
	
	private Vector3 particleSystemOriginalScale;
	
	/// <summary>
	/// Caches the point total before drawing, so the first Update finds no change and does not
	/// redraw the same values again.
	/// </summary>
	public void Show(bool mainMenu)
	{
		this.isMainMenu = mainMenu;
		this.previousLootboxPointValue = LootboxController.instance.LootboxPoints();

		this.UpdateScreen();
		
		this.primaryPanel.SetActive(true);
		
		this.mainBG.SetActive(true);
	}
	
	/// <summary>
	/// Redraws the counters, progress bar, open button state and bonus list in one pass. It is
	/// called by Show and when the opened-box popup closes.
	/// </summary>
	public void UpdateScreen()
	{
		this.availableText.text = LootboxController.instance.LootboxesAvailable().ToString();
		
		this.openedText.text = LootboxController.instance.LootboxesOpened().ToString();
		
		this.progressPointText.text = LootboxController.instance.LootboxPoints() + " / " + LootboxController.instance.PointsRequiredForLootbox();
		
		// The cast makes this a float division: 30 points of 120 required gives 0.25 rather than
		// the integer 0.
		this.progressValue.value = (float)LootboxController.instance.LootboxPoints() / LootboxController.instance.PointsRequiredForLootbox();
		
		// Fetched here as well as in Start, so the field is set even when Show runs before this
		// object's Start.
		this.openBoxButtonComponent = this.openBoxButton.GetComponent<Button>();
		
		OrderedDictionary topCategories = LootboxController.instance.TopTwoCategories();
		
		LootboxCategory[] topCategoryKeys = new LootboxCategory[topCategories.Keys.Count];
		
		topCategories.Keys.CopyTo(topCategoryKeys, 0);

		// The button state and the two particle effects follow availability, and each effect is
		// only started or stopped when it is not already in that state.
		if (LootboxController.instance.LootboxAvailableToOpen())
		{
			this.openBoxButtonComponent.interactable = true;
			
			if (this.openBoxParticleSystemOne != null && !this.openBoxParticleSystemOne.isPlaying)
			{
				this.openBoxParticleSystemOne.Play();
			}
			
			if (this.openBoxParticleSystemTwo != null && !this.openBoxParticleSystemTwo.isPlaying)
			{
				this.openBoxParticleSystemTwo.Play();
			}
		}
		else
		{
			this.openBoxButtonComponent.interactable = false;
			
			if (this.openBoxParticleSystemOne != null && this.openBoxParticleSystemOne.isPlaying)
			{
				this.openBoxParticleSystemOne.Stop();
			}
			
			if (this.openBoxParticleSystemTwo != null && this.openBoxParticleSystemTwo.isPlaying)
			{
				this.openBoxParticleSystemTwo.Stop();
			}
		}
		
		this.LoadActiveBonusPanel();
		
		// Only the main menu has a MainMenuGui display to keep in step.
		if (this.isMainMenu)
		{
			FindObjectOfType<MainMenuGui>().UpdateLootbox();
		}
	}
	
	/// <summary>
	/// Rebuilds the bonus list: it clears the viewport, then adds one entry per configured bonus
	/// with a positive score and, last of all, the fixed text prefab.
	/// </summary>
	private void LoadActiveBonusPanel()
	{
		List<GameObject> children = new List<GameObject>();
		
		// Children are gathered into a list first so that the destroy calls do not run while the
		// transform is being enumerated.
		foreach (Transform childTransform in this.bonusContentViewport.transform)
		{
			children.Add(childTransform.gameObject);
		}
		
		children.ForEach(delegate(GameObject child)
		{
			UnityEngine.Object.Destroy(child);
		});
		
		for (int i = 0; i < ShipController.control.lootboxBonusValues.Length; i++)
		{
			LootboxBonus lootboxBonus = ShipController.control.lootboxBonusValues[i];
			
			float bonusScore = LootboxController.instance.GetBonusScore(lootboxBonus.bonusType);
			
			// Bonuses with a score of zero or less get no entry.
			if (bonusScore > 0f)
			{
				GameObject bonusObject = UnityEngine.Object.Instantiate<GameObject>(this.bonusObjectPrefab);
				
				LootboxActiveBonusPanel bonusPanel = bonusObject.GetComponent<LootboxActiveBonusPanel>();
				
				// SetParent keeps the world position and scale, so both are reset to local
				// defaults afterwards to sit correctly in the layout.
				bonusObject.transform.SetParent(this.bonusContentViewport.transform);
				
				bonusPanel.title.text = lootboxBonus.name;
				
				// The score is a fraction: 0.15 gives 15 and shows as "+15%".
				bonusPanel.percentage.text = "+" + (bonusScore * 100f).ToString("0") + "%";
				
				bonusPanel.transform.localScale = Vector3.one;
				
				bonusPanel.transform.localPosition = Vector3.zero;
			}
		}
		
		GameObject bonusText = UnityEngine.Object.Instantiate<GameObject>(this.bonusTextPrefab);
		
		bonusText.transform.SetParent(this.bonusContentViewport.transform);
		
		bonusText.transform.localScale = Vector3.one;
		
		bonusText.transform.localPosition = Vector3.zero;
		
		// Makes the layout group recompute its vertical sizes after the children change.
		this.bonusContentViewport.GetComponent<VerticalLayoutGroup>().CalculateLayoutInputVertical();
	}
	
	private void Start()
	{
		this.openBoxButtonComponent = this.openBoxButton.GetComponent<Button>();
	}
	
	public void Close()
	{
		if (this.isMainMenu)
		{
			this.primaryPanel.GetComponent<Animator>().SetTrigger("Exit");
			
			this.mainBG.SetActive(false);
		}
		else
		{
			this.primaryPanel.GetComponent<Animator>().SetTrigger("Exit");
			
			this.mainBG.SetActive(false);
		}
	}
	
	public void WatchRewardVideo()
	{
		AdHandler.ads.ShowRewardedVideoAd();
	}
	
	/// <summary>
	/// Closes whatever popup is currently tracked before showing the open-box popup over the popup
	/// background.
	/// </summary>
	public void OpenLootBoxActivatePanel()
	{
		this.ClosePanel (false);
		
		this.popupOpenBG.SetActive(true);
		
		this.openBoxPanel.SetActive(true);
		
		this.openBoxPanel.GetComponent<Animator>().SetTrigger("Entry");
		
		this.openedPanel = LootboxGUI.LootboxPanel.OpenBox;
	}
	
	/// <summary>
	/// Loads the result of the box just opened before playing the entry animation, so the popup
	/// shows the new values.
	/// </summary>
	public void OpenLootboxOpenedPanel()
	{
		this.openedBoxPanel.SetActive(true);
		
		this.openedBoxPanel.GetComponent<LootboxGUIPopupOpenedBox>().Load();
		
		this.openedBoxPanel.GetComponent<Animator>().SetTrigger("Entry");
		
		this.openedPanel = LootboxGUI.LootboxPanel.OpenedBox;
	}

	/// <summary>
	/// Called when LootboxController refuses to open a box; the open-box popup has already hidden
	/// itself, so only the background and the state are cleared.
	/// </summary>
	public void OpenLootboxFailed()
	{
		this.popupOpenBG.SetActive(false);

		this.openedPanel = LootboxGUI.LootboxPanel.Nothing;
	}
	
	/// <summary>
	/// An unknown SKU returns null from the controller and leaves the screen unchanged.
	/// </summary>
	public void OpenBuyConfirm(string SKU)
	{
		PurchaseData purchaseDataByID = LootboxController.instance.GetPurchaseDataByID(SKU);
		
		if (purchaseDataByID != null)
		{
			this.openedPanel = LootboxGUI.LootboxPanel.ConfirmBuy;
			
			this.confirmBuyPanel.SetActive(true);
			
			// FindObjectOfType only finds active objects, so the panel must be activated on the
			// line above before this lookup.
			FindObjectOfType<LootboxGUIConfirmBuyBox>().Load(purchaseDataByID.ID);
			
			this.popupOpenBG.SetActive(true);
		}
	}
	
	public void OpenObjectiveStatsPanel()
	{
		this.objectiveStatsPanel.SetActive(true);
		
		this.objectiveStatsPanel.GetComponent<Animator>().SetTrigger("Entry");
		
		this.openedPanel = LootboxGUI.LootboxPanel.Objectives;
	}
	
	/// <summary>
	/// With resetToMain set, every popup and the background are hidden at once. Otherwise only the
	/// tracked popup is closed, and what follows depends on which one it is.
	/// </summary>
	public void ClosePanel(bool resetToMain)
	{
		Debug.Log("Closing a panel");
		
		if (!resetToMain)
		{
			bool hidePopupBackground = false;
			
			switch (this.openedPanel)
			{
			// Only the exit animation plays here; the state and the background stay as they are.
			case LootboxGUI.LootboxPanel.ConfirmBuy:
				this.confirmBuyPanel.GetComponent<Animator>().SetTrigger("Exit");
				break;
			// Closing the result returns to the main screen, so the state is cleared, everything
			// is redrawn with the new counts, and the background is hidden below.
			case LootboxGUI.LootboxPanel.OpenedBox:
				this.openedBoxPanel.GetComponent<Animator>().SetTrigger("Exit");
				this.openedPanel = LootboxGUI.LootboxPanel.Nothing;
				this.UpdateScreen();
				hidePopupBackground = true;
				break;
			// Closing the open-box popup, which happens when its animation finishes, moves
			// straight on to the opened-box result panel and leaves the background visible.
			case LootboxGUI.LootboxPanel.OpenBox:
				this.openBoxPanel.GetComponent<LootboxGUIPopupOpenBox>().disableMe();
				this.OpenLootboxOpenedPanel();
				break;
			case LootboxGUI.LootboxPanel.Objectives:
				this.objectiveStatsPanel.GetComponent<Animator>().SetTrigger("Exit");
				this.openedPanel = LootboxGUI.LootboxPanel.Nothing;
				Debug.Log("Closing stats panel");
				break;
			}
			
			if (hidePopupBackground)
			{
				this.popupOpenBG.SetActive(false);
			}
		}
		else
		{
			this.popupOpenBG.SetActive(false);
			
			this.openedPanel = LootboxGUI.LootboxPanel.Nothing;

			this.purchasePanel.SetActive(false);

			this.purchaseConfirmedPanel.SetActive(false);

			this.purchaseFailedPanel.SetActive(false);

			this.openedBoxPanel.SetActive(false);
			
			this.confirmBuyPanel.SetActive(false);
			
			this.openBoxPanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each frame it picks the video button's state and texts, redraws the counters when the point
	/// total has changed, and keeps the open button, the empty-box icon and the particle effects in
	/// line with box availability.
	/// </summary>
	private void Update()
	{
		// When an ad is ready, the texts are written only on the change from not interactable, not
		// every frame.
		if (AdHandler.ads.RewardedAdReady())
		{
			if (!this.watchVideoButton.interactable)
			{
				this.watchVideoButton.interactable = true;
				
				this.watchVideoAvailableText.SetText(this.lootboxVideoAvailable.Replace("\\n", "\n"));
				
				this.watchVideoPointText.text = this.lootboxrewardPointsText.Replace("<points>", LootboxController.instance.LootboxBonusPoints().ToString());
			}
		}
		else if (this.watchVideoButton.interactable && AdHandler.ads.TimeUntilVideoReady() == 0)
		{
			this.watchVideoButton.interactable = false;
			
			this.watchVideoAvailableText.SetText(this.lootboxVideoUnavailable.Replace("\\n", "\n"));
			
			this.watchVideoPointText.text = this.lootboxrewardPointsTextUnavailable;
		}
		else if (AdHandler.ads.TimeUntilVideoReady() != 0)
		{
			this.watchVideoButton.interactable = false;
			
			this.watchVideoAvailableText.SetText(this.lootboxVideoUnavailable.Replace("\\n", "\n"));
			
			if (AdHandler.ads.TimeUntilVideoReady() > 0)
			{
				this.watchVideoPointText.text = this.lootboxrewardPointsTextUnavailable.Substring(0, this.lootboxrewardPointsTextUnavailable.Length - 1) + " " + AdHandler.ads.TimeUntilVideoReady() + "s";
			}
			else
			{
				this.watchVideoPointText.text = this.lootboxrewardPointsTextUnavailable;
			}
		}
		else if (!this.watchVideoButton.interactable)
		{
			this.watchVideoAvailableText.SetText(this.lootboxVideoUnavailable.Replace("\\n", "\n"));
			
			this.watchVideoPointText.text = this.lootboxrewardPointsTextUnavailable;
			
			if (AdHandler.ads.AdError)
			{
				switch (AdHandler.ads.AdLoadError)
				{
				case "too many ads":
					this.watchVideoPointText.text = this.loadAdErrorTooManyAds;
					break;
				case "no network":
					this.watchVideoPointText.text = this.loadAdErrorNoNetwork;
					break;
				default:
					this.watchVideoPointText.text = this.loadAdErrorGeneric;
					break;
				}
			}
		}
		
		// Compared against the cached total, so the text and slider are rewritten only when points
		// actually change, and the cache is then updated.
		if (this.previousLootboxPointValue != LootboxController.instance.LootboxPoints())
		{
			this.availableText.text = LootboxController.instance.LootboxesAvailable().ToString();
			
			this.openedText.text = LootboxController.instance.LootboxesOpened().ToString();
			
			this.progressPointText.text = LootboxController.instance.LootboxPoints() + " / " + LootboxController.instance.PointsRequiredForLootbox();
			
			this.progressValue.value = (float)LootboxController.instance.LootboxPoints() / LootboxController.instance.PointsRequiredForLootbox();
			
			this.previousLootboxPointValue = LootboxController.instance.LootboxPoints();
		}
		
		// Swaps between the open button and the empty-box icon, touching each object only when its
		// active state must change.
		if (LootboxController.instance.LootboxAvailableToOpen())
		{
			if (!this.openBoxButton.activeInHierarchy)
			{
				this.openBoxButton.SetActive(true);
			}
			
			if (this.noBoxIcon.activeInHierarchy)
			{
				this.noBoxIcon.SetActive(false);
			}
		}
		else
		{
			if (this.openBoxButton.activeInHierarchy)
			{
				this.openBoxButton.SetActive(false);
			}
			
			if (!this.noBoxIcon.activeInHierarchy)
			{
				this.noBoxIcon.SetActive(true);
			}
		}
		
		// Works on transitions only: the button's interactable flag acts as the record of whether
		// the effects are already running.
		if (LootboxController.instance.LootboxAvailableToOpen())
		{
			if (!this.openBoxButtonComponent.interactable)
			{
				if (!this.openBoxParticleSystemOne.isPlaying)
				{
					this.openBoxParticleSystemOne.Play();
				}
				
				if (this.openBoxParticleSystemTwo != null && !this.openBoxParticleSystemTwo.isPlaying)
				{
					this.openBoxParticleSystemTwo.Play();
				}
				
				this.openBoxButtonComponent.interactable = true;
			}
		}
		else if (this.openBoxButtonComponent.interactable)
		{
			this.openBoxButtonComponent.interactable = false;
			
			if (this.openBoxParticleSystemOne.isPlaying)
			{
				this.openBoxParticleSystemOne.Stop();
			}
			
			if (this.openBoxParticleSystemTwo != null && this.openBoxParticleSystemTwo.isPlaying)
			{
				this.openBoxParticleSystemTwo.Stop();
			}
		}
	}
	
	private void LerpLootboxPoints(float value)
	{
		this.progressValue.value = value;
	}
}
