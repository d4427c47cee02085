/*
 * Gives an object a random starting orientation, then spins it about its up axis at a speed drawn
 * once from rotationSpeed, in degrees per second.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

	public Vector2 rotationSpeed;
	public bool rotate3d;
	private float actualSpeed;


	void Start () 
	{
		if (rotate3d == false) 
		{
			transform.Rotate (transform.up, Random.Range (0f, 180f), Space.World);	
		} 
		else 
		{
			transform.Rotate (Random.insideUnitSphere * Random.Range (0f, 180f));
		}

		actualSpeed = Random.Range (rotationSpeed.x, rotationSpeed.y);
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Rotate (transform.up, actualSpeed * Time.deltaTime, Space.World);

	}
}
