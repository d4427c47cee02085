/*
 * Shakes the camera with the Explosion preset each time the object is enabled.
 */
using EZCameraShake;
using UnityEngine;

public class ExplosionController : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        
	}

    private void OnEnable()
    {
        CameraShaker.Instance.Shake(CameraShakePresets.Explosion);
    }
}
