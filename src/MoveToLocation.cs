/*
 * Slides the ship toward a point given to SetCoords, slowing by the heading error that
 * SetRotation2D publishes in the static rotation, and stops once within 0.2 units.
 */
using UnityEngine;

public class MoveToLocation : MonoBehaviour {
	public static float rotation;
	private Vector3 targettedPosition;
	public bool active;

	// Use this for initialization
	void Start () {
		active=false;
		rotation=0;
	}
	
	// Update is called once per frame
	void Update () {
		if(active){

			float speed= ShipController.control.ShipSpeed();
			float angle=Mathf.Abs(rotation);
			
			if(angle>180f){
				speed=0;
			}else{
				// Speed falls linearly with the heading error: 0° keeps full speed, 90° gives
				// (180-90)/180 = 0.5 of it, and 180° stops the ship.
				float mod=180f-angle;
				mod=mod/180f;
				speed*=mod;

			}
			// Lerp by deltaTime*speed covers a fraction of the remaining gap each frame, so the
			// approach slows near the target.
			Vector3 movePosition=Vector3.Lerp(SetStaticShipObject.ship.transform.position,targettedPosition,Time.deltaTime*speed);
			SetStaticShipObject.ship.transform.position=movePosition;

			if((targettedPosition-SetStaticShipObject.ship.transform.position).magnitude<0.2f){
				active=false;
			}
		}
	}

	public void BoostTowards(Vector3 position){

	}

	public void SetCoords(Vector3 position){
		targettedPosition=position;
		active=true;
	}

	public Vector3 GetCoords(){
		return targettedPosition;
	}
}
