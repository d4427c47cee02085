using UnityEngine;

public class RotateZ : MonoBehaviour {

	public float speed;
	
	// Update is called once per frame
	void Update () 
	{
		transform.Rotate (new Vector3(0f, 0, speed));
	}
}
