/*
 * Controls the purchase screen: enabling it refreshes every active purchase button and shows the
 * main background, Buy forwards a SKU to LootboxController, and the success and failure methods
 * open the matching popup over the popup background.
 */
using UnityEngine;

public class PurchaseGUI : MonoBehaviour, LootboxInterface
{
	public GameObject purchaseConfirmedPanel;
	
	public GameObject purchaseFailedPanel;
	
	public GameObject popupBG;
	
	public GameObject mainBG;
	
	private void Start()
	{
	}
	
	private void OnEnable()
	{
		this.Load();
	}
	
	public void UpdatePurchaseButtons()
	{
		// FindObjectsOfType returns only active buttons, so inactive entries keep their old state.
		LootboxGUIPurchaseButton[] array = FindObjectsOfType<LootboxGUIPurchaseButton>();
		
		for (int i = 0; i < array.Length; i++)
		{
			array[i].Load();
		}
	}
	
	public void Load()
	{
		this.UpdatePurchaseButtons();
		
		this.mainBG.SetActive(true);
	}
	
	public void disableMe()
	{
		// Deactivates the whole hierarchy root, not just this object.
		base.transform.root.gameObject.SetActive(false);
	}
	
	public void Close()
	{
		Animator component = base.GetComponent<Animator>();
		
		component.SetTrigger("Exit");
		
		this.popupBG.SetActive(false);
		
		this.mainBG.SetActive(false);
	}
	
	public void Buy(string SKU)
	{
		LootboxController.instance.PurchaseLootbox(SKU);
	}
	
	public void OpenPurchaseFailure()
	{
		this.purchaseFailedPanel.SetActive(true);
		
		this.popupBG.SetActive(true);
	}
	
	public void OpenPurchaseSuccessful(string SKU)
	{
		this.purchaseConfirmedPanel.SetActive(true);
		
		this.popupBG.SetActive(true);
		
		this.purchaseConfirmedPanel.GetComponent<LootboxGUIPopupPurchaseConfirmedBox>().Load(SKU);
	}
}
