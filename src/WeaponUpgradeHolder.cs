/*
 * A serializable inspector record for a weapon upgrade: types, display and price texts, costs, the
 * unlock level, and 0 to 1 stat ratings. isUnlocked compares the ship's turret level with that
 * unlock level.
 */
using UnityEngine;

[ System.Serializable]


public class WeaponUpgradeHolder {

	public bool upgradeCanBeUnlocked;
	public WeaponType weapType;
	public WeaponType weaponUpgradesTo;
	public bool DroneWeapon;
	public string friendlyName;
	public string descriptionText;
	public int cost;
	public int unlockCost;
	public string guiCostString;
	public int sellCost;
	public string sellCostString;
	public int weaponLevel = 1; // level of weapon that will unlock
	public bool blockRemoval;

	[Header("Special Stats")]
	public bool hasSpecialStat;
	public string specialStatName;

	/// <summary>
	/// Range limits these inspector sliders to 0 to 1; code can assign other values.
	/// </summary>
	[Range(0, 1)]
	public float ROF = 0.10f;

	[Range(0, 1)]
	public float Damage = 0.10f;

	[Range(0,1)]
	public float PowerUsage = 0.10f;

	[Range(0, 1)]
	public float SpecialStat = 0.10f;


	
	/// <summary>
	/// For example, turretLevel 2 against weaponLevel 3 returns false, and turretLevel 3 returns
	/// true.
	/// </summary>
	public bool isUnlocked()
	{
		if (ShipController.control.turretLevel >= weaponLevel)
		{
			return true;
		}
		else{


		return false;
			}
	}

	
}
