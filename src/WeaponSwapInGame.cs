/*
 * On each weaponSwap press, applies loadout startingLoadOut and advances the index, wrapping to
 * zero. It then plays the jiggle particles and animator trigger. Finally it adds every BaseWeapon
 * in the scene except TractorBeam to WeaponControl.
 */
using System;
using UnityEngine;

public class WeaponSwapInGame : MonoBehaviour
{
	public KeyCode weaponSwap;

	public int startingLoadOut;

	public LoadoutManager loadoutManager;

	public ParticleSystem jigglyPuff;

	public Animator shipAnimator;

	public string jiggleTrigger;

	private void Start()
	{
	}

	private void Update()
	{
		if (!Input.GetKeyDown(weaponSwap))
		{
			return;
		}
		loadoutManager.SetLoadOut(startingLoadOut);
		// For example, with three loadouts, index 2 is applied and the index then wraps to 0.
		if (startingLoadOut + 1 > loadoutManager.loadouts.Length - 1)
		{
			startingLoadOut = 0;
		}
		else
		{
			startingLoadOut++;
		}
		jigglyPuff.Play();
		shipAnimator.SetTrigger(jiggleTrigger);
		BaseWeapon[] weapons = UnityEngine.Object.FindObjectsOfType<BaseWeapon>();
		foreach (BaseWeapon weapon in weapons)
		{
			if (!(weapon is TractorBeam))
			{
				WeaponControl.weaponcontrol.AddWeapon(weapon);
			}
		}
	}
}
