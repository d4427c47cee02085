/*
 * Forwards collisions with objects tagged Enemy to the linked ramming weapon.
 */
using UnityEngine;

public class RammingCollider : MonoBehaviour {

    public Ramming rammingWeapon;

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == "Enemy") {
            rammingWeapon.ramIt(collision);
        }
    }
}
