/*
 * Signature for a callback that maps a pathfinding path and a current position to an array of
 * points.
 */
using UnityEngine;

public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);
