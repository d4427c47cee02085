/*
 * Dodges player fire: when the cooldown is ready and any collider on playerProjectileMask is
 * within avoidanceDistance, the whole boss hierarchy jumps to a new random point around the ship.
 * The effect plays at the old and the new spot. Priority is always zero, so this only fires when
 * BossBase lets every weapon fire.
 */
using UnityEngine;
using EZCameraShake;
using System.Collections.Generic;

public class BossEvasiveTeleport : BossWeapon
{

	public float avoidanceDistance;

	public LayerMask playerProjectileMask;

	public AudioSource teleportSound;

	public string teleportEffectString;
	private EffectsItem teleportEffect;
	public int teleportEffectEmitQuantity;
	private Transform parentTransform;

	private Transform transformcache;
	private Collider[] collcache;
	private Vector3 distcalc;

	public override BossWeaponMessage Fire ()
	{
		if (fireReady) {
			collcache = Physics.OverlapSphere (transformcache.position, avoidanceDistance, playerProjectileMask);
			if (collcache.Length > 0) {
				// Zeroing fireTimer makes the next base IncrementTimer clear fireReady and start
				// the cooldown again.
				fireTimer = 0;
				float distanceFromShip = Vector3.Distance (SetStaticShipObject.shipTransformCache.position, parentTransform.position);
				teleportSound.Play ();
				teleportEffect.Emit (transformcache.position, transformcache.forward, teleportEffectEmitQuantity);
				// Moves the root object, so this child transform moves with it and the second Emit
				// lands at the new spot; the arguments are the current distance and that distance
				// less 0.5.
				parentTransform.position = SetStaticShipObject.shipTransformCache.position + StarMaths.randomPointInsideCircleMinDistance (distanceFromShip, distanceFromShip - 0.5f);

		
				teleportEffect.Emit (transformcache.position, transformcache.forward, teleportEffectEmitQuantity);
				CameraShaker.Instance.Shake (CameraShakePresets.ExplosionLight);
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
		// Called only to refresh targetDistance; the range result is ignored.
		isInRange ();
		
		return 0;

	}

	// Use this for initialization
	void Start ()
	{
		base.Start ();
		teleportEffect = EffectsController.effectscontroller.GetParticleByID (teleportEffectString);
		parentTransform = transform.root;
		transformcache = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update ();
	}
}
