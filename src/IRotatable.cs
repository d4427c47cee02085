/*
 * Declares a rotation interface whose overloads aim at a point or object, optionally with a
 * rotation type, and which can stop, report finishing and expose the current rotation.
 */
using UnityEngine;

public interface IRotatable {
	void setRotation (Vector3 target);
	void setRotation (Vector3 target, RotationTypes.RotationType type);
	void setRotation (GameObject gObject, RotationTypes.RotationType type);
	void stopRotation ();
	bool finished();
	Quaternion currentRotation();

}
