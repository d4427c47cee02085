/*
 * Applies a preset loadout: loadout item i sets the weapon type of ShipController hardpoint i,
 * every Hardpoint's child objects are destroyed, and WeaponControl reloads from the hardpoint
 * data. With inGameSwitch the live weapon list is emptied first; without it the level tagged
 * leveltemplate gets the loadout's resources and both fuel values are set from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadoutManager : MonoBehaviour
{
    public Loadout[] loadouts;

    public bool inGameSwitch;
    public void SetLoadOut(int loadout)
    {
        for(int i = 0; i < loadouts[loadout].loadoutitems.Length; i++)
        {
            ShipController.control.hardPoints[i].currentWeaponType = loadouts[loadout].loadoutitems[i];
        }

        Hardpoint[] hp = FindObjectsOfType<Hardpoint>();

        if (inGameSwitch)
        {
            WeaponControl.weaponcontrol.ClearWeapons();
            var weapons = WeaponControl.weaponcontrol.RawWeaponList();
            // Walks backward so removing an entry does not shift entries not yet visited.
            for(int i = weapons.Count - 1; i > -1; i--)
            {

                WeaponControl.weaponcontrol.Remove(weapons[i]);
            }
        }
        foreach(Hardpoint x in hp)
        {
            var trans = x.transform;
            for (int i = trans.childCount - 1; i >= 0; i--)
            {
                Destroy(x.transform.GetChild(i).gameObject);
            }
        } 

        WeaponControl.weaponcontrol.ReloadHardPointData();

        if (!inGameSwitch)
        {
            ShipController.control.FindLevelDataByTag("leveltemplate").resourcesCollected = loadouts[loadout].resourcesCollected;
            ShipController.control.gameFuel = loadouts[loadout].fuelLevel;
            ShipController.control.baseFuel = loadouts[loadout].fuelLevel;

        }

    }
}
