// Stand-in for A* Pathfinding Project's AstarPath (3.x layout, global namespace): the scene's pathfinding host.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    public Pathfinding.AstarData astarData = new Pathfinding.AstarData();

    void Awake()
    {
        active = this;
    }

    /// <summary>Rebuilds the graphs; paths here are straight lines, so there is nothing to rebuild.</summary>
    public void Scan()
    {
    }
}
