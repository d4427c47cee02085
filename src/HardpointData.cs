using UnityEngine;
using System;



[Serializable]
public class HardpointData
{
    public string hardpointtag;
    public HardpointLocation location;
    /// If unlocked == false, this weapon hardpoint is NOT available for the player.
    public bool unlocked;
    public float unlockedprice;
    /// Price of weapon to unlock from Omnis. 
    public string unlockpricetext;
    /// This is used when the player is buying this weapon slot through Omnis.
    public string friendlyName;
    /// Used by GUI for weapon readout.
    public WeaponType currentWeaponType;
    public bool DronePoint;
}
