/*
 * Pins this object to a target every physics step, at the offset it had from the target at Start
 * or exactly on it when useOffset is off, and registers with the story controller 0.2 s after
 * Start.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {
	public Transform target;
	private Vector3 startLocation;
	private Vector3 transformOffset;
	public float dampTime=0.5f;
	private Vector3 velocity=Vector3.zero;
	public float percentage=100f;
	public bool useOffset=true;

	// Use this for initialization
	void Start () {
		// Converts a percent to a fraction, so 100 becomes 1.
		percentage=percentage/100f;
		startLocation=transform.position;
		// Invoke calls by method name, so renaming RegisterWithStoryController silently stops the
		// registration.
		Invoke("RegisterWithStoryController",0.2f);
		if(useOffset){
			transformOffset=transform.position-target.position;
		}else{
			transformOffset=Vector3.zero;
		}
	}

	void RegisterWithStoryController(){
		StoryController.controller.RegisterFollow(this);
	}


	void FixedUpdate(){
		transform.position=target.position+transformOffset;

	}

}
