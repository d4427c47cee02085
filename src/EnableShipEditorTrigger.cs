/*
 * Shows the ship editor object while any collider is inside this trigger and hides it again when
 * one leaves.
 */
using UnityEngine;

public class EnableShipEditorTrigger : MonoBehaviour {

	public ShipEdit shipEditor;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter() {
		this.shipEditor.gameObject.SetActive(true);
    }

    void OnTriggerExit() {
        this.shipEditor.gameObject.SetActive(false);
    }
}
