/*
 * Plays a pooled particle, screen-shake and sound effect at a given point and turns its own
 * GameObject off after DeactivateTime seconds with no emits. Each of the three Emit variants
 * activates the object, resets the timer, places and orients either every child system in
 * allParticles or the single ParticleSystem found in Awake, then shakes the camera by preset and
 * plays a random clip. emitPerType, when not empty, overrides the requested count per child system
 * and is paired by index with allParticles and allParticleTransforms.
 */
using System;
using UnityEngine;
using Pathfinding;
using Kino;
using EZCameraShake;

public class EffectsItem : MonoBehaviour
{
	public string particleTag;
	private ParticleSystem particle;

	public ParticleSystem[] allParticles;
	public Transform[] allParticleTransforms;
	/// <summary>
	/// When not empty, holds the emit count for each entry of allParticles, by index; otherwise the
	/// caller's count is used for all of them.
	/// </summary>
	public int[] emitPerType;


	[Header("Screen Shake Settings")]
	public bool shakeScreen;
	public shakeScreenPresets shakeScreenPreset;
	public GameObject cameraLink;
	private AnalogGlitch cameraGlitch;

	[Header("Sound Effect Settings")]
	public AudioSource audioSource;
	public bool allowStacking;
	public AudioClip[] audioClips;

	[Range(0, 1)]
	public float volumeRangeMin;
	[Range(0, 1)]
	public float volumeRangeMax;

	[Range(0, 1)]
	public float pitchRangeMin;
	[Range(0, 1)]
	public float pitchRangeMax;

	[HideInInspector]
	public Transform transformCache;
	private GameObject goCache;
	/// <summary>
	/// Counts down in Update; every emit resets it, so the object stays active as long as it keeps
	/// being used.
	/// </summary>
	private float DeactivateTimer;
	public float DeactivateTime = 10f;

	/// <summary>
	/// The single ParticleSystem is looked up only when allParticles is empty, and only that path
	/// uses it.
	/// </summary>
	void Awake()
	{
		if (allParticles.Length == 0)
		{
			particle = GetComponent<ParticleSystem>();
		}
		transformCache = transform;

		if (cameraLink)
		{
			cameraGlitch = cameraLink.GetComponent<AnalogGlitch>();
		}
		goCache = gameObject;
		DeactivateTimer = DeactivateTime;
	}

	/// <summary>
	/// Points each system at trans from the given position, so the particles face the target and
	/// not a fixed direction.
	/// </summary>
	public void EmitFromPointLookAtTransform(Vector3 position, Transform trans, int emit)
	{
		if (!goCache.activeSelf)
		{
			goCache.SetActive(true);
		}

		DeactivateTimer = DeactivateTime;
		if (allParticles.Length > 0)
		{
			for (int i = 0; i < allParticles.Length; i++)
			{
				allParticleTransforms[i].position = position;
				allParticleTransforms[i].LookAt(trans.position, Vector3.up);
				if (emitPerType.Length > 0)
				{
					allParticles[i].Emit(emitPerType[i]);
				}
				else
				{
					allParticles[i].Emit(emit);
				}
			}
		}
		else
		{
			transformCache.position = position;
			transformCache.LookAt(trans.position, Vector3.up);
			particle.Emit(emit);
		}

		if (shakeScreen && shakeScreenPreset != shakeScreenPresets.None)
		{
			switch (shakeScreenPreset)
			{
				case shakeScreenPresets.None:
					break;
				case shakeScreenPresets.TinyShake:
					CameraShaker.Instance.Shake(CameraShakePresets.ExplosionTiny);
					break;
				case shakeScreenPresets.SmallShake:
					CameraShaker.Instance.Shake(CameraShakePresets.ExplosionLight);
					break;
				case shakeScreenPresets.BigShake:
					CameraShaker.Instance.Shake(CameraShakePresets.Explosion);
					break;
				default:
					break;
			}
		}

		if (audioSource != null)
		{
			// This reduces to allowStacking or not playing; a sound still playing is restarted
			// with a new clip only when stacking is allowed.
			if (audioSource.isPlaying && allowStacking || !audioSource.isPlaying)
			{
				// Picks a clip at random from the whole array, since the integer Range excludes
				// its maximum.
				audioSource.clip = audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
				audioSource.pitch = UnityEngine.Random.Range(pitchRangeMin, pitchRangeMax);
				audioSource.volume = UnityEngine.Random.Range(volumeRangeMin, volumeRangeMax);
				audioSource.Play();
			}
		}
	}

