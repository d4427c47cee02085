/*
 * Serializable data holding a name, resources, fuel level and weapon list.
 */
using UnityEngine;

[System.Serializable]
public class Loadout
{
    public string name;
    public int resourcesCollected;
    public float fuelLevel;

    public WeaponType[] loadoutitems;

}
