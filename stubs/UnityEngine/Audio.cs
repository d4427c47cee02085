// Stand-in for Unity's audio components (AudioClip, AudioSource, AudioListener, AudioLowPassFilter): state only, no sound.
using System;

namespace UnityEngine
{
	/// <summary>A sound asset. Only its name and length (seconds) are kept; length 0 means "unknown, never ends".</summary>
	public class AudioClip : Object
	{
		float _length;
		public int frequency = 44100;
		public int channels = 2;

		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; _length = length; }

		/// <summary>Length of the clip in seconds.</summary>
		public float length { get => _length; set => _length = Mathf.Max(0f, value); }
		public int samples => (int)(_length * frequency);
	}

	/// <summary>
	/// Plays nothing, but keeps the state Unity would: clip, volume, pitch, loop, and whether it is playing.
	/// A non-looping clip with a known length stops by itself once it has run through (pitch scales the speed,
	/// time scale does not, AudioListener.pause holds it). Disabling the source stops it; enabling it again
	/// plays the clip when playOnAwake is set, as Unity does.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float _volume = 1f;
		float _pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool ignoreListenerPause;
		public float spatialBlend;
		public float panStereo;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		[NonSerialized] bool playing;
		[NonSerialized] bool paused;
		[NonSerialized] float delayLeft;
		[NonSerialized] float playTime;
		/// <summary>How many times Play/PlayDelayed started this source (for reading back).</summary>
		[NonSerialized] public int playCount;
		/// <summary>How many one-shots were started, and the last one's clip.</summary>
		[NonSerialized] public int oneShotCount;
		[NonSerialized] public AudioClip lastOneShotClip;

		public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
		public float pitch { get => _pitch; set => _pitch = Mathf.Clamp(value, -3f, 3f); }
		public bool isPlaying => playing && !paused;
		/// <summary>Playback position in seconds.</summary>
		public float time { get => playTime; set => playTime = Mathf.Max(0f, value); }

		public void Play()
		{
			if (!isActiveAndEnabled) return; // Unity only warns: a disabled source cannot play
			playing = true; paused = false; delayLeft = 0f; playTime = 0f; playCount++;
		}
		public void Play(ulong delaySamples)
		{
			Play();
			if (playing) delayLeft = clip != null && clip.frequency > 0 ? delaySamples / (float)clip.frequency : delaySamples / 44100f;
		}
		public void PlayDelayed(float delay)
		{
			Play();
			if (playing) delayLeft = Mathf.Max(0f, delay);
		}
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!isActiveAndEnabled) return; // Unity only warns: a disabled source cannot play
			oneShotCount++;
			lastOneShotClip = clip;
		}
		public void Stop() { playing = false; paused = false; delayLeft = 0f; playTime = 0f; }
		public void Pause() { if (playing) paused = true; }
		public void UnPause() { if (playing) paused = false; }

		void OnEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		void OnDisable() { playing = false; paused = false; delayLeft = 0f; playTime = 0f; }

		void Update()
		{
			if (!playing || paused || (AudioListener.pause && !ignoreListenerPause)) return;
			float dt = Time.unscaledDeltaTime;
			if (delayLeft > 0f)
			{
				delayLeft -= dt;
				if (delayLeft > 0f) return;
				dt = -delayLeft;
				delayLeft = 0f;
			}
			playTime += dt * Mathf.Abs(_pitch);
			if (clip == null || clip.length <= 0f || playTime < clip.length) return;
			if (loop) playTime %= clip.length;
			else { playing = false; playTime = 0f; }
		}
	}

	/// <summary>The ears of the scene. The global volume and pause are kept as statics.</summary>
	public class AudioListener : Behaviour
	{
		static float _volume = 1f;
		public static float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
		public static bool pause;
	}

	/// <summary>A low-pass filter on an audio source; only its settings and enabled state are kept.</summary>
	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
		public float lowpassResonanceQ = 1f;
	}
}
