/*
 * Declares a targeting interface that accepts a point or object and can clear its target.
 */
using UnityEngine;

public interface ITargetable {

	void setTarget(Vector3 target);
	void setTarget(GameObject gameObject);
	void clearTarget();
}
