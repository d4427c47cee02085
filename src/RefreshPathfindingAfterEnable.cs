/*
 * Rescans the active A* pathfinding graph one second after Start, using Invoke by method name.
 */
using UnityEngine;
using Pathfinding;

public class RefreshPathfindingAfterEnable : MonoBehaviour 
{
    void Start()
    {
        Invoke("UpdatePath", 1f);
    }

    private void UpdatePath()
    {
        AstarPath.active.Scan();
    }
}
