/*
 * Registers the first instance as the static effectscontroller and collects the EffectsItem
 * children. GetParticleByID matches particleTag without regard to case and returns null when no
 * tag matches.
 */
using System;
using UnityEngine;

public class EffectsController : MonoBehaviour
{
	private EffectsItem[] effects;

	public static EffectsController effectscontroller;

	private void Awake()
	{
		if (effectscontroller == null)
		{
			effectscontroller = this;
		}
		effects = GetComponentsInChildren<EffectsItem>();
		base.transform.position = new Vector3(0f, 99999f, 0f);
	}

	public EffectsItem GetParticleByID(string id)
	{
		for (int i = 0; i < effects.Length; i++)
		{
			if (effects[i].particleTag.ToLower() == id.ToLower())
			{
				return effects[i];
			}
		}
		return null;
	}
}
