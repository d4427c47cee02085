/*
 * Marker for one hardpoint location on the ship screen. LoadData runs at Start and again from
 * HardpointInfo after changes, and sets the weapon icon and level pips. LoadPanel opens the info
 * panel for a fitted weapon or the select panel for an empty slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardpointPoint : MonoBehaviour {

    public HardpointLocation location;

	public Image weaponIcon;

	public GameObject[] levelIcons;
	public Sprite hpLevelFull;
	public Sprite hpLevelEmpty;

	public bool hasWeapon;

	// Use this for initialization
	void Start () {
		LoadData();
	}

	public void LoadData()
	{
		ClearIcons();
		hasWeapon = false;
		HardpointData hpd = ShipController.control.GetHardpointData(location);
		WeaponIconData data = MothershipGUI.instance.GetWeaponIconData(hpd.currentWeaponType);
		SetIcons(data.level);
		weaponIcon.sprite = data.weaponIcon;
        if(hpd.currentWeaponType != WeaponType.Nothing)
        {
            hasWeapon = true;
        }
	}


	/// <summary>
	/// Pips 1 to level are set full and the rest up to index 3 empty: level 2 gives 1 and 2 full
	/// with 3 empty, level 3 fills all three, and level 0 leaves them hidden.
	/// </summary>
	void SetIcons(int level)
	{
		if(level > 0)
        {
            int fullLevels = 1;
            for (int i = fullLevels; i < level+1; i++)
            {
                fullLevels = i;
                levelIcons[i].SetActive(true);
                levelIcons[i].GetComponent<Image>().sprite = hpLevelFull;
            }
            for (int i = fullLevels + 1; i < 4; i++)
            {
                levelIcons[i].SetActive(true);
                levelIcons[i].GetComponent<Image>().sprite = hpLevelEmpty;
            }
		}
	}

	void ClearIcons()
	{
	for ( int i = 1; i < levelIcons.Length; i++)
{
	levelIcons[i].SetActive(false);
}

	}

	public void LoadPanel()
		{
        if(hasWeapon)
        {
            MothershipGUI.instance.OpenPanelHardpointInfoPanel(location);
        }
        else
        {
            MothershipGUI.instance.OpenPanelHardpointSelectPanel(location);
        }

	}
}
