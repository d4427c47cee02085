/*
 * Sets the cached flag to setFlagTo and deactivates once the ship comes closer than distance to
 * this object, subject to the optional second flag.
 */
using UnityEngine;

public class DistanceTriggerFlagSetter : BaseFlagWatcher {

	// Use this for initialization

	public float distance;
	Transform transformCache;

	public bool setFlagTo;
	void Start () {
		base.Start();
		// Squared once to compare against sqrMagnitude; for example 10 becomes 100.
		distance = distance * distance;
		transformCache = transform;

	}
	
	// Update is called once per frame
	void Update () {

		if ((transformCache.position - SetStaticShipObject.shipTransformCache.position).sqrMagnitude < distance)
		{
			if (checkOtherFlag == false || (checkOtherFlag && otherFlage.set == otherTriggerState))
			{
				flagCache.set = setFlagTo;
				gameObject.SetActive(false);
			}

		}

	}
}
