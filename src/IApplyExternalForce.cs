/*
 * Declares an interface for applying continuous or impulse forces toward a target point.
 */
using UnityEngine;

public interface IApplyExternalForce {
	void AddForce(Vector3 target, float force);
	void AddImpulseForce (Vector3 target, float force);
}
