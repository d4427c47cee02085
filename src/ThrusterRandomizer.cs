/*
 * Toggles a thruster on and off at random intervals with Invoke. Each call stops a running effect
 * and schedules the next burst after a random off time. Otherwise it plays particles and sound for
 * a random on time and starts a camera shake.
 */
using UnityEngine;
using EZCameraShake;

public class ThrusterRandomizer : MonoBehaviour {


	public ParticleSystem thrusterParticles;
	public AudioSource thrusterNoise;
	public float minOn;
	public float maxOn;

	public float minOff;
	public float maxOff;

	// Use this for initialization
	void Start () {
		// The first burst waits a random off interval, so thrusters placed together start out of
		// step.
		Invoke ("ThrustIt", Random.Range (minOff, maxOff));
	}
	
	void ThrustIt()
	{
		if (thrusterParticles.isPlaying)
		{
			thrusterParticles.Stop();
			thrusterNoise.Stop();
			Invoke ("ThrustIt", Random.Range (minOff, maxOff));
		}
		else{
			// The same random duration schedules the stop and sizes the shake.
			var ss = Random.Range (minOn, maxOn);
			thrusterParticles.Play();
			thrusterNoise.Play();
			Invoke ("ThrustIt", ss);

			// The shake lasts 2 seconds longer than the burn.
			CameraShakeInstance ccs = new CameraShakeInstance(0.2f, 10f, 0.2f, ss+2.0f);
			ccs.PositionInfluence = new Vector3(0f, 0.15f, 0f);
			ccs.RotationInfluence = new Vector3(1.25f, 0f, 4f);
			CameraShaker.Instance.Shake(ccs);

		}

	}
}
