/*
 * When the base watcher reports spent, resizes every Boundary in the scene and the level's
 * sceneWidth to range, then deactivates itself so the change runs once.
 */
using UnityEngine;

public class ExtendRangeOnFlagSet : BaseFlagWatcher
{
	public float range;

	void Start ()
	{
		base.Start();
	}

	void Update ()
	{
		base.Update();
		if (spent)
		{
            Boundary[] boundaries = GameObject.FindObjectsOfType<Boundary>();
            foreach (Boundary boundary in boundaries)
                boundary.UpdateSize(range);
            LevelController.levelcontroller.sceneWidth = range;
			gameObject.SetActive(false);
		}
	}
}
