/*
 * Declares an interface for drones that take an idle Transform and clean up.
 */
using UnityEngine;

public interface IDrone {
	void SetIdlePosition(Transform idle);
	void CleanUp();
}
