/*
 * Relays the end of the box-opening animation to the open-box popup.
 */
using UnityEngine;

public class LootboxOpenBoxMessageHandler : MonoBehaviour
{
	public void FinishedAnimation()
	{
		FindObjectOfType<LootboxGUIPopupOpenBox>().AnimationFinished();
	}
}
