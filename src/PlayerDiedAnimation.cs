/*
 * Plays the player's death sequence. Run disables the listed scripts plus movement, weapons and
 * the pause menu, hides the listed objects and two GUI elements, shows the explosion, lowers every
 * audio source's pitch and slows time. Two delayed Invoke calls then restore normal time and show
 * the death screen.
 */
using System;
using UnityEngine;

public class PlayerDiedAnimation : MonoBehaviour
{
	public MonoBehaviour[] disableScripts;
	
	private MovementControl mcontrol;
	
	private WeaponControl weaponControl;
	
	private PauseMenu pause;
	
	public GameObject[] disableGOs;
	
	public GameObject explosion;
	
	public float slowDownTime;
	
	public float timeScale;
	
	public float deathPitch;
	
	public float showDeathScreen;
	
	private AudioSource[] auds;
	
	private float[] pitches;
	
	/// <summary>
	/// Looks up the controls once; Run relies on this having happened first.
	/// </summary>
	private void Start()
	{
		this.mcontrol = UnityEngine.Object.FindObjectOfType<MovementControl>();
		this.weaponControl = UnityEngine.Object.FindObjectOfType<WeaponControl>();
		this.pause = UnityEngine.Object.FindObjectOfType<PauseMenu>();
	}
	
	public void Run()
	{
		MonoBehaviour[] scripts = this.disableScripts;
		for (int i = 0; i < scripts.Length; i++)
		{
			scripts[i].enabled = false;
		}
		this.mcontrol.enabled = false;
		this.weaponControl.enabled = false;
		this.pause.enabled = false;
		GameObject[] objects = this.disableGOs;
		for (int j = 0; j < objects.Length; j++)
		{
			objects[j].SetActive(false);
		}
		UnityEngine.Object.FindObjectOfType<GuiController>().GUI3GO.SetActive(false);
		UnityEngine.Object.FindObjectOfType<GuiController>().returnToBaseGO.SetActive(false);
		this.explosion.SetActive(true);
		base.Invoke("ShowDeathScreen", this.showDeathScreen);
		AudioSource[] audioSources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
		float[] originalPitches = new float[audioSources.Length];
		for (int k = 0; k < audioSources.Length; k++)
		{
			originalPitches[k] = audioSources[k].pitch;
			audioSources[k].pitch -= this.deathPitch;
		}
		Time.timeScale = this.timeScale;
		// Invoke counts scaled time, so with a timeScale of 0.25 and a slowDownTime of 1, normal
		// speed returns after about 4 real seconds.
		base.Invoke("DeathAnimation", this.slowDownTime);
	}
	
	private void DeathAnimation()
	{
		Time.timeScale = 1f;
	}
	
	private void ShowDeathScreen()
	{
		UnityEngine.Object.FindObjectOfType<GuiController>().DeathScreenGO.SetActive(true);
	}
}
