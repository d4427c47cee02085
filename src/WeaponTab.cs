/*
 * A button for one weapon type that forwards clicks to its WeaponSelect panel and takes the
 * highlight colour that panel sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponTab : MonoBehaviour {

    public WeaponType weaponType;

    public WeaponSelect weaponSelect;

    public Image buttonColour;

    public bool DroneWeapon;

    public void LoadWeapon() {
        weaponSelect.SelectWeapon(weaponType);
    }

    public void setColour(Color col) {
        buttonColour.color = col;
    }
}
