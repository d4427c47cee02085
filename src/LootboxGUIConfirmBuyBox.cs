/*
 * Fills the purchase-confirmation popup with one SKU's title and price from LootboxController,
 * keeps that SKU, and re-enables both buttons; disableMe hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxGUIConfirmBuyBox : MonoBehaviour, LootboxInterface
{
	public TextMeshProUGUI Title;
	
	public TextMeshProUGUI Price;
	
	public Button confirmButton;
	
	public Button cancelButton;
	
	private string CurSKU;
	
	public void Load(string SKU)
	{
		PurchaseData purchaseDataByID = LootboxController.instance.GetPurchaseDataByID(SKU);
		
		this.Title.text = purchaseDataByID.Title;
		
		this.Price.text = purchaseDataByID.Price;
		
		this.CurSKU = SKU;
		
		this.confirmButton.interactable = true;
		
		this.cancelButton.interactable = true;
	}
	
	public void disableMe()
	{
		base.gameObject.SetActive(false);
	}
}
