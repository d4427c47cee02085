using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxGUI : MonoBehaviour
{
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
	
	public string lootboxVideoAvailable;
	
	public string lootboxVideoUnavailable;
	
	public string lootboxrewardPointsText = " Points";
	
	public string lootboxrewardPointsTextUnavailable;
	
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

	private LootboxGUI.LootboxPanel openedPanel;
	
	private bool isMainMenu;
	
	private float previousLootboxPointValue;
	
	private Vector3 particleSystemOriginalScale;
	
	public void Show(bool mainMenu)
	{
		this.isMainMenu = mainMenu;
		this.previousLootboxPointValue = LootboxController.instance.LootboxPoints();

		this.UpdateScreen();
		
		this.primaryPanel.SetActive(true);
		
		this.mainBG.SetActive(true);
	}
	
	public void UpdateScreen()
	{
		this.availableText.text = LootboxController.instance.LootboxesAvailable().ToString();
		
		this.openedText.text = LootboxController.instance.LootboxesOpened().ToString();
		
		this.progressPointText.text = LootboxController.instance.LootboxPoints() + " / " + LootboxController.instance.PointsRequiredForLootbox();
		
		float lootboxPointProgress = (float)LootboxController.instance.LootboxPoints() / LootboxController.instance.PointsRequiredForLootbox();
		
		this.progressValue.value = lootboxPointProgress;
		
		this.openBoxButtonComponent = this.openBoxButton.GetComponent<Button>();
		
		OrderedDictionary orderedDictionary = LootboxController.instance.TopTwoCategories();
		
		LootboxCategory[] array = new LootboxCategory[orderedDictionary.Keys.Count];
		
		orderedDictionary.Keys.CopyTo(array, 0);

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
		
		if (this.isMainMenu)
		{
			FindObjectOfType<MainMenuGui>().UpdateLootbox();
		}
	}
	
	private void LoadActiveBonusPanel()
	{
		List<GameObject> list = new List<GameObject>();
		
		foreach (Transform transform in this.bonusContentViewport.transform)
		{
			list.Add(transform.gameObject);
		}
		
		list.ForEach(delegate(GameObject child)
		{
			UnityEngine.Object.Destroy(child);
		});
		
		for (int i = 0; i < ShipController.control.lootboxBonusValues.Length; i++)
		{
			LootboxBonus lootboxBonus = ShipController.control.lootboxBonusValues[i];
			
			float bonusScore = LootboxController.instance.GetBonusScore(lootboxBonus.bonusType);
			
			if (bonusScore > 0f)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.bonusObjectPrefab);
				
				LootboxActiveBonusPanel component = gameObject.GetComponent<LootboxActiveBonusPanel>();
				
				gameObject.transform.SetParent(this.bonusContentViewport.transform);
				
				component.title.text = lootboxBonus.name;
				
				component.percentage.text = "+" + (bonusScore * 100f).ToString("0") + "%";
				
				component.transform.localScale = Vector3.one;
				
				component.transform.localPosition = Vector3.zero;
			}
		}
		
		GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.bonusTextPrefab);
		
		gameObject2.transform.SetParent(this.bonusContentViewport.transform);
		
		gameObject2.transform.localScale = Vector3.one;
		
		gameObject2.transform.localPosition = Vector3.zero;
		
		VerticalLayoutGroup component2 = this.bonusContentViewport.GetComponent<VerticalLayoutGroup>();
		
		component2.CalculateLayoutInputVertical();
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
	
	public void OpenLootBoxActivatePanel()
	{
		this.ClosePanel (false);
		
		this.popupOpenBG.SetActive(true);
		
		this.openBoxPanel.SetActive(true);
		
		this.openBoxPanel.GetComponent<Animator>().SetTrigger("Entry");
		
		this.openedPanel = LootboxGUI.LootboxPanel.OpenBox;
	}
	
	public void OpenLootboxOpenedPanel()
	{
		this.openedBoxPanel.SetActive(true);
		
		this.openedBoxPanel.GetComponent<LootboxGUIPopupOpenedBox>().Load();
		
		this.openedBoxPanel.GetComponent<Animator>().SetTrigger("Entry");
		
		this.openedPanel = LootboxGUI.LootboxPanel.OpenedBox;
	}

	public void OpenLootboxFailed()
	{
		this.popupOpenBG.SetActive(false);

		this.openedPanel = LootboxGUI.LootboxPanel.Nothing;
	}
	
	public void OpenBuyConfirm(string SKU)
	{
		PurchaseData purchaseDataByID = LootboxController.instance.GetPurchaseDataByID(SKU);
		
		if (purchaseDataByID != null)
		{
			this.openedPanel = LootboxGUI.LootboxPanel.ConfirmBuy;
			
			this.confirmBuyPanel.SetActive(true);
			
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
	
	public void ClosePanel(bool resetToMain)
	{
		Debug.Log("Closing a panel");
		
		if (!resetToMain)
		{
			bool flag = false;
			
			switch (this.openedPanel)
			{
			case LootboxGUI.LootboxPanel.ConfirmBuy:
				this.confirmBuyPanel.GetComponent<Animator>().SetTrigger("Exit");
				break;
			case LootboxGUI.LootboxPanel.OpenedBox:
				this.openedBoxPanel.GetComponent<Animator>().SetTrigger("Exit");
				this.openedPanel = LootboxGUI.LootboxPanel.Nothing;
				this.UpdateScreen();
				flag = true;
				break;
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
			
			if (flag)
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
	
	private void Update()
	{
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
				string adLoadError = AdHandler.ads.AdLoadError;
				
				switch (adLoadError)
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
		
		if (this.previousLootboxPointValue != LootboxController.instance.LootboxPoints())
		{
			TextMeshProUGUI availableTextComponent = this.availableText;
			
			int lootboxesAvailable = LootboxController.instance.LootboxesAvailable();
			
			availableTextComponent.text = lootboxesAvailable.ToString();
			
			this.openedText.text = LootboxController.instance.LootboxesOpened().ToString();
			
			this.progressPointText.text = LootboxController.instance.LootboxPoints() + " / " + LootboxController.instance.PointsRequiredForLootbox();
			
			float lootboxPointProgress = (float)LootboxController.instance.LootboxPoints() / LootboxController.instance.PointsRequiredForLootbox();
			
			this.progressValue.value = lootboxPointProgress;
			
			this.previousLootboxPointValue = LootboxController.instance.LootboxPoints();
		}
		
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
