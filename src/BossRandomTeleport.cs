/*
 * Random relocation. Once the cooldown is ready and the target is in range, each Fire call has a
 * teleportChance roll to move the whole boss hierarchy to a random point around the ship at about
 * minimumRange and turn it to face the ship. Priority is always zero, so this acts only when
 * BossBase lets every weapon fire.
 */
using UnityEngine;
using EZCameraShake;
using System.Collections.Generic;

public class BossRandomTeleport : BossWeapon
{
	public string teleportEffectString;
	private EffectsItem teleportEffect;
	public int teleportEffectEmitQuantity;
	public float teleportChance = 0.1f;
	private Transform parentTransform;
	private Transform transformcache;
	private float priorityCache;

	public override BossWeaponMessage Fire ()
	{
		// The roll happens once per Fire call, so over many frames a small chance soon succeeds
		// after the cooldown ends.
		if (fireReady && isInRange () && Random.value < teleportChance) {
			fireSound.Play ();
			// Zeroing fireTimer restarts the base cooldown.
			fireTimer = 0;
			teleportEffect.Emit (transformcache.position, transformcache.forward, teleportEffectEmitQuantity);
			parentTransform.position = SetStaticShipObject.shipTransformCache.position + StarMaths.randomPointInsideCircleMinDistance (minimumRange, minimumRange - 0.01f);
			parentTransform.LookAt (SetStaticShipObject.shipTransformCache.position);
			teleportEffect.Emit (transformcache.position, transformcache.forward, teleportEffectEmitQuantity);
			CameraShaker.Instance.Shake (CameraShakePresets.ExplosionLight);
		}
		return BossWeaponMessage.Nothing;
	}

	public override bool IsBlocking ()
	{
		return false;
	}

	public override float Priority (List<BossWeaponMessage> message)
	{
		// Called only to refresh targetDistance.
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
