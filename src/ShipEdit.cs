/*
 * Drives the ship-editing screen. The player picks a hardpoint tile and then either picks a weapon
 * to buy from a list filtered by category, or sees the installed weapon with its upgrade and sell
 * options. Hardpoint state comes from ShipController.control as HardpointData. Each change is
 * written to that data and mirrored to the selected HardpointTile, which then redraws its icon.
 * Every screen switch first calls DisableScreens, which hides all panels and falls back to the
 * no-hardpoint panel until a hardpoint has been selected. Start registers the static shipedit
 * instance that WeaponTile buttons call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipEdit : MonoBehaviour {

    public GameObject weaponTileScreen;

    public GameObject noHardPointSelectedScreen;
    public GameObject hardPointSelectedScreen;

    [Header("Weapon Item Screen")]
    public GameObject listHolder;
    public GameObject[] categoryChangerGO;
    public WeaponTile[] weapontiles;
    public HardpointTile[] hardpointtiles;
    public Text categoryText;
    /// <summary>
    /// Order of the category cycle. currentCategoryIndex points into this array and wraps at both
    /// ends.
    /// </summary>
    CategoryType[] categorytypes = new CategoryType[4] { CategoryType.Energy, CategoryType.Missile, CategoryType.Physical, CategoryType.Utility };
    int currentCategoryIndex = 0;

    [Header("Hard Point Selector")]
    [Header("Hard Point selected")]
    public GameObject hardpointHolder;

    /// <summary>
    /// Once a hardpoint is chosen, nothing here sets this back to false, so DisableScreens stops
    /// showing the no-hardpoint panel from then on.
    /// </summary>
    public bool isHardpointTileSelected;
    public HardpointTile hardpointTileSelected;
    /// <summary>
    /// The data for the selected hardpoint. InstallWeapon and SellWeapon write currentWeaponType
    /// directly into it.
    /// </summary>
    public HardpointData hardpointData;

    [Header("Hard Point Editing")]
    public Text hardPointInstalledWeaponText;
    public Text hardPointSelectedText;

    public Image upgradeButtonImage;
    public Text upgradeButtonText;
    public Text upgradePriceText;
    public Slider currentWeaponROF;
    public Slider upgradeWeaponROF;
    public Slider currentWeaponDamage;
    public Slider upgradeWeaponDamage;

    public Color validUpgradeColor;
    public Color invalidUpgradeColor;

    public static ShipEdit shipedit;

	// Use this for initialization
	void Start () {
        if (shipedit == null)
        {
            shipedit = this;
        }
        // Tiles are read now and again 0.1 s later. DisableScreens runs 0.05 s later, so panels
        // keep their scene state for those first frames.
        LoadHardpointTileData();
        LoadWeaponTileData();
        Invoke("LoadHardpointTileData", 0.1f);
        LoadCategory(categorytypes[currentCategoryIndex]);
        Invoke("DisableScreens", 0.05f);
	}

    void OnEnable()
    {
    }

    #region Loading
    void LoadHardpointTileData()
    {
        // Inactive children are skipped here. Tiles hidden because their hardpoint is locked
        // therefore drop out of the array on the next reload.
        hardpointtiles = hardpointHolder.GetComponentsInChildren<HardpointTile>();

        HardpointData data;

        foreach (HardpointTile h in hardpointtiles)
        {
            data = ShipController.control.GetHardpointData(h.hardpointTag);
            if (data.unlocked == false)
            {
                h.gameObject.SetActive(false);
                continue;
            }
            h.weaponTypeInstalled = data.currentWeaponType;
            h.LoadWeaponIcon();
        }
    }

    void LoadWeaponTileData()
    {
        // Passing true includes inactive tiles. This is needed because LoadCategory deactivates
        // every tile outside the current category.
        weapontiles = listHolder.GetComponentsInChildren<WeaponTile>(true);
    }

    #endregion

    public void LoadCategory(CategoryType ct)
    {
        // Reloads when the array is empty, for example when LoadCategory runs before any tiles
        // have been collected.
        if (weapontiles.Length == 0)
        {
            LoadWeaponTileData();
        }

        foreach (WeaponTile w in weapontiles)
        {
            // A tile is visible only if it belongs to the chosen category and ShipController
            // reports its weapon as unlocked.
            if (w.categoryType == ct && ShipController.control.IsWeaponUnlocked(w.weaponType))
            {
                w.gameObject.SetActive(true);
            }
            else
            {
                w.gameObject.SetActive(false);
            }
        }
        // The label shows the enum name in upper case; for example, Energy becomes "ENERGY".
        categoryText.text = System.Enum.GetName(typeof(CategoryType), ct).ToUpper();
    }

    public void CategoryRight()
    {
        // Moving right from the last index (3) wraps to 0.
        if (currentCategoryIndex + 1 > categorytypes.Length - 1)
        {
            currentCategoryIndex = 0;
        }
        else
        {
            currentCategoryIndex += 1;
        }
        LoadCategory(categorytypes[currentCategoryIndex]);
    }

    public void CategoryLeft()
    {
        // Moving left from index 0 wraps to the last index (3).
        if (currentCategoryIndex - 1 < 0)
        {
            currentCategoryIndex = categorytypes.Length - 1;
        }
        else
        {
            currentCategoryIndex -= 1;
        }
        LoadCategory(categorytypes[currentCategoryIndex]);
    }

    public void HardPointSelected(HardpointTile hpt)
    {
        // A locked tile is hidden, but the selection below still goes ahead.
        if (!ShipController.control.IsHardpointUnlocked(hpt.hardpointTag))
        {
            hpt.gameObject.SetActive(false);
        }
        hardpointTileSelected = hpt;
        isHardpointTileSelected = true;
        hardpointData = ShipController.control.GetHardpointData(hpt.hardpointTag);
        DisableScreens();
        // An empty hardpoint opens the weapon list. An occupied one opens the installed-weapon
        // panel.
        if (hardpointData.currentWeaponType == WeaponType.Nothing)
        {
            EnableWeaponTileScreen();
        }
        else
        {
            EnableHardpointSelectedScreen();
        }
    }

    public void InstallWeapon(WeaponTile tile)
    {
        WeaponUpgradeHolder data = ShipController.control.GetWeaponUpgradeData(tile.weaponType);
        bool m_purchased;
        // The assignment inside the condition stores the affordability check. When that check
        // passes, the result of the deduction replaces it. If either step fails, the method
        // returns and nothing changes.
        if (m_purchased = ShipController.control.IsValidPurchase(CombatController.combatcontroller.CalculateWeaponCost(data.cost)))
        {
            m_purchased = ShipController.control.DeductPurchase(CombatController.combatcontroller.CalculateWeaponCost(data.cost));
        }

        if (!m_purchased)
        {
            return;
        }

        // The installed type comes from the upgrade data's weapType for the tile's weapon.
        hardpointData.currentWeaponType = data.weapType;
        hardpointTileSelected.weaponTypeInstalled = hardpointData.currentWeaponType;
        hardpointTileSelected.LoadWeaponIcon();
        DisableScreens();
        EnableHardpointSelectedScreen();
    }

    void EnableWeaponTileScreen()
    {
        weaponTileScreen.SetActive(true);
        categoryText.gameObject.SetActive(true);
        for (int i = 0; i < categoryChangerGO.Length; i++)
        {
            categoryChangerGO[i].SetActive(true);
        }
    }

    void EnableHardpointSelectedScreen()
    {
        hardPointSelectedScreen.SetActive(true);
        hardPointSelectedText.text = hardpointData.friendlyName;
        hardPointInstalledWeaponText.text = ShipController.control.GetWeaponUpgradeData(hardpointData.currentWeaponType).friendlyName;
        WeaponUpgradeHolder currentHolder = ShipController.control.GetWeaponUpgradeData(hardpointData.currentWeaponType);
        // The next tier is looked up through weaponUpgradesTo. The result may be null, and the
        // checks below handle that.
        WeaponUpgradeHolder upgradeHolder = ShipController.control.GetWeaponUpgradeData(currentHolder.weaponUpgradesTo);

        currentWeaponDamage.value = currentHolder.Damage;
        currentWeaponROF.value = currentHolder.ROF;

        // There are three outcomes. UPGRADE with a price shows when a next tier exists, is
        // unlocked and is not Nothing. NOT AVAILABLE shows when there is no next tier. LOCKED
        // shows otherwise. Without an upgrade, the upgrade sliders are reset to zero.
        if (upgradeHolder != null && upgradeHolder.isUnlocked() && upgradeHolder.weapType != WeaponType.Nothing)
        {
            upgradeButtonImage.color = validUpgradeColor;
            upgradeButtonText.text = "UPGRADE";
            upgradePriceText.text = "(" + upgradeHolder.guiCostString + ")";
            upgradeWeaponDamage.value = upgradeHolder.Damage;
            upgradeWeaponROF.value = upgradeHolder.ROF;
        }
        else
        {
            upgradeButtonImage.color = invalidUpgradeColor;
            if (upgradeHolder == null || upgradeHolder.weapType == WeaponType.Nothing)
            {
                upgradeButtonText.text = "NOT AVAILABLE";
                upgradePriceText.text = string.Empty;
            }
            else
            {
                upgradeButtonText.text = "LOCKED";
                upgradePriceText.text = string.Empty;
            }
            upgradeWeaponDamage.value = 0;
            upgradeWeaponROF.value = 0;
        }
    }

    void EnableNoHardPointSelectedScreen()
    {
        noHardPointSelectedScreen.SetActive(true);
    }

    public void SellWeapon()
    {
        // hardpointData stays null until a hardpoint has been selected, so selling does nothing
        // before that.
        if (hardpointData != null)
        {
            WeaponUpgradeHolder data = ShipController.control.GetWeaponUpgradeData(hardpointData.currentWeaponType);

            // Weapons flagged with blockRemoval cannot be sold, and no refund is given.
            if (data.blockRemoval)
            {
                return;
            }
            ShipController.control.AddResources(data.sellCost, true);

            // Clears both the data and the tile, so the icon reload below shows the empty-slot
            // icon.
            hardpointData.currentWeaponType = WeaponType.Nothing;
            hardpointTileSelected.weaponTypeInstalled = WeaponType.Nothing;
            DisableScreens();
            EnableNoHardPointSelectedScreen();
            hardpointTileSelected.LoadWeaponIcon();
        }
    }

    /// <summary>
    /// Hides every editing panel and the category controls. Until a hardpoint is selected, it then
    /// shows the no-hardpoint panel.
    /// </summary>
    void DisableScreens()
    {
        weaponTileScreen.SetActive(false);
        noHardPointSelectedScreen.SetActive(false);
        hardPointSelectedScreen.SetActive(false);
        categoryText.gameObject.SetActive(false);
        for (int i = 0; i < categoryChangerGO.Length; i++)
        {
            categoryChangerGO[i].SetActive(false);
        }
        if (!isHardpointTileSelected)
        {
            EnableNoHardPointSelectedScreen();
        }
    }
}
