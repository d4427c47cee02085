using UnityEngine;

public class RotateY : MonoBehaviour {

	public float speed;
	
	// Update is called once per frame
	void Update () 
	{
		transform.Rotate (new Vector3(0f, speed, 0f));
	}
}
