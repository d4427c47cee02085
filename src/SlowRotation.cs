using UnityEngine;

public class SlowRotation : MonoBehaviour {

	public float angle=1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(transform.up,angle*Time.deltaTime,Space.World);
	}

	void FixedUpdate(){
	
	}

}
