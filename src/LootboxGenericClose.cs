/*
 * Shared close behaviour for popups: play the exit animation and hide the popup background.
 */
using UnityEngine;

public class LootboxGenericClose : MonoBehaviour, LootboxInterface
{
	public GameObject popupBG;
	
	public void disableMe()
	{
		base.gameObject.SetActive(false);
	}
	
	public void Close()
	{
		base.GetComponent<Animator>().SetTrigger("Exit");
		
		this.popupBG.SetActive(false);
	}
}
