/*
 * Deals the shotgun's damage when its particles hit an enemy, pushing the enemy away from the
 * emitter and playing an optional hit sound.
 */
using UnityEngine;

public class ShotgunWeaponCollider : MonoBehaviour {

	public float Damage;
	public float forceToApply = 5f;
    public AudioSource hitSound;

	// Use this for initialization
	void Start () {
        // Scales the inspector damage once by the lootbox multiplier; a bonus of 1.5 turns 10 into
        // 15.
        Damage *= LootboxController.instance.GetBonusValue(LootboxBonusType.ShotgunDamage);
    }

	void OnParticleCollision(GameObject other) {
		BaseEnemy enemy = other.GetComponent<BaseEnemy> ();
		if (enemy != null) {
			Rigidbody rb = other.GetComponent<Rigidbody>();

			if (rb) {
				// The impulse points from this emitter toward the enemy and is normalized, so
				// forceToApply alone sets its strength.
				Vector3 direction = other.transform.position - this.transform.position;
				 direction = direction.normalized;
				rb.AddForce(direction * forceToApply, ForceMode.Impulse);
			}
				
			enemy.DoDamage (null, Damage, DamageType.Physical);
            if (hitSound != null) {
                hitSound.Play();
            }
        }
	}
}
