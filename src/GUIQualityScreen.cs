using UnityEngine;

public class GUIQualityScreen : MonoBehaviour {

    //The panel that asks for a quality level until one is chosen; Options -> Quality deletes the key and asks again
    public GameObject qualityPanel;

    void Start()
    {
        if (PlayerPrefs.HasKey("QualitySet"))
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QualitySet"));
            qualityPanel.SetActive(false);
        }
        else
        {
            qualityPanel.SetActive(true);
        }
    }

    public void SetQuality(int level)
    {
        QualitySettings.SetQualityLevel(level);
        PlayerPrefs.SetInt("QualitySet", level);
        PlayerPrefs.Save();
        qualityPanel.SetActive(false);
    }
}
