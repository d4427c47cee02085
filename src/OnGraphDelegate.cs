using Pathfinding;

/** Used for declaring callbacks for graph updates. See: #OnGraphsUpdated */
public delegate void OnGraphDelegate (NavGraph graph);

/** Node delegate, used for various things*/
public delegate void NodeDelegate (GraphNode node);

/** Callback for custom graph inspectors */
public delegate void OnScanStatus (Progress progress);

/** Callback for something (for internal use only) */
public delegate void OnScanDelegate (AstarPath script);

/** Callback for when paths complete */
public delegate void OnPathDelegate (Path p);
