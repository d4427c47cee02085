/*
 * Escape teleport after a stun. When the previous frame's messages hold Stunned, Priority stores
 * 1. Fire then moves the whole boss hierarchy to a random point about distanceFromPlayer from the
 * ship, faces it, and returns Teleport. If Stunned is also reported that frame, the flamethrower
 * can start on the next one.
 */
using UnityEngine;
using EZCameraShake;
using System.Collections.Generic;

public class BossStunTeleport : BossWeapon
{

	public float distanceFromPlayer;

	public AudioSource teleportSound;

	public string teleportEffectString;
	private EffectsItem teleportEffect;
	public int teleportEffectEmitQuantity;
	private Transform parentTransform;

	private Transform transformcache;
	private Collider[] collcache;
	private Vector3 distcalc;
	private float prioritycache;

	public override BossWeaponMessage Fire ()
	{
		// Zeroing fireTimer restarts the base cooldown, so the teleport cannot repeat every frame
		// of a long stun.
		if (prioritycache == 1 && fireReady) {
			fireTimer = 0;
			teleportSound.Play ();
			teleportEffect.Emit (transformcache.position, transformcache.forward, teleportEffectEmitQuantity);
			parentTransform.position = SetStaticShipObject.shipTransformCache.position + StarMaths.randomPointInsideCircleMinDistance (distanceFromPlayer, distanceFromPlayer - 0.01f);
			parentTransform.LookAt (SetStaticShipObject.shipTransformCache.position);

		
			teleportEffect.Emit (transformcache.position, transformcache.forward, teleportEffectEmitQuantity);
			CameraShaker.Instance.Shake (CameraShakePresets.ExplosionLight);
			// Teleport goes into BossBase's message list and is read by other weapons' Priority on
			// the next frame.
			return BossWeaponMessage.Teleport;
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
		if (message.Contains (BossWeaponMessage.Stunned)) {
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
