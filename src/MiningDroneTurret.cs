/*
 * A MiningLaser that spawns its own mining drone in Start and places it at the idle transform
 * given by SetIdlePosition. It scales turretDamage by the LootboxController bonus for
 * MiningLaserPower, then hands the drone the idle transform and itself. The drone drives the
 * turret through setRoid, AttackSet and clearTarget. Update deregisters from the asteroid once
 * firing stops.
 */
using System;
using UnityEngine;

public class MiningDroneTurret : MiningLaser, IDrone, ITargetable
{
	[Header("Drone Stuff, Important.")]
	public GameObject miningdrone;

	protected MiningDrone mdscript;

	private Transform miningDroneTransform;

	private Transform idlePosition;

	public override void Target(BaseEnemy enem)
	{
	}

	public void clearTarget()
	{
		isActivelyFiring = false;
	}

	public void setFading(float newAimTimer, float newAimTime)
	{
	}

	public void setRoid(Asteroid roid)
	{
		// Switching asteroids deregisters from the old one first; setting the same asteroid again
		// registers once more.
		if (attacking != null && attacking != roid)
		{
			attacking.DeRegisterWeapon(this);
		}
		attacking = roid;
		roid.RegisterWeapon(this);
		isActivelyFiring = true;
	}

	public void setTarget(GameObject gameObject)
	{
	}

	public bool AttackSet()
	{
		if (attacking != null)
		{
			return true;
		}
		return false;
	}

	private void Start()
	{
		miningdrone = UnityEngine.Object.Instantiate(miningdrone);
		// SetIdlePosition must be called before Start, since the spawned drone is placed at
		// idlePosition.
		miningdrone.transform.position = idlePosition.position;
		turretDamage *= LootboxController.instance.GetBonusValue(LootboxBonusType.MiningLaserPower);
		mdscript = miningdrone.GetComponentInChildren<MiningDrone>();
		mdscript.droneIdlePosition = idlePosition;
		mdscript.SetMiningDroidTurret(this);
	}

	private void Update()
	{
		if (!isActivelyFiring && attacking != null)
		{
			attacking.DeRegisterWeapon(this);
			attacking = null;
		}
	}

	public void CleanUp()
	{
		UnityEngine.Object.Destroy(miningdrone);
	}

	public void SetIdlePosition(Transform idle)
	{
		idlePosition = idle;
	}
}
