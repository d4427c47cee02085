/*
 * Serializable pairing of a ThreatSpawn wave index with the key WaveLauncher watches for it.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveToBeLaunched
{
	public int waveIndex;

	public KeyCode keyCodeRef;
}
