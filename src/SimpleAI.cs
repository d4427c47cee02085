/*
 * Steers a Rigidbody toward the player ship along an A* path. Start requests a path from the
 * Seeker, and OnPathComplete claims and stores it. Update turns toward the current waypoint,
 * pushes forward, advances through the waypoints and asks for a new path on a timer or at the
 * path's end. With stopWhenClose it halts and only turns when the ship is close and unobstructed.
 * OnDisable cancels any pending request and releases the claimed path.
 */
using UnityEngine;
using Pathfinding;

public class SimpleAI : MonoBehaviour
{
    public Transform targetPosition;
    public Transform transformCache;
    Rigidbody rb;
    public Path path;
    public float nextWaypointDistance = 3f;
    public int currentWaypoint;
    public bool isInRange;
    public LayerMask stopBlockLayer;

    public float repathTime;
    float repathTimer;

    [Header("Movement Stats")]
    public float movementSpeed = 0.2f;

    Seeker seeker;

    /// <summary>
    /// Speed at which aircraft turns.
    /// </summary>
    public float turningSpeed;

    public float stoppingDistance;

    public bool stopWhenClose;

    // Low-pass filter value.
    public float rotateTime = 0.2f;
    float rotateTimer;

    Vector3 wayPointCache;

    Vector3 lookDamp;

    Quaternion quatCache;
    Quaternion toTargetQuatCache;


    // Use this for initialization
    void Start()
    {
        transformCache = transform;
        targetPosition = SetStaticShipObject.shipTransformCache;
        seeker = GetComponent<Seeker>();
        rb = GetComponent<Rigidbody>();
        seeker.StartPath(transform.position, targetPosition.position, OnPathComplete);
        // Squared in place, once, so Update can compare against sqrMagnitude. An inspector value
        // of 3 becomes 9, and stoppingDistance is handled the same way.
        nextWaypointDistance = Mathf.Pow(nextWaypointDistance, 2f);
        stoppingDistance = Mathf.Pow(stoppingDistance, 2f);
    }

    public void OnPathComplete(Path p)
    {


        if (!p.error)
        {
            path = p;
            // Claiming keeps the pooled path in use while this object follows it; an errored path
            // is released instead.
            p.Claim(this);
            currentWaypoint = 0;
        }

		if (p.error) {
			p.Release(this, false);
			return;
		}
    }


    void OnEnable()
    {
        rotateTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (path == null)
        {
            // A request still being computed is left to finish: a new one would cancel it.
            if (seeker.IsDone())
            {
                seeker.StartPath(transform.position, targetPosition.position, OnPathComplete);
            }
            // We have no path to follow yet, so don't do anything
            return;
        }

        // Past the last waypoint it requests a new path, unless one is pending, and skips
        // movement.
        if (currentWaypoint >= path.vectorPath.Count)
        {
            if (seeker.IsDone())
            {
                seeker.StartPath(transform.position, targetPosition.position, OnPathComplete);
            }
            return;
        }

        if (stopWhenClose)
        {
            wayPointCache = targetPosition.position - transformCache.position;
            // When the ship is close and no stopBlockLayer collider lies between, the object only
            // turns toward the ship and applies no thrust.
            if (wayPointCache.sqrMagnitude < stoppingDistance && !Physics.Raycast(transform.position, wayPointCache, wayPointCache.magnitude, stopBlockLayer))
            {
                isInRange = true;
                RotateTowards(wayPointCache);
                return;
            }
        }
        isInRange = false;

        wayPointCache = path.vectorPath[currentWaypoint] - transformCache.position;



        repathTimer += Time.deltaTime;


        // Every repathTime seconds it requests a route to the ship's current position. The old
        // path is followed until the new one arrives.
        if (repathTimer > repathTime)
        {
            seeker.StartPath(transform.position, targetPosition.position, OnPathComplete);
            repathTimer = 0;
        }

        RotateTowards(wayPointCache);
        // The force acts along the current facing, so the body travels wherever RotateTowards has
        // turned it.
        rb.AddForce(transformCache.forward * 100 * Time.deltaTime);

        // Advances once within nextWaypointDistance; both sides of the comparison are squared.
        if (wayPointCache.sqrMagnitude < nextWaypointDistance)
        {

            currentWaypoint++;
            return;
        }
    }


    /** Releases path */
    public void OnDisable()
    {
        if (seeker != null && !seeker.IsDone())
        {
            // A request still running is marked errored, so OnPathComplete will not adopt it as
            // the path.
            seeker.GetCurrentPath().Error();
        }

        if (path != null)
        {
            path.Release(this, false);
        }
        path = null;
        if (seeker != null)
        {
            seeker.pathCallback -= OnPathComplete;
        }
    }

    /** Rotate the character to face towards a point.
	* Will rotate around the Y axis and assumes that this axis is up */
    protected virtual void RotateTowards(Vector3 dir)
    {
        if (dir == Vector3.zero)
        {
            // LookRotation needs a non-zero direction, so a zero offset leaves the rotation
            // unchanged.
            return;
        }



        /********** My own low-pass routine ************************/
        quatCache = transformCache.rotation;
        toTargetQuatCache = Quaternion.LookRotation(dir);

        // Each frame covers turningSpeed × deltaTime of the remaining turn. turningSpeed 3 at 60
        // fps closes 5% per frame, so the turn eases out.
        quatCache = Quaternion.Slerp(quatCache, toTargetQuatCache, turningSpeed * Time.deltaTime);

        Vector3 worldCache = quatCache.eulerAngles;
        // Zeroing pitch and roll keeps only the yaw.
        worldCache.z = 0;
        worldCache.x = 0;

        quatCache = Quaternion.Euler(worldCache);
        transformCache.rotation = quatCache;
    }
}
