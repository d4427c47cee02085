/*
 * Once the flag is spent, sets the level's asteroid limit to maximumAsteroids, asks the scene's
 * AsteroidSpawner to generate, then deactivates.
 */
using UnityEngine;


public class GenerateRandomAsteroidsWhenFlagSet : BaseFlagWatcher {
	public int maximumAsteroids;
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Update();
		
		
		if (spent)
		{
			var ast = FindObjectOfType<AsteroidSpawner>();
			// If either spawner or level controller is missing, the object stays active and
			// retries every frame.
			if (ast != null && LevelController.levelcontroller != null)
			{
				LevelController.levelcontroller.maxAsteroids = maximumAsteroids;
				ast.GenerateAsteroids();
				gameObject.SetActive(false);
			}
		}
	}
}
