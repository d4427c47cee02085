/*
 * Shows one upgrade-tree node as bought, buyable or inactive, and opens the research panel for its
 * type and level when clicked. The state loads on Start and again when ResearchItem refreshes
 * every node after a purchase.
 */
using UnityEngine;

public class UpgradePoint : MonoBehaviour {

    public GameObject bought;

    public GameObject buyable;

    public GameObject inactive;

    public SystemUpgradeType upgradeType;

    /// <summary>
    /// Defaults to level 1 unless set in the inspector.
    /// </summary>
    public int level = 1;

    // Use this for initialization
    void Start () {
        LoadData();
    }

    public void LoadData() {
        // All three are hidden first, so only the state chosen below shows.
        ClearButtons();

        // if bought
        if (ShipController.control.UpgradeBought(upgradeType, level)) {
            bought.SetActive(true);
        } else {
            
            UpgradeHolder uh = ShipController.control.GetUpgradeData(upgradeType, level);

            if (uh != null) {
                // test for prereq
                bool active = true;
                // The loop stops at the first unbought prerequisite. An empty prerequisite list
                // leaves active true, so such a node is buyable. Cost and UpgradeCanBeBought are
                // not consulted here.
                for (int i = 0; i < uh.prerequisites.Length && active; i++) {
                    active = ShipController.control.UpgradeBought(uh.prerequisites[i].upgradeItem, uh.prerequisites[i].level);
                }

                if (active) {
                    buyable.SetActive(true);
                } else {
                    inactive.SetActive(true);
                }

            } else {
                // With no upgrade data the node shows as inactive.
                inactive.SetActive(true);
            }
        }
    }

    private void ClearButtons() {
        bought.SetActive(false);
        buyable.SetActive(false);
        inactive.SetActive(false);
    }

    public void OpenResearchScreen() {
        MothershipGUI.instance.OpenPanelResearchItem(upgradeType, level);
    }
}
