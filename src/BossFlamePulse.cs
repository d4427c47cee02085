/*
 * Area pulse. Priority rolls a chance and stores the result in prioritycache, and the next Fire
 * reads it. A successful pulse opens a firing window, plays effects, and pushes and damages the
 * ship if it is within pushDistance. While that window runs, Priority returns 1.
 */
using UnityEngine;
using EZCameraShake;
using System.Collections.Generic;

public class BossFlamePulse : BossWeapon
{
	public AudioSource pulseSound;
	public ParticleSystem pulseParticle;

	public float activationChance = 0.4f;

	private Transform transformcache;

	public float pushForce;
	public float pushDistance;
	public float damage;
	public AnimationCurve pushForceCurve;

	private Collider[] collcache;
	private Vector3 distcalc;
	private float prioritycache;
	private Vector3 directionCache;
	private float pricache;

	public override BossWeaponMessage Fire ()
	{
		if (prioritycache == 1 && fireReady) {
			fireReady = false;
			isFiring = true;
			// Moving projectileFireTimer below zero makes the base IncrementTimer report isFiring
			// until the timer climbs back to zero.
			projectileFireTimer -= projectileFireTime;
			fireTimer = 0;
			if (pulseSound != null) {
				pulseSound.Play ();
			}
			projectileFireTimer -= projectileFireTime;
			pulseParticle.Play ();
			isFiring = true;

			if (targetDistance <= pushDistance) {
				// The force is scaled by the curve at the distance fraction: pushForce 10,
				// distance 4 and pushDistance 8 give 10 × curve(0.5). The direction below is not
				// normalized, so the impulse also grows with distance.
				float force = pushForce * pushForceCurve.Evaluate (targetDistance / pushDistance);
				directionCache = SetStaticShipObject.shipTransformCache.position - transformcache.position;
				SetStaticShipObject.shipTransformCache.GetComponent<Rigidbody> ().AddForce (directionCache * force, ForceMode.Impulse);
				// Damage is cast to int, so fractional damage is dropped.
				CombatController.combatcontroller.deductHealth ((int)damage, SetStaticShipObject.shipTransformCache.position);
				CameraShaker.Instance.Shake (CameraShakePresets.Explosion);
			}
	
		}

		return BossWeaponMessage.Nothing;
	}

	public override bool IsBlocking ()
	{
		return false;
	}

	public override float Priority (List<BossWeaponMessage> message)
	{
		
		isInRange ();
		// The curve is read at the raw distance, not at a fraction of Range, and only an exact 1
		// allows activation.
		pricache = Mathf.Clamp (priorityCurve.Evaluate (targetDistance), 0, 1);
		if (isFiring) {
			return 1;
		}
		// A successful roll still returns 0. The pulse then fires through BossBase's every-weapon
		// path, which reads prioritycache in Fire.
		if (pricache == 1 && fireReady && Random.value < activationChance) {
			prioritycache = 1;
			return 0;
		}
		prioritycache = 0;
		return 0;
			
	}

	// Use this for initialization
	void Start ()
	{
		base.Start ();
		transformcache = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update ();
	}
}
