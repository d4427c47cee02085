/*
 * Turns this object about Z in the XY plane so its local X axis points along the direction from
 * vectorTarget to itself, slerping at deltaTime × the ship's turn stat. Before each step it writes
 * the remaining angle to MoveToLocation.rotation, which sets the ship's travel speed. The public
 * enabled field is cleared once the rounded Z angles match and set again otherwise; setRotation
 * sets the target and raises that field.
 */
using UnityEngine;
using System;

public class SetRotation2D : MonoBehaviour , IRotatable{
	public enum updateType{Update,FixedUpdate,LateUpdate};
	public updateType updateTypeSelect;
	public float rotationSpeed;
	public bool enabled;

	public Vector3 vectorTarget;


	private RotationTypes.RotationType rType;

	public enum axis{X,Y,Z};
	public axis axisSelect;

	bool IRotatable.finished(){
		throw new NotImplementedException ();
	}

	// Use this for initialization
	void Awake () {
		// Awake overrides any inspector choice, so Doit runs from Update.
		updateTypeSelect=updateType.Update;
		enabled=true;

	}
	void Start(){

	}


	void Enter(){
		Doit ();
	}

	void Update () {
		if(updateTypeSelect==updateType.Update){
			Doit ();
		}
	}

	void FixedUpdate(){
		if(updateTypeSelect==updateType.FixedUpdate){
			Doit ();
		}
	}

	void Doit(){

		SetRotation2D sr2=this;
		
		Vector3 dif=sr2.transform.position-vectorTarget;
		// dif = (1,0) gives 0° and dif = (0,1) gives 90°.
		float ang=Mathf.Atan2(dif.y,dif.x)*Mathf.Rad2Deg;
		Quaternion rot=Quaternion.AngleAxis(ang,Vector3.forward);
		// This is the angle before this frame's slerp, ranging from 0 to 180°.
		MoveToLocation.rotation=Quaternion.Angle(transform.rotation,rot);
		
		
		sr2.transform.rotation=Quaternion.Slerp(sr2.transform.rotation,rot,Time.deltaTime*ShipController.control.ShipTurn());
		// The comparison is in whole degrees, so 89.6 and 90.4 both count as 90.
		if(Mathf.Round(rot.eulerAngles.z)==Mathf.Round(sr2.transform.eulerAngles.z)){
			enabled=false;

		}else{
			enabled=true;
		}

	}

	public void setRotation(Vector3 target,RotationTypes.RotationType type){
		enabled=true;
		if(type==RotationTypes.RotationType.standard){
			throw new NotImplementedException();
		}
		vectorTarget=target;
	}

	public void setRotation(GameObject gObject, RotationTypes.RotationType type){
		throw new NotImplementedException ();
	}

	public void stopRotation(){

		throw new NotImplementedException ();
	}

	public Quaternion currentRotation(){
		throw new NotImplementedException ();
	}
	public void setRotation(Vector3 target){
		enabled=true;
		vectorTarget=target;

	}
}
