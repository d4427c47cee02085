/*
 * Watches this object's Asteroid. The first time its health is zero or below, it writes
 * setFlagToOnDeath to the cached flag and marks the watcher spent so it does not fire again.
 */
using UnityEngine;

public class SetFlagOnAsteroidExplosion : BaseFlagWatcher
{
	private Asteroid assteroid;
	public bool setFlagToOnDeath;

	void Start ()
	{
		base.Start();
		assteroid = GetComponent<Asteroid>();
	}

	void Update ()
	{
		base.Update();
		if (assteroid.health <= 0 && !spent)
		{
			flagCache.set = setFlagToOnDeath;
			spent = true;
		}
	}
}
