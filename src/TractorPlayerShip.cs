/*
 * Pulls the player ship's rigidbody toward this object while the two are in contact, unless
 * blockTractor is set. KillShipVelocity lets the docking code stop the ship dead.
 */
using UnityEngine;

public class TractorPlayerShip : MonoBehaviour {

    private bool isTractoring;
	public bool blockTractor;
    public float force;
    public Rigidbody playerShiprb;

    private Transform transformCache;

    // Use this for initialization
    void Start () {
        // The rigidbody comes from SetStaticShipObject, replacing any inspector assignment.
        playerShiprb = SetStaticShipObject.ship.GetComponent<Rigidbody>();
        transformCache = this.transform;
    }
	
	// Update is called once per frame
	void Update () {
        if ( this.isTractoring && !blockTractor ) { //allows us to block the tractor from working
            // The direction is not normalised, so the pull grows with distance from the ship to
            // this object.
            Vector3 dir = transformCache.position - SetStaticShipObject.shipTransformCache.position;
            playerShiprb.AddForce(dir * (this.force * Time.deltaTime));
        }
        // Cleared every frame, so the pull applies only while OnCollisionStay keeps setting it
        // again.
        this.isTractoring = false;
    }

    private void OnCollisionStay(Collision other) {
        if( other.gameObject.tag == "Player" ) {
            this.isTractoring = true;
        }
    }

    /// <summary>
    /// Zeroes both linear and angular velocity, as used by PlayerDockShip while the ship is held at
    /// a dock.
    /// </summary>
    public void KillShipVelocity() {
       	playerShiprb.velocity = Vector3.zero;
		playerShiprb.angularVelocity = Vector3.zero;
    }
}
