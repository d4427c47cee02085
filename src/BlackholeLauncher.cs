/*
 * Activates the linked black hole weapon at this object's position.
 */
using UnityEngine;

public class BlackholeLauncher : MonoBehaviour {

    public BlackholeWeapon blackholeweapon;

    public void Activate() {
        blackholeweapon.Activate(transform.position);
    }
}
