/*
 * Moves the object along its up axis by a random heightRange distance once at Start.
 */
using UnityEngine;

public class RandomY : MonoBehaviour {

	public Vector2 heightRange;
	// Use this for initialization
	void Start () 
	{
		transform.Translate (transform.up * Random.Range (heightRange.x, heightRange.y), Space.World);
	}

}
