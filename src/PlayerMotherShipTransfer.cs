using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger-volume dock. After the player has been inside for longer than rangeTime, it flags the
/// combat controller for resource or fuel transfer every frame until the player leaves.
/// </summary>
public class PlayerMotherShipTransfer : MonoBehaviour {

	public GameObject dockScreen;
	public Text dockText;
	public string resourceTransferText;
	public string resourceFinishTransferText;

	public float rangeTime;
	private float rangeTimer;
    private bool playerOnDock;

	public bool dockIsActive;
	public bool isBossModeRecharger;

	public float resouceTransferEnableTime;
	public bool resourceTransferEnabled;

	public DockType dockType;

    public bool allowAds = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // In boss mode only docks marked isBossModeRecharger work. Returning here also freezes the
        // range timer.
        if( CombatController.combatcontroller.bossMode && !this.isBossModeRecharger ) { //dont recharge in boss fight unless set on dock
            return;
        }

		if( playerOnDock && !dockIsActive) { //check how close the player gets

            if( rangeTimer < rangeTime ) { //check for range time to begin
				rangeTimer += Time.deltaTime;
			}
			if( rangeTimer > rangeTime ) { //wait before we can transfer resource
				this.dockIsActive = true;
                // The banner is skipped only for a boss-mode recharger with allowAds off. The exit
                // handler uses the same test.
                if( !isBossModeRecharger || allowAds ) {
				    AdHandler.ads.RequestBannerTop();
				}
				//DOCK CONTROLLER
				CombatController.combatcontroller.StartResourceTransfer();
			}
		}

		if( dockIsActive ) {
			if ( dockType == DockType.Resource ) {
				CombatController.combatcontroller.resourceDocked = true;
			} else if ( dockType == DockType.Fuel ) {
				CombatController.combatcontroller.fuelDocked = true;
			}
		}
	}

	void OnTriggerStay(Collider other) {
		if( other.CompareTag("Player")) {
			// Only OnTriggerExit clears this flag.
			playerOnDock = true;
		}
	}

	void OnTriggerEnter(Collider other) {
		if( other.CompareTag("Player")) {
			// Each new entry resets the timer, so every visit waits the full rangeTime.
			rangeTimer = 0;
		}
	}

	void OnTriggerExit(Collider other) {
		if( other.CompareTag("Player")) {
			playerOnDock = false;
			dockIsActive = false;
            if( !isBossModeRecharger || allowAds ) {
			    // Runs on any player exit, even if the dock never activated during that visit.
			    AdHandler.ads.FinishBannerTop();
			}
		}
	}

	void EnableResourceTransfer () {
		this.resourceTransferEnabled = true;
	}
}
