/*
 * A serializable inspector record for a system upgrade: tag, texts, type, level, prerequisite
 * upgrades, unlock cost, and one optional slider with its current and upgraded values.
 */
using UnityEngine;

[ System.Serializable]
public class UpgradeHolder {

	public string upgradeTag;
	public bool isSubsystemUpgrade;
	public string description;
	public string unlocks;
	public SystemUpgradeType upgradeType;

	public int level;
	public UpgradeItem[] prerequisites;

	public int unlockCost;



	public bool sliderOneValid;
	public string sliderOneName;
	public float sliderOneValue;

	public float sliderOneUpgradeValue;




}
