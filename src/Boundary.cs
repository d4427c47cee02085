using UnityEngine;

public class Boundary : MonoBehaviour {
    public LevelController levelController;

    private float radius;
    private float distCache;
    public float displayDistance;
    private float sqrDisplayDistance;
    private MeshRenderer mrCache;

	// Use this for initialization
	void Start () {
        radius = levelController.sceneWidth;
        // The mesh is scaled on x and y to the scene width; z stays 1.
        transform.localScale = new Vector3(radius,radius,1);

        //since this runs on the distance formula that calculates all distances squared to save on processing power
        //the calcualtion also needs to be done as the square of the distance
        sqrDisplayDistance = Mathf.Pow(radius - displayDistance, 2f);
        mrCache = GetComponent<MeshRenderer>();

	}
	
	// Update is called once per frame
	void Update () {
        // Distance is taken from the world origin, so the boundary is expected to sit at the
        // origin.
        distCache = SetStaticShipObject.shipTransformCache.position.sqrMagnitude;
        if (distCache > sqrDisplayDistance)
        {
            if (!mrCache.enabled)
            {
                mrCache.enabled = true;
            }
            
        }
        else
        {
            if (mrCache.enabled)
            {
                mrCache.enabled = false;
            }
        }
	}

    public void UpdateSize(float newSize)
    {
        radius = newSize;
        transform.localScale = new Vector3(radius, radius, 1);
        sqrDisplayDistance = Mathf.Pow(radius - displayDistance, 2f);
    }

    /// <summary>
    /// Any collider leaving or entering the trigger sets the flag, since col is not checked.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        CombatController.combatcontroller.outofBounds = true;
        
    }

    void OnTriggerEnter(Collider col)
    {
        CombatController.combatcontroller.outofBounds = false;

    }

}
