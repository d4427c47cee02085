/*
 * Shows lootbox notification objects by activating them. Start stores each label's original text
 * as a template. Objective and BoostReady replace the <statistic> and <points> placeholders in
 * those templates, so repeated calls always start from the original wording. Update polls the ad
 * handler periodically and shows the boost notification once a rewarded ad is ready.
 */
using UnityEngine;
using TMPro;

public class LootboxAwardGUIEnabler : MonoBehaviour
{
    [Header("Notification GOs")]

    public GameObject lootboxAwardGUI;

    public GameObject championsGUI;

    public GameObject huntersGUI;

    public GameObject objectiveMet;

    public GameObject boostReady;

    [Header("Notification Text links")]
    public TextMeshProUGUI statisticText;


    public TextMeshProUGUI pointsEarnedText;

    public TextMeshProUGUI boostPointsText;

    [Header("Thingybobbers")]

    public string defaultStatisticText;

    public string defaultPointsEarnedText;

    public string defaultBoostPointsText;



    /// <summary>
    /// Frame counter for the ad poll. It counts up to 101 and is then checked and reset, so the
    /// poll runs once every 102 Update calls.
    /// </summary>
    private int checker;

    private void Start()
    {
        // Templates are captured only from assigned labels; otherwise the inspector values stay.
        if(statisticText != null)
        {
            defaultStatisticText = statisticText.text;
        }

        if (pointsEarnedText != null)
        {
            defaultPointsEarnedText = pointsEarnedText.text;
        }

        if (boostPointsText != null)
        {
            defaultBoostPointsText = boostPointsText.text;
        }
    }

    private void Update()
    {
        if(checker > 100)
        {
            checker = 0;
            // The notification is skipped after an ad error or once already shown; setting
            // rewardedAdNotified to true keeps it from repeating.
            if(AdHandler.ads.rewardedAdNotified == false && AdHandler.ads.AdError == false)
            {
                if(AdHandler.ads.RewardedAdReady() == true)
                {
                    UnityEngine.Debug.Log("Boost ready, notifying..");
                    BoostReady(LootboxController.instance.LootboxBonusPoints());

                    AdHandler.ads.rewardedAdNotified = true;
                }
                
            }
        }
        else
        {
            checker++;
        }
    }

    public void Awarded()
    {
        lootboxAwardGUI.SetActive(true);
    }

    public void Champions()
    {
        championsGUI.SetActive(true);
    }

    public void Hunters()
    {
        huntersGUI.SetActive(true);
    }

    public void Objective(string objective, int points)
    {
        objectiveMet.SetActive(true);
        // Replaces placeholders in the stored template rather than in the current text, so the
        // placeholder is still present on later calls.
        statisticText.text = defaultStatisticText.Replace("<statistic>", objective);
        pointsEarnedText.text = defaultPointsEarnedText.Replace("<points>", points.ToString());
    }

    public void BoostReady(int points)
    {
        boostReady.SetActive(true);
        boostPointsText.text = defaultBoostPointsText.Replace("<points>", points.ToString());
    }
}
