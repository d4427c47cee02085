/*
 * Opens every door in the list, marking each openable first, when any collider enters this
 * trigger, and closes them all when a collider leaves.
 */
using UnityEngine;

public class OpenDoorTrigger : MonoBehaviour {

    public automaticDoors[] doors;

    public OpenDoorTrigger () {

	}
	
	void OnTriggerEnter(Collider other) {
		foreach( automaticDoors door in this.doors ) {
			door.setOpenable(true);
			door.Open();
		}
		
		
	}

	void OnTriggerExit(Collider other) {
		foreach( automaticDoors door in this.doors ) {
			door.Close();
		}
	}
}
