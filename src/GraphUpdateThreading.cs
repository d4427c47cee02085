/*
 * Three choices of thread for running graph updates, numbered 0 to 2.
 */
using UnityEngine;

public enum GraphUpdateThreading {
	UnityThread = 0,
	SeparateThread = 1,
	SeparateAndUnityInit = 2
}
