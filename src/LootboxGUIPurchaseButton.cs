/*
 * One store entry for a fixed SKU. On Start, and whenever PurchaseGUI refreshes it, the entry
 * shows its title and description with either the price and an active button or the purchased
 * label and a disabled button. Pressing it sends the SKU to PurchaseGUI.Buy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxGUIPurchaseButton : MonoBehaviour
{
	public string SKU;
	
	public Button purchaseButton;
	
	public TextMeshProUGUI title;
	
	public TextMeshProUGUI price;
	
	public TextMeshProUGUI description;
	
	public string purchaseText = "PURCHASED";
	
	private void Start()
	{
		this.Load();
	}
	
	public void Load()
	{
		PurchaseData purchaseDataByID = LootboxController.instance.GetPurchaseDataByID(this.SKU);
		
		this.title.text = purchaseDataByID.Title;
		
		this.description.text = purchaseDataByID.Description;
		
		if (purchaseDataByID.isBought)
		{
			this.price.text = this.purchaseText;
			
			this.purchaseButton.interactable = false;
		}
		else
		{
			this.price.text = purchaseDataByID.Price;
			
			this.purchaseButton.interactable = true;
		}
	}
	
	public void OnPress()
	{
		FindObjectOfType<PurchaseGUI>().Buy(this.SKU);
	}
}
