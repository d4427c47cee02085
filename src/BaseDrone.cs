/*
 * Holds shared drone state: energy drains each frame, and at zero the movement agent's target is
 * moved to the recharge station. It also tracks whether the drone has strayed past its operating
 * distance from the ship. Start caches the transform and finds the DroneMovement on this object or
 * its parent. If that agent has no target, Start creates a new empty object to serve as one.
 */
using UnityEngine;

public class BaseDrone : MonoBehaviour
{
	public float Energy;

	protected float currentEnergy;

	public float EnergyDrainPerSecond;

	public Transform transformcache;

	public Transform rechargeStation;

	public bool isRecharging;

	public bool unitTooFarFromShip;

	public float fuelUsage;

	public float Range;

	protected DroneMovement aiAgent;

	[Header("Distance Control")]
	public float shipMaximumOperationDistance;

	public float shipReturnDistanceReactivation;

	public float shipMaxSearchRange;

	public Transform droneIdlePosition;

	public float detectionRange;

	public float dockRange = 1f;

	public virtual void Start()
	{
		transformcache = base.transform;
		currentEnergy = Energy;
		aiAgent = GetComponent<DroneMovement>();
		if (aiAgent == null)
		{
			aiAgent = transform.parent.GetComponent<DroneMovement>();
		}
		if (aiAgent.target == null)
		{
			GameObject targetObject = new GameObject();
			targetObject.name = base.name + " target";
			aiAgent.target = targetObject.transform;
		}
	}

	public virtual void Update()
	{
		if (isRecharging)
		{
			return;
		}
		currentEnergy -= EnergyDrainPerSecond * Time.deltaTime;
		if (currentEnergy <= 0f)
		{
			currentEnergy = 0f;
			aiAgent.target.position = rechargeStation.position;
			// Recharging starts only within dockRange of the station; from then on Update returns
			// at once, so energy stops draining.
			if (Vector3.Distance(transformcache.position, rechargeStation.position) < dockRange)
			{
				isRecharging = true;
			}
		}
		else if (Vector3.Distance(SetStaticShipObject.shipTransformCache.position, transformcache.position) > shipMaximumOperationDistance || unitTooFarFromShip)
		{
			// Once set, the flag stays on until the drone is back within
			// shipReturnDistanceReactivation, so the two distances act as separate leave and
			// return thresholds.
			unitTooFarFromShip = true;
			if (Vector3.Distance(SetStaticShipObject.shipTransformCache.position, transformcache.position) < shipReturnDistanceReactivation)
			{
				unitTooFarFromShip = false;
			}
		}
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
