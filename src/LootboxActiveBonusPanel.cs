/*
 * Fills the title and value labels for one active lootbox bonus; SetPercentage turns 15 into "+
 * 15%".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxActiveBonusPanel : MonoBehaviour
{
    public TextMeshProUGUI percentage;

    public TextMeshProUGUI title;

    public void SetPercentage(int value)
    {
        percentage.text = "+ " + value.ToString() + "%";
    }

    public void SetTitle(string newtitle)
    {
        title.text = newtitle;
    }
}
