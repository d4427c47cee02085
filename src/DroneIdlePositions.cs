/*
 * Holds an inspector-set array of transforms named as idle positions.
 */
using UnityEngine;

public class DroneIdlePositions : MonoBehaviour
{
	public Transform[] IdlePositions;
}
