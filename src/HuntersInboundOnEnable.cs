/*
 * After a random delay started in Start, notifies the LootboxAwardGUIEnabler and then activates
 * every object in hunters.
 */
using UnityEngine;

public class HuntersInboundOnEnable : MonoBehaviour
{
    public GameObject[] hunters;
    public float maxTimeToEnable;
    public float minTimeToEnable;

    void Start()
    {
        // The delay is drawn once, between minTimeToEnable and maxTimeToEnable seconds.
        Invoke("EnableHunters", Random.Range(minTimeToEnable, maxTimeToEnable));
    }

    void EnableHunters()
    {
        FindObjectOfType<LootboxAwardGUIEnabler>().Hunters();

        for (int i = 0; i < hunters.Length; i++)
        {
            hunters[i].SetActive(true);
        }
    }



}
