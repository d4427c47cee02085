/*
 * Jitters the object around its Start position with a new random offset every frame. Each axis
 * stays within plus or minus vibrateIntensity/10, so an intensity of 0.5 moves it up to 0.05
 * units. At zero the object is left where it is.
 */
using UnityEngine;

public class VibrateObject : MonoBehaviour {

    [Range(0f, 1f)]
    public float vibrateIntensity = 0f;
    private Vector3 originalPosition;
    private Vector3 offset = new Vector3();

	// Use this for initialization
	void Start () {
        originalPosition = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        if (vibrateIntensity > 0f)
        {
            offset.x = Random.Range((vibrateIntensity / 10f) * -1f, (vibrateIntensity / 10f));
            offset.y = Random.Range((vibrateIntensity / 10f) * -1f, (vibrateIntensity / 10f));
            offset.z = Random.Range((vibrateIntensity / 10f) * -1f, (vibrateIntensity / 10f));
            this.transform.position = originalPosition + offset;
        }
	}
}
