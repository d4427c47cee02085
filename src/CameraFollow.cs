using UnityEngine;

/// <summary>
/// Keeps a camera over the player ship at the offset it starts with. StoryController switches it
/// off while a story moves the camera, and the mothership GUI deactivates it while it is open.
/// </summary>
public class CameraFollow : MonoBehaviour {
	public bool isMainCamera;
	private Vector3 offset;

	// Use this for initialization
	void Start () {
		offset = transform.position - SetStaticShipObject.shipTransformCache.position;
		Invoke("RegisterWithStoryController", 0.2f);
	}

	void RegisterWithStoryController(){
		StoryController.controller.RegisterFollow(this);
	}

	void LateUpdate () {
		transform.position = SetStaticShipObject.shipTransformCache.position + offset;
	}
}
