/*
 * Chooses the game's audio mix and music for combat, mothership, ambient and boss states, and
 * plays GUI sounds, through a static instance kept in music. Start works out snapshot transition
 * times from bpm and fades the listener in when ShipController.control.musicEnabled is set;
 * otherwise it switches to the noMusic snapshot. Once StartBossMode sets bossMode, SetMusic
 * returns without doing anything, and nothing in this class clears bossMode again. isCombatPlaying
 * reports combat only while boss mode is off.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

public class AudioController : MonoBehaviour
{
	public AudioMixerSnapshot outOfCombat;
	public AudioMixerSnapshot inCombat;
	public AudioMixerSnapshot bossModeAudio;
	public AudioMixerSnapshot noMusic;
	public AudioMixerSnapshot lowEffects;
	public bool useLowEffects = false;

	public AudioClip[] stings;
	public AudioSource stingSource;
	public AudioClip[] actionClips;
	public AudioSource actionSource;
	public AudioClip[] idleClips;
	public AudioSource idleSource;

	[Header("GUI Audio")]
	public AudioSource guiSource;
	public AudioClip buttonPressClip;
	public AudioClip panelOpenClip;
	public AudioClip panelCloseClip;
	public AudioClip beepsAppearClip;
	public AudioClip beepsDisappearClip;
	public AudioClip mothershipIdle;

	[Header("Boss Mode Audio")]
	public AudioSource bossSource;
	public AudioClip bossClip;

	private float m_TransitionIn;
	private float m_TransitionOut;
	private float m_QuarterNote;
	private bool combatPlaying = false;
	private bool bossMode = false;
	public float bpm = 128f;
	/// <summary>
	/// Awake stores the first instance here, and later instances leave it in place.
	/// </summary>
	public static AudioController music;
 

	public void MuteMusic()
	{
		noMusic.TransitionTo (0);
	}

	void Awake ()
	{
        if (music == null)
            music = this;
	}

	// Use this for initialization
	void Start () {
		if (ShipController.control.musicEnabled) 
		{
			// This is the length of one beat in seconds. At the default 128 bpm it is 60/128 =
			// 0.46875 s, so transitions in take one beat and transitions out take 16 beats, which
			// is 7.5 s.
			m_QuarterNote = 60 / bpm;
			m_TransitionIn = m_QuarterNote;
			m_TransitionOut = m_QuarterNote*16;
			combatPlaying = false;

			if (useLowEffects)
				lowEffects.TransitionTo (0);
			else
				outOfCombat.TransitionTo (0);

			// AudioListener.volume is global, so all audio starts silent until FadeInAudio raises
			// it.
			AudioListener.volume = 0;
			StartCoroutine (FadeInAudio ());
			bossMode = false;
		} 
		else 
		{
			MuteMusic ();
		}
	}

	public void PlayGuiItem(string item)
	{
		// Unrecognised names play nothing. Each case swaps the clip on the one guiSource, so a new
		// GUI sound cuts off the one still playing.
		switch (item) {
		case "ButtonPress":
			guiSource.clip = buttonPressClip;
			guiSource.Play ();
			break;
		case "PanelOpen":
			guiSource.clip = panelOpenClip;
			guiSource.Play ();
			break;
		case "PanelClose":
			guiSource.clip = panelCloseClip;
			guiSource.Play ();
			break;
		case "BeepsAppear":
			guiSource.clip = beepsAppearClip;
			guiSource.Play ();
			break;
		case "BeepsDisappear":
			guiSource.clip = beepsDisappearClip;
			guiSource.Play ();
			break;
		}
	}

	private IEnumerator FadeInAudio()
	{ 
		float t = 0; 
		float fadeTime = 1.5f; 
		while (t < fadeTime) 
		{ 
			t += Time.deltaTime; 
			// The ratio is clamped so that the last frame lands exactly on 1. For example, with
			// deltaTime 0.5 the volume goes 0.33, 0.67, 1.
			AudioListener.volume = Mathf.Lerp (0, 1, Mathf.Clamp (t / fadeTime, 0, 1)); 
			yield return null; 
		} 
	}

	public bool isCombatPlaying()
	{
		return (combatPlaying && !bossMode);
	}

	public bool isBossModePlaying()
	{
		return bossMode;
	}

	/// <summary>
	/// This plays whatever clip bossSource already holds, while StartBossModeAudio assigns bossClip
	/// first.
	/// </summary>
	public void StartBossMode()
	{
		bossModeAudio.TransitionTo (m_TransitionIn);
		actionSource.Stop ();
		idleSource.Stop ();
		bossSource.Play ();
		bossMode = true;
	}

	public void StartBossModeAudio()
	{
		bossSource.clip = bossClip;
		bossSource.Play ();
	}

	public void StopBossModeAudio()
	{
		bossSource.Stop ();
	}

	public void SetMusic(string type)
	{
		if (ShipController.control.musicEnabled) 
		{
			if (bossMode)
				return;
			
			int clipNum;

			switch (type) 
			{
			case "combat":
				
				inCombat.TransitionTo (m_TransitionIn);
				PlaySting ();
				// Integer Random.Range excludes its upper bound, so this picks from 0 to Length-1.
				// The array needs at least one clip.
				clipNum = Random.Range (0, actionClips.Length);
				actionSource.clip = actionClips [clipNum];
				actionSource.Play ();
				combatPlaying = true;
				break;
			case "mothership":
				
				outOfCombat.TransitionTo (m_TransitionOut);
				idleSource.clip = mothershipIdle;
				idleSource.Play ();
				combatPlaying = false;
				break;
			// Any type string other than "combat" or "mothership" gets the ambient music.
			case "ambient":
			default:
				
				outOfCombat.TransitionTo (m_TransitionOut);
				clipNum = Random.Range (0, idleClips.Length);
				idleSource.clip = idleClips [clipNum];
				idleSource.Play ();
				combatPlaying = false;
				break;
			}
		}
	}

	private void PlaySting()
	{
		if (ShipController.control.musicEnabled) 
		{
			int stingNum = Random.Range (0, stings.Length);
			stingSource.clip = stings [stingNum];
			stingSource.Play ();
		}
	}
}
