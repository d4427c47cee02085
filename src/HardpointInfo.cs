/*
 * Drives the panel for one ship hardpoint. It shows the installed weapon's stats beside those of
 * the weapon it upgrades to, and lets the player buy that upgrade or sell the weapon for a refund.
 * LoadData sets the location, and LoadLocationData pulls HardpointData and WeaponUpgradeHolder
 * records from ShipController into the cached fields. Update reads those fields every frame to
 * style the upgrade button. UpgradeWeapon and SellWeapon change the hardpoint's weapon type,
 * refresh this panel or swap to the select panel, and make every HardpointPoint marker reload.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Helper;

public class HardpointInfo : AnimationDisable {

	/// <summary>
	/// Set by LoadData; every other method reads it, so LoadData must run before the panel is used.
	/// </summary>
	HardpointLocation currentLocation;


    public Image arcImage;
    public Image weaponImage;
    public TextMeshProUGUI hardPointLocationText;
    public TextMeshProUGUI weaponInstalledText;
    public TextMeshProUGUI weaponInstalledDescriptionText;
    public GameObject weaponSaleConfirmation;

    [Header("Sliders")]
    public Slider currentDamage;
    public Slider upgradedDamage;

    public Slider currentPower;
    public Slider upgradedPower;

    public Slider currentRateOfFire;
    public Slider upgradedRateOfFire;

    public TextMeshProUGUI specialStatText;
    public Slider currentSpecialStat;
    public Slider upgradedSpecialStat;
    public GameObject specialStatBackground;

    [Header("Buttons")]
    public Color availableColor;
    public Color notAvailableColor;
    public Color storeColor;
    public string upgradeText;
    public string notAvailableText;
    public string notAvailableSubText;
    public Button upgradeButton;
    public GameObject upgradesComplete;
    public TextMeshProUGUI upgradeButtonText;
    public TextMeshProUGUI upgradeButtonCostText;
    public Button reclaimButton;
    public TextMeshProUGUI reclaimRefundText;
    
    /// <summary>
    /// Cached by LoadLocationData: the hardpoint, its installed weapon's record, and the record it
    /// upgrades to, which stays null when the weapon has no upgrade.
    /// </summary>
    HardpointData hpd;
	WeaponUpgradeHolder wuh;
	WeaponUpgradeHolder upgradewuh;

	void Start () {
	
	}

	

	public void LoadData(HardpointLocation location)
	{
		currentLocation = location;
		LoadLocationData();
	}

	// Update is called once per frame
	void Update () {
		// Runs every frame, so the button follows changes in resources or unlocks while the panel
		// is open; the cost goes through CalculateWeaponCost just as in UpgradeWeapon, so the
		// shown price is the one deducted.
		if(upgradewuh != null && upgradewuh.isUnlocked())
		{
			if(ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateWeaponCost( upgradewuh.cost)))
			{
				upgradeButton.GetComponent<Image>().color = availableColor;
			}
			else
			{
                upgradeButton.GetComponent<Image>().color = storeColor;
            }
            upgradeButtonText.text = upgradeText;
            upgradeButtonCostText.text = StarText.RUText(CombatController.combatcontroller.CalculateWeaponCost(upgradewuh.cost));
            upgradeButton.interactable = true;
		}
		else
		{
			upgradeButton.interactable = false;
			upgradeButton.GetComponent<Image>().color = notAvailableColor;
            upgradeButtonText.text = notAvailableText;
            upgradeButtonCostText.text = notAvailableSubText;

        }
	}
	void LoadLocationData()
	{
		// Closing the sale prompt first means a reloaded or reopened panel never starts with it
		// showing.
		CloseWeaponSaleConfirmation();
		hpd = ShipController.control.GetHardpointData(currentLocation);
		SetFiringArcPicture();
		SetWeaponIcon(hpd);
		hardPointLocationText.text = hpd.friendlyName;
		wuh = ShipController.control.GetWeaponUpgradeData(hpd.currentWeaponType);

		// Reset before the check so an earlier upgrade record is not kept for a weapon that has
		// none.
		upgradewuh = null;
		if(wuh.weaponUpgradesTo != WeaponType.Nothing)
		{
			upgradeButton.gameObject.SetActive(true);
			upgradesComplete.SetActive(false);
			upgradewuh = ShipController.control.GetWeaponUpgradeData(wuh.weaponUpgradesTo);
		}
		else
		{
			upgradeButton.gameObject.SetActive(false);
			upgradesComplete.SetActive(true);
        }

        currentDamage.value = wuh.Damage;

        currentPower.value = wuh.PowerUsage;
        currentRateOfFire.value = wuh.ROF;



		if(upgradewuh != null)
		{
			upgradedRateOfFire.value = upgradewuh.ROF;
			upgradedDamage.value = upgradewuh.Damage;
			upgradedPower.value = upgradewuh.PowerUsage;
		}
		else{
			// With no upgrade the upgraded bars drop to zero rather than keeping earlier values.
			upgradedRateOfFire.value = 0;
			upgradedDamage.value = 0;
			upgradedPower.value = 0;
		}
		// The special-stat label, background and both bars appear only when the installed weapon
		// has a special stat.
		if(wuh.hasSpecialStat)
		{

            specialStatText.gameObject.SetActive(true);
            specialStatBackground.SetActive(true);
            currentSpecialStat.gameObject.SetActive(true);
            upgradedSpecialStat.gameObject.SetActive(true);
            currentSpecialStat.value = wuh.SpecialStat;
		if(upgradewuh != null)
			{
				upgradedSpecialStat.value = upgradewuh.SpecialStat;
			}
			else
			{
				upgradedSpecialStat.value = 0;
			}
					specialStatText.text = wuh.specialStatName;
		}
		else
		{
            specialStatText.gameObject.SetActive(false);
            currentSpecialStat.gameObject.SetActive(false);
            upgradedSpecialStat.gameObject.SetActive(false);
            specialStatBackground.SetActive(false);
        }


        reclaimRefundText.text = StarText.RUText(wuh.sellCost);

		weaponInstalledDescriptionText.text = wuh.descriptionText;
		weaponInstalledText.text = wuh.friendlyName + " Installed (Level " + wuh.weaponLevel.ToString() + ")";
	}

	/// <summary>
	/// Uses the first firing-arc entry matching the location; with no match the sprite keeps its
	/// previous value.
	/// </summary>
	void SetFiringArcPicture()
	{
		FiringArcData[] files = MothershipGUI.instance.firingArcPictures;
		foreach (FiringArcData x in files) {
			if (x.location == currentLocation) {
				arcImage.sprite = x.firingArcTexture;
				break;
					}
					}
				}
		/// <summary>
		/// Picks the icon by the installed weapon type, first match wins, and leaves the sprite
		/// unchanged if none matches.
		/// </summary>
		void SetWeaponIcon( HardpointData hpd)
	{
		WeaponIconData[] files = MothershipGUI.instance.weaponIconPictures;
		foreach (WeaponIconData x in files) {
			if (x.weaponType == hpd.currentWeaponType) {
				weaponImage.sprite = x.weaponIcon;
						break;
					}
					}
				}

	/// <summary>
	/// Re-reads the hardpoint and weapon records instead of using the cached fields, and does
	/// nothing when there is no upgrade or it is still locked.
	/// </summary>
	public void UpgradeWeapon()
	{
		HardpointData hpd = ShipController.control.GetHardpointData(currentLocation);
		WeaponUpgradeHolder wuhMain = ShipController.control.GetWeaponUpgradeData(hpd.currentWeaponType);
		if(wuhMain != null)
		{
			if(wuhMain.weaponUpgradesTo != WeaponType.Nothing)
			{
			WeaponUpgradeHolder wuh = ShipController.control.GetWeaponUpgradeData(wuhMain.weaponUpgradesTo);
			if(wuh.isUnlocked())
			{
					if(ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateWeaponCost(wuh.cost)))
					{
                        // Resources are deducted before the weapon type changes; LoadLocationData
                        // then shows the new weapon and its own next upgrade, and UpdateHardPoints
                        // redraws the markers.
                        ShipController.control.DeductPurchase(CombatController.combatcontroller.CalculateWeaponCost(wuh.cost));
                        // Available to upgrade, let's upgrade.
                        hpd.currentWeaponType = wuh.weapType;
						LoadLocationData();
						UpdateHardPoints();
					}
					else
					{
						// Not enough resources
						MothershipGUI.instance.OpenCannotAffordPanel();
					}
				}
			}
		}
	}

	public void OpenWeaponSaleConfirmation()
	{
		weaponSaleConfirmation.SetActive(true);
	}
	
	public void CloseWeaponSaleConfirmation()
	{
		weaponSaleConfirmation.SetActive(false);
	}
	/// <summary>
	/// An empty hardpoint is ignored; otherwise the weapon's sellCost is added back, the slot
	/// becomes Nothing, and this panel is swapped for the select panel of the same location so a
	/// new weapon can be chosen.
	/// </summary>
	public void SellWeapon()
	{
		HardpointData hpd = ShipController.control.GetHardpointData(currentLocation);

		if(hpd.currentWeaponType != WeaponType.Nothing)
		{
			WeaponUpgradeHolder wuh = ShipController.control.GetWeaponUpgradeData(hpd.currentWeaponType);
			ShipController.control.AddResources(wuh.sellCost, true);

			hpd.currentWeaponType = WeaponType.Nothing;
		UpdateHardPoints();
		CloseWeaponSaleConfirmation();
		MothershipGUI.instance.ClosePanel();
		MothershipGUI.instance.OpenPanelHardpointSelectPanel(currentLocation);
		}


	}

	/// <summary>
	/// FindObjectsOfType only returns active objects, so markers on inactive objects are not
	/// reloaded here.
	/// </summary>
	void UpdateHardPoints()
	{
		HardpointPoint[] hardpoints = FindObjectsOfType<HardpointPoint>();
		foreach(HardpointPoint x in hardpoints)
		{
			x.LoadData();
		}
	}

	public void Cancel()
	{
		MothershipGUI.instance.ClosePanel();
	}
	
}
