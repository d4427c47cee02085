// Stand-in for A* Pathfinding Project's graph types (NavGraph, PointGraph, GraphNode, AstarData, GraphUpdateObject, Progress).
using UnityEngine;

namespace Pathfinding
{
    public class NavGraph
    {
    }

    public class GraphNode
    {
    }

    /// <summary>The graphs of the scene; pointGraph is its point graph.</summary>
    public class AstarData
    {
        public PointGraph pointGraph = new PointGraph();
    }

    public class PointGraph : NavGraph
    {
        /// <summary>Updates the nodes inside the area; the straight-line stand-in has none.</summary>
        public void UpdateArea(GraphUpdateObject update)
        {
        }
    }

    public class GraphUpdateObject
    {
        public Bounds bounds;
        public bool updatePhysics = true;

        public GraphUpdateObject(Bounds bounds)
        {
            this.bounds = bounds;
        }
    }

    /// <summary>Progress of a scan.</summary>
    public struct Progress
    {
    }
}