	public void EmitFromTransform(Transform trans, int emit)
	{
		if (!goCache.activeSelf)
		{
			goCache.SetActive(true);
		}

		DeactivateTimer = DeactivateTime;
		if (allParticles.Length > 0)
		{
			for (int i = 0; i < allParticles.Length; i++)
			{
				allParticleTransforms[i].position = trans.position;
				// Sets the start rotation to the transform's yaw, converted from degrees to
				// radians, so the particles share its heading.
				allParticles[i].startRotation = trans.rotation.eulerAngles.y * Mathf.Deg2Rad;
				if (emitPerType.Length > 0)
				{
					allParticles[i].Emit(emitPerType[i]);
				}
				else
				{
					allParticles[i].Emit(emit);
				}
			}
		}
		else
		{
			transformCache.position = trans.position;
			transformCache.forward = trans.forward;
			particle.Emit(emit);
		}

		if (shakeScreen && shakeScreenPreset != shakeScreenPresets.None)
		{
			switch (shakeScreenPreset)
			{
				case shakeScreenPresets.None:
					break;
				case shakeScreenPresets.TinyShake:
					CameraShaker.Instance.Shake(CameraShakePresets.ExplosionTiny);
					break;
				case shakeScreenPresets.SmallShake:
					CameraShaker.Instance.Shake(CameraShakePresets.ExplosionLight);
					break;
				case shakeScreenPresets.BigShake:
					CameraShaker.Instance.Shake(CameraShakePresets.Explosion);
					break;
				default:
					break;
			}
		}

		if (audioSource != null)
		{
			if (audioSource.isPlaying && allowStacking || !audioSource.isPlaying)
			{
				audioSource.clip = audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
				audioSource.pitch = UnityEngine.Random.Range(pitchRangeMin, pitchRangeMax);
				audioSource.volume = UnityEngine.Random.Range(volumeRangeMin, volumeRangeMax);
				audioSource.Play();
			}
		}
	}

	public void Emit(Vector3 position, Vector3 forward, int emit)
	{
		if (!goCache.activeSelf)
		{
			goCache.SetActive(true);
		}

		DeactivateTimer = DeactivateTime;
		if (allParticles.Length > 0)
		{
			for (int i = 0; i < allParticles.Length; i++)
			{
				allParticleTransforms[i].position = position;
				allParticleTransforms[i].forward = forward;
				if (emitPerType.Length > 0)
				{
					allParticles[i].Emit(emitPerType[i]);
				}
				else
				{
					allParticles[i].Emit(emit);
				}
			}
		}
		else
		{
			transformCache.position = position;
			transformCache.forward = forward;
			particle.Emit(emit);
		}

		if (shakeScreen && shakeScreenPreset != shakeScreenPresets.None)
		{
			switch (shakeScreenPreset)
			{
				case shakeScreenPresets.None:
					break;
				case shakeScreenPresets.TinyShake:
					CameraShaker.Instance.Shake(CameraShakePresets.ExplosionTiny);
					break;
				case shakeScreenPresets.SmallShake:
					CameraShaker.Instance.Shake(CameraShakePresets.ExplosionLight);
					break;
				case shakeScreenPresets.BigShake:
					CameraShaker.Instance.Shake(CameraShakePresets.Explosion);
					break;
				default:
					break;
			}
		}

		if (audioSource != null)
		{
			if (audioSource.isPlaying && allowStacking || !audioSource.isPlaying)
			{
				audioSource.clip = audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
				audioSource.pitch = UnityEngine.Random.Range(pitchRangeMin, pitchRangeMax);
				audioSource.volume = UnityEngine.Random.Range(volumeRangeMin, volumeRangeMax);
				audioSource.Play();
			}
		}
	}

	/// <summary>
	/// Turning the object off also stops Update, so the timer stays where it was until the next
	/// emit reactivates it and resets it.
	/// </summary>
	void Update()
	{
		DeactivateTimer -= Time.deltaTime;
		
		if (DeactivateTimer <= 0f)
		{
			goCache.SetActive(false);
		}
	}

	/// <summary>
	/// Turns off the glitch effect found through cameraLink in Awake; it relies on cameraLink
	/// having an AnalogGlitch.
	/// </summary>
	public void CancelGlitch()
	{
		cameraGlitch.colorDrift = 0;
		cameraGlitch.scanLineJitter = 0;
		cameraGlitch.enabled = false;
	}

	/// <summary>
	/// The scale stays on the transform, so later emits without a scale reuse it.
	/// </summary>
	public void Emit(Vector3 position, Vector3 forward, int emit, Vector3 scale)
	{
		transformCache.localScale = scale;
		Emit(position, forward, emit);
	}

    public enum shakeScreenPresets
    {
        None,
        TinyShake,
		SmallShake,
		BigShake
    }
}
