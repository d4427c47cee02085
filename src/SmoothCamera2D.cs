/*
 * Each frame finds the world point at the viewport centre at the target's depth. It smooth-damps
 * the camera by the offset from there to the target, centring the target over roughly dampTime.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
	public Transform target;

	public float dampTime = 0.15f;

	private Vector3 velocity = Vector3.zero;

	private void Update()
	{
		if (!target)
		{
			return;
		}
		Vector3 viewportPoint = GetComponent<Camera>().WorldToViewportPoint(target.position);
		Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportPoint.z));
		Vector3 destination = transform.position + delta;
		transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
	}
}
