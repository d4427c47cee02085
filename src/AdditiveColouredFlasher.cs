/*
 * Makes the renderer's material flicker. Whenever the countdown runs out, Update picks a random
 * interval and a random target intensity. Until the next pick it eases the "_TextureAlpha" shader
 * value toward that target. Start must run first so the material instance exists.
 */
using UnityEngine;

public class AdditiveColouredFlasher : MonoBehaviour
{
	[Range(0f, 1f)]
	public float flickerFrequencyMin;

	[Range(0f, 1f)]
	public float flickerFrequencyMax;

	[Range(0f, 1f)]
	public float flickerIntensityMin;

	[Range(0f, 1f)]
	public float flickerIntensityMax;

	private Material mat;

	private float flickerCountdown;

	private float newFlickerIntensity;

	private float previousFlickerIntensity;

	private float currentFlickerIntensity;

	private void Start()
	{
		mat = GetComponent<Renderer>().material;
		flickerCountdown = 0f;
	}

	private void Update()
	{
		if (flickerCountdown <= 0f)
		{
			flickerCountdown = Random.Range(flickerFrequencyMin, flickerFrequencyMax);
			previousFlickerIntensity = newFlickerIntensity;
			newFlickerIntensity = Random.Range(flickerIntensityMin, flickerIntensityMax);
		}
		else
		{
			flickerCountdown -= Time.deltaTime;
			// The lerp factor is deltaTime times the time left, so easing slows near the
			// interval's end; for example, 0.5 s left at 0.016 s per frame closes about 0.8% of
			// the gap.
			currentFlickerIntensity = Mathf.Lerp(currentFlickerIntensity, newFlickerIntensity, Time.deltaTime * flickerCountdown);
			mat.SetFloat("_TextureAlpha", currentFlickerIntensity);
		}
	}
}
