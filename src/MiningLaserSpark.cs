/*
 * Starts and stops the glow, spark and dust particle systems of a mining laser's hit point
 * together. Stopping skips any system that is not playing, and the three private methods
 * deactivate the systems' GameObjects one by one.
 */
using UnityEngine;

public class MiningLaserSpark : MonoBehaviour {

	public ParticleSystem glow;
	public float glowTime;
	public ParticleSystem sparks;
	public float sparkTime;
	public ParticleSystem dustClouds;
	public float dustCloudsTime;

	public void StartEmitting()
	{
		glow.Play();
		sparks.Play();
		dustClouds.Play();
	}

	public void StopEmitting()
	{
		if (glow.isPlaying)
		{
			glow.Stop();
		}

		if (sparks.isPlaying)
		{
			sparks.Stop();
		}

		if (dustClouds.isPlaying)
		{
			dustClouds.Stop();
		}
	}

	void StopGlow ()
	{
		glow.gameObject.SetActive(false);
	}

	void StopSparks()
	{
		sparks.gameObject.SetActive(false);
	}

	void StopDust()
	{
		dustClouds.gameObject.SetActive(false);
	}
}
