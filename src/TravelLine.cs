/*
 * Draws the route between two map levels in one of three states, refreshed through
 * updateLevelEvent just as DestinationPoint is.
 */
using UnityEngine;

public class TravelLine : MonoBehaviour
{

    public string beginningLevel;
    public string endLevel;
    public GameObject FullOn;
    public GameObject HalfOn;
    public GameObject Off;
    // Use this for initialization
    void Start()
    {
        ShipController.control.updateLevelEvent.AddListener(CheckLevel);
        CheckLevel();
    }

    private void ClearState()
    {
        FullOn.SetActive(false);
        HalfOn.SetActive(false);
        Off.SetActive(false);

    }

    public void CheckLevel()
    {
        // All three states are cleared. If either end is still locked, none is turned back on, so
        // the line is hidden.
        ClearState();

        if(ShipController.control.FindLevelDataByTag(endLevel).unlocked && ShipController.control.FindLevelDataByTag(beginningLevel).unlocked)
        {
            // FullOn when the destination is finished, HalfOn when only the start is finished, Off
            // otherwise. For example, a finished start and an unlocked but unfinished end give
            // HalfOn.
            if(ShipController.control.FindLevelDataByTag(endLevel).finishedLevel)
            {
                FullOn.SetActive(true);
            }
            else if(ShipController.control.FindLevelDataByTag(beginningLevel).finishedLevel)
            {
                HalfOn.SetActive(true);
            }
            else
            {
                Off.SetActive(true);
            }
        }

    }
}
