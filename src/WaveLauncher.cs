/*
 * When a configured key is pressed, sets that ThreatSpawn wave's timer one second past its
 * waveTime, so the timer already exceeds it.
 */
using UnityEngine;

public class WaveLauncher : MonoBehaviour
{
	public WaveToBeLaunched[] waveControl;

	private void Start()
	{
	}

	private void Update()
	{
		foreach (WaveToBeLaunched waveToBeLaunched in waveControl)
		{
			if (Input.GetKeyDown(waveToBeLaunched.keyCodeRef))
			{
				ThreatSpawn.spawncontrol.waves[waveToBeLaunched.waveIndex].waveTimer = ThreatSpawn.spawncontrol.waves[waveToBeLaunched.waveIndex].waveTime + 1f;
			}
		}
	}
}
