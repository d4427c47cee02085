/*
 * A serializable inspector record for one subsystem upgrade: display texts, cost, target subsystem
 * and level, and up to four labelled sliders, each used only when its Valid flag is on.
 */
using UnityEngine;

[ System.Serializable]


public class SubSystemUpgradeHolder {

	public string friendlyName;
	public string descriptionText;
	public string upgradeText;
	public int cost = 5000;

	public SubSystemType subSystem;
	public int level;

	
	public bool sliderOneValid;
	public string sliderOneText;
	/// <summary>
	/// Range limits the inspector slider to 0 to 1; code can still assign other values.
	/// </summary>
	[Range(0, 1)]
	public float sliderOneValue;
	
	public bool sliderTwoValid;
	public string sliderTwoText;
	[Range(0, 1)]
	public float sliderTwoValue;

	public bool sliderThreeValid;
	public string sliderThreeText;
	[Range(0, 1)]
	public float sliderThreeValue;

	public bool sliderFourValid;
	public string sliderFourText;
	[Range(0, 1)]
	public float sliderFourValue;
	


}
