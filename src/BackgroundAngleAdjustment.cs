/*
 * Tilts the background by angleOfCamera and combines it for static batching at start. From the
 * first frame the camera's rotation differs from its starting rotation, it copies that rotation
 * every frame, tipped by -90 degrees about X.
 */
using UnityEngine;

public class BackgroundAngleAdjustment : MonoBehaviour
{
    public Transform mainCameraTransform;
    public Vector3 angleOfCamera;

    private Quaternion startRotation;
    /// <summary>
    /// Latches once set, so the background keeps following even if the camera returns to its start
    /// rotation.
    /// </summary>
    private bool cameraTurned;

	// Use this for initialization
	void Start ()
	{
        transform.Rotate(angleOfCamera);
        if (mainCameraTransform != null)
            startRotation = mainCameraTransform.rotation;
        StaticBatchingUtility.Combine(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (mainCameraTransform != null && (cameraTurned || mainCameraTransform.rotation != startRotation))
	    {
            cameraTurned = true;
            transform.rotation = mainCameraTransform.rotation;
            transform.Rotate(new Vector3(-90,0,0));
	    }
	}
}
