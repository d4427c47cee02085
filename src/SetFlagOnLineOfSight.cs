/*
 * Until activated, casts a ray each frame from this object toward target, limited to Distance and
 * hitLayer and ignoring triggers. A hit whose root transform is the target writes triggerState
 * into the flag. On the next frame base.Update sees the flag and sets spent. The activation block
 * then clears ignoreMovementAI on this object's BaseEnemy and disables its WaypointMovement. The
 * flag set from elsewhere activates it the same way.
 */
using UnityEngine;

public class SetFlagOnLineOfSight : BaseFlagWatcher {

	[Tooltip("This is what layers to hit")]
	public LayerMask hitLayer;
	public float Distance;
	public Transform target;
	Transform transformcache;
	public bool targetPlayer = true;
	BaseEnemy basee;

	bool hasActivated;
	RaycastHit hit;

    public bool enableMovementAIOnDetection = true;
    public bool enableMovementAIOnTriggerSet = true;
	// Use this for initialization
	void Start () {

		base.Start();
		if (targetPlayer)
		{
			// The static ship transform overrides any target set in the inspector.
			target = SetStaticShipObject.shipTransformCache;
		}

		transformcache = transform;

		if (enableMovementAIOnDetection || enableMovementAIOnTriggerSet)
		{
			// basee is looked up only when an AI option is on; it may still be null if no
			// BaseEnemy is attached.
			basee = GetComponent<BaseEnemy>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		

		base.Update();

		if (spent == true && !hasActivated)
		{

			// With both options off, activation only stops further raycasts.
			if (enableMovementAIOnDetection || enableMovementAIOnTriggerSet)
			{

             if (basee != null)
             {
				basee.ignoreMovementAI = false;
             }

            hasActivated = true;

            // disable waypoint for fighter
            if (GetComponent<WaypointMovement>() != null)
            {
                GetComponent<WaypointMovement>().enabled = false;
            }
            
            }
            // if enable movement on detection is false but the set flag is true, enable this
            else
            {
                hasActivated = true;
            }
		}




		if (spent == false && !hasActivated)
		{
			
			// A miss leaves hit with no collider, which the null check below skips.
			Physics.Raycast(transform.position, target.position - transformcache.position, out hit, Distance, hitLayer, QueryTriggerInteraction.Ignore);
			if (hit.collider != null)
			{
				// Only a collider whose root is exactly target counts, so target must be a root
				// transform.
				if (hit.collider.transform.root == target)
				{
					flagCache.set = triggerState;
				}

			}
		}
	}
}
