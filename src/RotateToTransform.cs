/*
 * Eases this object's rotation toward the rotation rotateTo had at Start. Each axis uses
 * angle-aware interpolation, so it turns the shorter way around 360 degrees.
 */
using UnityEngine;

public class RotateToTransform : MonoBehaviour {

	public Transform rotateTo;
	private Vector3 currentAngle;
	private Vector3 targetAngle;

	// Use this for initialization
	void Start () {
		currentAngle = this.transform.eulerAngles;
		// Captured once, so later turns of rotateTo are not followed.
		targetAngle = rotateTo.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Using deltaTime as the fraction covers about 1.7% of the remaining angle per frame at 60
		// fps, so the turn slows as it nears the target.
		currentAngle = new Vector3(Mathf.LerpAngle(currentAngle.x, targetAngle.x, Time.deltaTime),
									Mathf.LerpAngle(currentAngle.y, targetAngle.y, Time.deltaTime),
									Mathf.LerpAngle(currentAngle.z, targetAngle.z, Time.deltaTime));
		this.transform.eulerAngles = currentAngle;
	}
}
