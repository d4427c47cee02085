/*
 * Declares an enemy weapon interface that fires at a location, reports completion and exposes
 * projectile damage.
 */
using UnityEngine;

public interface IEnemyWeapon {
	void Fire(Vector3 location);
	bool isDone();
	int projectileDamage();
}
