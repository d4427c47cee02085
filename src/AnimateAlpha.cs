/*
 * Scrolls the "_AlphaMap" texture offset of the UI Image's material along scrollVectorAlpha, in
 * proportion to elapsed game time; it does nothing while scrollSpeedAlpha is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateAlpha : MonoBehaviour
{
	public float scrollSpeedAlpha;

	public Vector2 scrollVectorAlpha;

	public float scrollSpeedTex;

	public Vector2 scrollVectorTex;

	private Image image;

	private float speed;

	private Vector2 position;

	private void Start()
	{
		image = GetComponent<Image>();
		speed = 0f;
	}

	private void Update()
	{
		if (scrollSpeedAlpha != 0f)
		{
			image.material.SetTextureOffset("_AlphaMap", scrollVectorAlpha * Time.time * scrollSpeedAlpha);
		}
	}
}
