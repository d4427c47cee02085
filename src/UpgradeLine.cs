/*
 * Draws a connector between two upgrade-tree nodes in one of three looks, chosen by which end is
 * bought. It loads on Start and again when ResearchItem refreshes it after a purchase.
 */
using UnityEngine;

public class UpgradeLine : MonoBehaviour {

    public GameObject fullOn;

    public GameObject halfOn;

    public GameObject off;

    public SystemUpgradeType fromUpgrade;

    public int fromLevel;

    public SystemUpgradeType toUpgrade;

    public int toLevel;

    // Use this for initialization
    void Start () {
        LoadData();
    }
	
    public void LoadData() {
        // All three are hidden first, so exactly one remains active after a reload.
        ClearLines();

        // if bought
        if (ShipController.control.UpgradeBought(fromUpgrade, fromLevel)) {
            // The line is fully on when both ends are bought, half on when only the from end is
            // bought, and off whenever the from end is unbought.
            if(ShipController.control.UpgradeBought(toUpgrade, toLevel)) {
                fullOn.SetActive(true);
            } else {
                halfOn.SetActive(true);
            }
        } else {
            off.SetActive(true);
        }
    }

    private void ClearLines() {
        fullOn.SetActive(false);
        halfOn.SetActive(false);
        off.SetActive(false);
    }
}
