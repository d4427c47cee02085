/*
 * Fades a flash image after damage. TookDamage adds the damage curve's value for the given
 * percentage to currentValue, capped at 1.5. Update lowers it by decayRate per second, uses it as
 * the image's alpha, and disables the image once it is no longer above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShieldFlasher : MonoBehaviour {

    public AnimationCurve damageCurve;
    public float currentValue;
    public Color flasherColor;
    public Image flasherImage;
    public float decayRate;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(currentValue > 0)
        {
            if (!flasherImage.enabled) flasherImage.enabled = true;
            currentValue -= decayRate * Time.deltaTime;
            flasherColor.a = currentValue;
            flasherImage.color = flasherColor;
        }
        else
        {
            if(flasherImage.enabled) flasherImage.enabled = false;
            if (flasherColor.a > 0)
            {
                flasherColor.a = 0;
                flasherImage.color = flasherColor;
            }
        }
	}

    internal void TookDamage(float percentage)
    {
        currentValue += damageCurve.Evaluate(percentage);
        // With decayRate 2, a capped value of 1.5 takes 0.75 s to fade out.
        if (currentValue > 1.5f) currentValue = 1.5f;
    }
}
