/*
 * Settles the result of the last mission when the scene starts. It loads saved data if that has
 * not happened yet. On a successful return it banks the mission's collected resources, subtracts
 * the easy asteroids used from that level's data and saves. The processed flag stops the same
 * return from being applied twice.
 */
using UnityEngine;
using System.Linq;

public class GameProgressControl : MonoBehaviour {

	public static GameProgressControl control;

	// Use this for initialization
	void Start () {
		// Only the first instance becomes the shared reference; later ones leave it unchanged.
		if( control == null ) {
			control = this;
		}

		if(!ShipController.control.hasLoadedData) {
			ShipController.control.Load();
		}

		if(!ShipController.control.hasProcessedLevelReturn) { //controls if we've returned from a mission
			if(ShipController.control.leftSuccessfully) {

				ShipController.control.Resources += ShipController.control.gameResources;
				// Cleared so the same mission haul cannot be added to the bank again.
				ShipController.control.gameResources = 0;

				LevelData data = ShipController.control.FindLevelDataByTag( ShipController.control.currentLevel );
				if( data != null ) {
					data.easyAsteroids -= ShipController.control.gameEasyAsteroids;
				}
				
				ShipController.control.Save();
			}
		ShipController.control.hasProcessedLevelReturn = true;
	}

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ChangedLevel() {
	}

	public void LoadLevel() {
		StartCoroutine(ShipController.control.NewGame(ShipController.control.currentLevel));
	}
}
