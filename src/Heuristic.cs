using UnityEngine;

/// <summary>
/// None is 3, so an unset field defaults to Manhattan, not None.
/// </summary>
public enum Heuristic {Manhattan = 0, DiagonalManhattan = 1, Euclidean = 2, None = 3}
