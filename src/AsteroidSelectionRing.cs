/*
 * Shows a spinning ring over the asteroid last passed to SetAsteroidTarget. Each call moves the
 * ring onto a new target with health above zero, shows it and restarts the deselect timer. Update
 * hides the ring once deselectTime passes without another call, or once the asteroid's health
 * drops below zero.
 */
using UnityEngine;

public class AsteroidSelectionRing : MonoBehaviour {

    public Asteroid roid;
    private Transform transformcache;
    public float deselectTime;
    private float deselectTimer = 0f;
    public MeshRenderer ringObject;
    public AnimationCurve spinSpeedAtAsteroidHealth;
    public float spinSpeed;
    private float calcCache;
	// Use this for initialization
	void Start () {
        transformcache = transform;
	}
	
	// Update is called once per frame
	void Update () {

        if (roid != null)
        {
            deselectTimer = deselectTimer + Time.deltaTime;

            if (deselectTimer > deselectTime || roid.health < 0f)
            {
                roid = null;
                ringObject.enabled = false;
            }
            else
            {
                calcCache = roid.health / roid.startHealth;
                // The spin per frame, not scaled by deltaTime, follows the curve at the remaining
                // health fraction; for example, 50 of 200 health evaluates it at 0.25.
                transformcache.Rotate(new Vector3(0, 0, spinSpeedAtAsteroidHealth.Evaluate(calcCache) * spinSpeed));
            }

        } 
	}

    public void SetAsteroidTarget(Asteroid target)
    {
        if (roid == null || roid != target)
        {
            roid = target;
            if(roid.health > 0f)
            {
                transformcache.position = target.transformcache.position;
            }
        }
        
        if(!ringObject.enabled)
        {
            ringObject.enabled = true;
        }

        deselectTimer = 0f;
    }
}
