/*
 * Scales the object uniformly by one factor drawn from scaleRange at Start; for example (2,2,2)
 * times 0.5 becomes (1,1,1).
 */
using UnityEngine;

public class RandomScale : MonoBehaviour {

	public Vector2 scaleRange;
	void Start () 
	{
		float scaleAmount = Random.Range (scaleRange.x, scaleRange.y);
		Vector3 v = transform.localScale;

		v.Set (transform.localScale.x * scaleAmount, transform.localScale.y * scaleAmount, transform.localScale.z * scaleAmount);
		transform.localScale = v;
	
	}

}
