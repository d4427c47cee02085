/*
 * A plain projectile weapon. It fires when the target is in range and unblocked and the cooldown
 * is ready, triggers paired weapons, and scores priority from the target distance as a fraction of
 * Range.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossFlameBallLauncher : BossWeapon
{

	public override BossWeaponMessage Fire ()
	{
		if (isInRange () && !isBlocked && fireReady) {
			CallFireOnLinked ();
			// The cooldown restarts only if a projectile actually left, so with every projectile
			// busy it retries next frame.
			if (FireProjectile ()) {
				ResetTimer ();
			}
		}
		return BossWeaponMessage.Nothing;
			
	}

	public override void Interrupt ()
	{
		base.Interrupt ();
	}

	public override bool IsBlocking ()
	{
		if (isFiring && preventOtherFire) {
			return true;
		}
		return false;
	}

	public override float Priority (List<BossWeaponMessage> message)
	{
		if (!fireReady) {
			return basePriority;

		}
		return Mathf.Clamp (priorityCurve.Evaluate (targetDistance / Range), 0, 1);

	}

	void Start ()
	{
		base.Start ();
	}

	void Update ()
	{
		base.Update ();
	}
}
