/*
 * Plain data component holding a mount point's tag, weapon type and display name.
 */
using UnityEngine; 

public class Hardpoint:MonoBehaviour{

    public string hardpointTag; 
    public WeaponType weapType; 
    public string hardpointFriendlyName; 
}
