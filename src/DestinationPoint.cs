/*
 * Shows one map waypoint in exactly one of four visual states, chosen from its level's record in
 * ShipController.control. Start subscribes CheckLevel to updateLevelEvent and also runs it once,
 * so the marker redraws whenever that event fires. Clicked passes the level name to the waypoint
 * panel.
 */
using UnityEngine;
using UnityEngine.Events;


public class DestinationPoint : MonoBehaviour
{

    public string levelName;
    public string[] unlockLevelNames;
    public bool allUnlockLevelsCompleted;
    public GameObject activeState;
    public GameObject travelableState;
    public GameObject inactiveState;
    public GameObject visitedState;
    private UnityEvent m_MyEvent;

    // Use this for initialization
    void Start()
    {
        ShipController.control.updateLevelEvent.AddListener(CheckLevel);
        CheckLevel();
    }

    private void ClearLevelState()
    {
        activeState.SetActive(false);
        visitedState.SetActive(false);
        travelableState.SetActive(false);
        inactiveState.SetActive(false);

    }

    public void CheckLevel()
    {
        // All four states are switched off first, so only the one branch chosen below ends up
        // visible.
        ClearLevelState();

        LevelData lvldat = ShipController.control.FindLevelDataByTag(levelName);

        // The order sets priority: being the current level beats finished, and finished beats
        // unlocked. For example, a finished level the ship is at shows activeState, not
        // visitedState.
        if(ShipController.control.currentLevel == levelName)
        {
            activeState.SetActive(true);
        }
        else if(lvldat.finishedLevel == true)
        {
            visitedState.SetActive(true);
        }        
        else if(lvldat.unlocked == true )
        {
            travelableState.SetActive(true);
        }
        else if(lvldat.unlocked == false )
        {
           inactiveState.SetActive(true);
        }

    }

    public void Clicked()
    {
        MothershipGUI.instance.OpenPanelWayPointPanel(levelName);
    }
}
