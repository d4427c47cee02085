/*
 * Shows a given sale message string in its TextMeshPro text field.
 */
using UnityEngine;
using TMPro;

public class GUIWeaponSold : MonoBehaviour {

    public TextMeshProUGUI weaponTextData;

    public void LoadData(string saleData)
    {
        weaponTextData.text = saleData;
    }
}
