/*
 * Flamethrower. It starts when the previous frame's messages hold both Stunned and Teleport. It
 * opens a firing window of projectileFireTime and blocks other weapons while firing. During the
 * window, rays fanned across FlameThrowerAngle turn the share of rays that hit into damage per
 * second.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossFlameThrower : BossWeapon
{

	public float damagePerSecond;
	public bool hasStartedFire;
	public ParticleSystem flameThrower;

	public AudioSource flameSound;
	public float FlameThrowerAngle;
	public int damageSpikes;
	private float[] damageAngles;

	private float prioritycache;
	private int counthit;
	private Ray raycache;

	private Transform transformcache;
	private float damagecache;

	public override BossWeaponMessage Fire ()
	{
		if (prioritycache == 1 && !hasStartedFire) {
			// A negative projectileFireTimer makes the base timer report isFiring for
			// projectileFireTime seconds.
			projectileFireTimer = -projectileFireTime;
			flameSound.Play ();
			hasStartedFire = true;
			fireTimer = 0;
		}

		if (isFiring) {
			counthit = 0;

			for (int i = 0; i < damageAngles.Length; i++) {
				raycache = new Ray (transformcache.position, Quaternion.Euler (0, damageAngles [i], 0) * transformcache.forward);
				// Each ray runs up to Range and counts as a hit on anything in the blockedBy
				// layers.
				if (Physics.Raycast (raycache, Range, blockedBy)) {
					counthit++;
				}
			}
			if (counthit > 0) {
				// Fractional damage carries over between frames: damagePerSecond 20, 3 of 4 rays
				// hitting and deltaTime 0.02 add 0.3 per frame. That gives 0.3, 0.6 and 0.9, then
				// 1.2, which deducts 1 and keeps 0.2.
				damagecache += damagePerSecond * ((float)counthit / damageSpikes) * Time.deltaTime;
				CombatController.combatcontroller.deductHealth ((int)damagecache, SetStaticShipObject.shipTransformCache.position);
				damagecache -= (int)damagecache;
			}

			if (!flameThrower.isPlaying) {
				flameThrower.Play ();
			}

		} else {
			if (hasStartedFire) {
				hasStartedFire = false;
			}
			if (flameThrower.isPlaying) {
				flameThrower.Stop ();
			}
		}

		return BossWeaponMessage.Nothing;
	}

	public override void Interrupt ()
	{
		// Only the flame is stopped; the base timers and isFiring are left as they are.
		if (hasStartedFire) {
			hasStartedFire = false;
		}
		if (flameThrower.isPlaying) {
			flameThrower.Stop ();
		}
	}

	public override bool IsBlocking ()
	{
		if (isFiring) {
			return true;
		} 
		return false;
	}

	public override float Priority (List<BossWeaponMessage> message)
	{
		// Both messages come from the previous frame: Stunned from the stun weapon and Teleport
		// from the stun teleport.
		if (message.Contains (BossWeaponMessage.Stunned) && message.Contains (BossWeaponMessage.Teleport)) {
			if (Random.value <= speechBubbleChance && speechBubble) {
				speechBubble.SetActive (true);
			}
			prioritycache = 1;
			return 1;
		}

		if (isFiring) {
			prioritycache = 1;
			return 1;
		}
		prioritycache = 0;
		return 0;
	}

	void Start ()
	{
		base.Start ();
		damageAngles = new float[damageSpikes];
		// Rays are spread evenly from −angle/2 to +angle/2, e.g. FlameThrowerAngle 60 and
		// damageSpikes 4 give −30, −10, 10 and 30 degrees around the Y axis.
		float theta = -FlameThrowerAngle / 2;
		damageAngles [0] = theta;

		for (int i = 1; i < damageSpikes; i++) {
			theta += FlameThrowerAngle / (damageSpikes - 1);
			damageAngles [i] = theta;
		}
		transformcache = transform;


	}
}
