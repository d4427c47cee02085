/*
 * Holds one weapon list entry's settings. Its InstallWeapon passes the tile to ShipEdit.shipedit
 * for purchase.
 */
using UnityEngine;

public class WeaponTile : MonoBehaviour {

    public WeaponType weaponType;
    public WeaponType upgradesTo;
    public CategoryType categoryType;

    public int cost;

    public void InstallWeapon()
    {
        ShipEdit.shipedit.InstallWeapon(this);
    }
}
