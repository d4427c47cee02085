/*
 * Places two arrow objects, aimed at fuelTarget and resourceTarget, around this object while it is
 * between minimumDistance and distance from target. When it moves outside that range, it plays
 * "Exit" on exitAnimations and hides both arrows 0.2 seconds later. Distances are compared
 * squared, so Start must have squared both limits before Update runs.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {

    public Animator[] exitAnimations;
    public float distance;
    private Transform transformCache;
    public Transform target;
    public Transform fuelTarget;
    public Transform resourceTarget;
    public float arrowDistance;
    public GameObject resourceArrow;
    public GameObject fuelArrow;
    private Transform fuelTransform;
    private Transform resourceTransform;
    public float minimumDistance;
    public bool isOn;

    private float distCache;
    private Vector3 vcache;
    // Use this for initialization
    void Start () {
        // Squared once so Update can compare against sqrMagnitude without a square root: a
        // distance of 10 becomes 100, and a point 8 away (64) counts as inside.
        distance = Mathf.Pow(distance, 2);
        minimumDistance = Mathf.Pow(minimumDistance, 2);
        transformCache = transform;
        fuelTransform = fuelArrow.transform;
        resourceTransform = resourceArrow.transform;
    }
	
	// Update is called once per frame
	void Update () {
        distCache = (transformCache.position - target.position).sqrMagnitude;
		if(distCache < distance)
        {
            if(distCache < minimumDistance)
            {
                if (isOn)
                {
                    foreach (Animator go in exitAnimations)
                    {
                        go.SetTrigger("Exit");
                    }
                    isOn = false;
                    Invoke("turnOffArrows", 0.2f);
                }
            }
            else
            {
                if (!isOn)
                {
                    resourceArrow.SetActive(true);
                    fuelArrow.SetActive(true);
                    // Cancels a pending turnOffArrows, so arrows shown again within 0.2 seconds
                    // stay active.
                    CancelInvoke();
                    isOn = true;
                }

                //fuel
                vcache = fuelTarget.position - transformCache.position;
                // The direction to the fuel target goes through StarMaths.ReturnPointAtDistance
                // with arrowDistance, and the result is used as an offset from this object's
                // position.
                vcache = StarMaths.ReturnPointAtDistance(vcache, arrowDistance);
                fuelTransform.position = transformCache.position + vcache;

                //resource
                vcache = resourceTarget.position - transformCache.position;
                vcache = StarMaths.ReturnPointAtDistance(vcache, arrowDistance);
                resourceTransform.position = transformCache.position + vcache;
            }
        }
        else if (isOn)
        {
            foreach (Animator go in exitAnimations)
            {
                go.SetTrigger("Exit");
            }
            isOn = false;
            Invoke("turnOffArrows", 0.2f);
        }
	}

    private void turnOffArrows()
    {
        resourceArrow.SetActive(false);
        fuelArrow.SetActive(false);
    }
}
