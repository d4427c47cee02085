/*
 * Shows one objective's progress on a slider with its name, fading the label to half alpha once
 * progress reaches zero or below.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveSlider : MonoBehaviour {

    public Slider objectiveSlider;
    public TextMeshProUGUI text;
    public bool isTaken;

    public void ReportPercentage(float percent)
    {
        objectiveSlider.value = percent;
        if(percent <= 0)
        {
            text.alpha = 0.5f;
        }
    }

    public void SetObjectiveName(string name)
    {
        text.text = name;
    }
}
