/*
 * Popup shown after a successful purchase: Load shows the bought SKU's title and enables the
 * confirm button, and Close plays the exit animation and hides the popup background.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxGUIPopupPurchaseConfirmedBox : MonoBehaviour, LootboxInterface
{
	public TextMeshProUGUI Title;
	
	public Button confirmButton;
	
	public GameObject popupBG;
	
	public void disableMe()
	{
		base.gameObject.SetActive(false);
	}
	
	public void Load(string SKU)
	{
		PurchaseData purchaseDataByID = LootboxController.instance.GetPurchaseDataByID(SKU);
		
		this.Title.text = purchaseDataByID.Title;
		
		this.confirmButton.interactable = true;
	}
	
	public void Close()
	{
		base.GetComponent<Animator>().SetTrigger("Exit");
		
		this.popupBG.SetActive(false);
	}
}
