/*
 * Objective counting down the resources still to mine on the current level, recomputed every frame
 * from the target minus the level's stored total and the ship's current game resources.
 */
using UnityEngine;

public class ResourceCollection : Objective {

	public int resourcesToCollect;
	private int resourcesRemaining;
	private LevelData curLevel;
	void Start () {

		curLevel=ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag);


	}

	public override string ObjectiveText() {
		if(resourcesRemaining>0){
			
			return string.Format("Mine {0:N0}RU ",resourcesRemaining);
		}else{
			return "Mining Complete";
		}
	}
	
	// Update is called once per frame
	void Update () {
		// With a target of 500, 200 stored and 150 held, 150 remain; the value can go negative,
		// which still counts as complete.
		resourcesRemaining=resourcesToCollect-curLevel.resourcesCollected- ShipController.control.gameResources;
	}

	public override bool ObjectiveComplete(){
		if(resourcesRemaining<=0){
			return true;
		}
		return false;
	}
}
