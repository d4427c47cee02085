/*
 * Stun shooter. Priority can start a volley by rolling stunFireChance when the target is inside
 * the range band. Fire then spreads shotsToFirePerActivation shots evenly over projectileFireTime.
 * Fire returns Stunned whenever the ship is stunned, and other weapons react to that on the next
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossStunWeapon :  BossWeapon
{
	bool hasStartedFire;
	public int shotsToFirePerActivation;
	int shotsThisTimeFired = 0;
	public float stunFireChance = 0.1f;

	float priorityCache;


	public override BossWeaponMessage Fire ()
	{
		if (priorityCache == 1) {
			if (!hasStartedFire) {
				// A negative projectileFireTimer keeps isFiring true for the volley, so IsBlocking
				// and Priority hold this weapon while it runs.
				projectileFireTimer = -projectileFireTime;
				hasStartedFire = true;
				shotsThisTimeFired = 0;
				fireTimer = 0;
			}
			// projectileFireTimer + projectileFireTime is the time since the volley started. With
			// projectileFireTime 1 and 4 shots, shots go out once that time passes 0, 0.25, 0.5
			// and 0.75. A shot is counted whether or not FireProjectile found a free projectile.
			if ((projectileFireTime / shotsToFirePerActivation) * shotsThisTimeFired < projectileFireTimer + projectileFireTime && shotsThisTimeFired < shotsToFirePerActivation) {

				FireProjectile ();
				shotsThisTimeFired++;
			}
		} else {
			if (hasStartedFire) {
				hasStartedFire = false;
			}
		}
	
		// Checked even when this weapon did not fire, so any stun of the ship is reported.
		if (ShipController.control.IsStunned ()) {
			return BossWeaponMessage.Stunned;
		}

		return BossWeaponMessage.Nothing;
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
		isInRange ();
		// The range limits here are strict, unlike the inclusive ones inside isInRange.
		if (targetDistance > minimumRange && targetDistance < Range && fireReady && !isFiring && Random.value <= stunFireChance) {
			priorityCache = 1;
			if (Random.value <= speechBubbleChance && speechBubble) {
				speechBubble.SetActive (true);
			}
			return 1;
		}
		if (isFiring) {
			return 1;
		}
		priorityCache = 0;
		return 0;

	}

	// Use this for initialization
	void Start ()
	{
		base.Start ();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update ();
	}
}
