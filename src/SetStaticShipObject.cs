/*
 * Publishes the first awakened instance's GameObject, Transform and Rigidbody as statics that
 * other scripts use to reach the player ship; later instances leave them unchanged.
 */
using UnityEngine;

public class SetStaticShipObject : MonoBehaviour {




	public static GameObject ship;
	public static Transform shipTransformCache;
	public static Rigidbody rigidbody;
	// Use this for initialization
	void Awake () {
		if(ship==null){
			ship=gameObject;
			shipTransformCache=transform;
			rigidbody=GetComponent<Rigidbody>();
		}
	}
}
