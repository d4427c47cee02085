/*
 * Docks the player ship at this station. Once the ship has stayed within range for longer than
 * rangeTime, it blocks movement and the tractor, plays the dock animation, opens the dock screen
 * and tells CombatController to start transfer. After resouceTransferEnableTime, each frame marks
 * the resource or fuel dock active and updates the progress text. While docked, the ship is pinned
 * to the pose it had when docking began. UnDockPlayerShip reverses this after undockingTime. The
 * dock can fire again only after the ship has moved beyond distanceToReactivate.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDockShip : MonoBehaviour {

	public  Animator shipAnimation;

	public TractorPlayerShip attachedTractor;

	public GameObject dockScreen;
	public Animator undockButtonAnimator;
	public Animator undockTitleTextAnimator;
	public Animator undockProgressTextAnimator;
	public Text dockText;
	public string resourceTransferText;
	public string resourceFinishTransferText;

	public Transform shipPos;
	private float startRotation;
	private Vector3 startPosition;

	public Transform transformCache;
	public float distanceToActivate;
	public float rangeTime;
	public float undockingTime;
	private float rangeTimer;
	public bool canActivate = true;

	public float distanceToReactivate;

	public bool dockIsActive;

	public float resouceTransferEnableTime;
	public bool resourceTransferEnabled;

	public DockType dockType;

	// Use this for initialization
	void Start () {
		transformCache = this.transform;
		shipPos = SetStaticShipObject.shipTransformCache;
		// Both distances are squared once here so Update can compare them with sqrMagnitude. A
		// distanceToActivate of 10 becomes 100.
		distanceToActivate = Mathf.Pow(distanceToActivate, 2);
		distanceToReactivate = Mathf.Pow(distanceToReactivate, 2);
	}

	private float rangeCache;

	// Update is called once per frame
	void Update () {

		// Squared distance from the dock to the player ship, compared against the squared
		// thresholds.
		rangeCache = (transformCache.position - shipPos.position).sqrMagnitude;

		if( canActivate ) { //check how close the player gets

			if( rangeCache < distanceToActivate ) {
				// The timer only counts up while the ship stays in range; leaving range resets it
				// to zero.
				if( rangeTimer < rangeTime ) { //check for range time to begin
					rangeTimer += Time.deltaTime;
				}
				if( rangeTimer > rangeTime ) {
					attachedTractor.blockTractor = true;
					shipAnimation.SetTrigger("DockShip");
					dockScreen.SetActive(true);
					MovementControl.control.BlockPlayerMovement();
					// Cleared so the docking block runs once per visit; it comes back only through
					// the distance check at the end of Update.
					canActivate = false;
					AdHandler.ads.RequestBannerTop();
					attachedTractor.KillShipVelocity();
					this.dockIsActive = true;
					// Records the ship's yaw and position so it can be held still while docked and
					// restored on undock.
					this.startRotation = shipPos.rotation.eulerAngles.y;
					this.startPosition = shipPos.position;
					Invoke("EnableResourceTransfer", this.resouceTransferEnableTime);

				    //DOCK CONTROLLER
					CombatController.combatcontroller.StartResourceTransfer();
				}
			}else { //reset the timer if the player leaves the dock
				rangeTimer = 0;
			}
		}else { //if player has docked and we've block the movement
			// Blocking movement alone leaves velocity on the rigidbody, so speed and pose are
			// reset every frame while docked.
			if ( dockIsActive ) {

				//kill the ship as Velocity is still applied when blocking
				attachedTractor.KillShipVelocity();

				//reset the rotation and position
				shipPos.rotation = Quaternion.Euler(new Vector3(0,this.startRotation, 0));
				shipPos.position = this.startPosition;

				if( resourceTransferEnabled ) {
					if ( dockType == DockType.Resource ) {
	 					CombatController.combatcontroller.resourceDocked = true;
						// Shows the finished text once the carried resources reach zero.
						if( ShipController.control.gameResources == 0 ) {
							this.dockText.text = resourceFinishTransferText;
						} else {
							this.dockText.text = resourceTransferText;
						}

					} else if ( dockType == DockType.Fuel ) {
	 					CombatController.combatcontroller.fuelDocked = true;
						// Shows the transfer text until gameFuel reaches the ship's fuel capacity.
						if( ShipController.control.gameFuel < ShipController.control.ShipFuel() ) { //disable if fully transferred
							this.dockText.text = resourceTransferText;
						} else {
							this.dockText.text = resourceFinishTransferText;
						}
					} 
				}
			}
		}

		// Requires undocking and moving beyond distanceToReactivate, so the ship is not docked
		// again on the spot.
		if( !canActivate && rangeCache > distanceToReactivate && !dockIsActive  ) { //wait for the player move some distance away before reactivating
			canActivate = true;
		}
	}

	void EnableResourceTransfer () {
		this.resourceTransferEnabled = true;
	}

	/// <summary>
	/// Clears dockIsActive at once, which stops the per-frame pinning. Movement and the tractor
	/// stay blocked until UnBlockMovement runs after undockingTime.
	/// </summary>
	public void UnDockPlayerShip() {
		shipAnimation.SetTrigger("UndockShip");
		undockButtonAnimator.SetTrigger("Exit");
		undockTitleTextAnimator.SetTrigger("Exit");
		undockProgressTextAnimator.SetTrigger("Exit");
		Invoke("UnBlockMovement", undockingTime);
		Invoke("DisableDockScreen", undockingTime);
		AdHandler.ads.FinishBannerTop();
		this.resourceTransferEnabled = false;
		this.dockIsActive = false;
	}

	void DisableDockScreen () {
		this.dockScreen.SetActive(false);
	}

	void UnBlockMovement() {
		MovementControl.control.UnblockPlayerMovement();
		attachedTractor.blockTractor = false;
		this.dockIsActive = false;
		// Puts the ship back at the stored docking pose one final time as control returns.
		shipPos.rotation = Quaternion.Euler(new Vector3(0,this.startRotation, 0));
		shipPos.position = this.startPosition;
	}
}
