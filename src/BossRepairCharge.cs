/*
 * Charge attack. When the target is in range, the cooldown is ready and the combat controller's
 * isOnFuelDock flag is set, Priority stores 1 in prioritycache, and Fire then gives the boss's
 * rigidbody an impulse toward the ship.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossRepairCharge : BossWeapon
{
	public AudioSource chargeSound;
	public float chargeForce;

	public ParticleSystem hornParticleSystem;

	private Transform parentTransform;
	private Transform transformcache;
	private Rigidbody rb;

	private Collider[] collcache;
	private Vector3 directionCache;
	private float prioritycache;

	public override BossWeaponMessage Fire ()
	{
		// prioritycache is set by Priority, which BossBase calls before Fire in the same frame.
		if (prioritycache == 1 && fireReady) {
			fireTimer = 0;
			if (chargeSound != null) {
				chargeSound.Play ();
			}
			hornParticleSystem.Play ();
			directionCache = SetStaticShipObject.shipTransformCache.position - parentTransform.position;
			// Normalized, so the impulse is always chargeForce whatever the distance to the ship.
			directionCache = directionCache.normalized;
			rb.AddForce (directionCache * chargeForce, ForceMode.Impulse);
		}

		return BossWeaponMessage.Nothing;
	}

	public override bool IsBlocking ()
	{
		return false;
	}

	public override float Priority (List<BossWeaponMessage> message)
	{
		if (isInRange () && fireReady && CombatController.combatcontroller.isOnFuelDock) {
			prioritycache = 1;
			return 1;
		}
		prioritycache = 0;
		return 0;

	}

	// Use this for initialization
	void Start ()
	{
		base.Start ();
		// GetComponentInParent also checks this object before its parents.
		rb = GetComponentInParent<Rigidbody> ();
		parentTransform = transform.root;
		transformcache = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update ();
	}
}
