using UnityEngine;

public class MothershipDockPointer : MonoBehaviour {

    public Transform lookTarget;
    private Transform transformCache;

	// Use this for initialization
	void Start () {
        transformCache = transform;
	}
	
	// Update is called once per frame
	void Update () {
        transformCache.LookAt(lookTarget, Vector3.up);
	}
}
