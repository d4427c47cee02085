/*
 * When this object is disabled, it waits 0.2 s and then asks the active A* point graph to update
 * the area covered by its collider's bounds, with physics checks enabled.
 */
using UnityEngine;
using Pathfinding;

public class UpdateGraphOnDisable : MonoBehaviour {


	void OnDisable(){

		Invoke("UpdateMesh",0.2f);
	}


	void UpdateMesh(){
		PointGraph pg= AstarPath.active.astarData.pointGraph;


		Collider coll=gameObject.GetComponent<Collider>();



		GraphUpdateObject obj= new GraphUpdateObject(coll.bounds);
		obj.updatePhysics=true;
		pg.UpdateArea(obj);
	}
}
