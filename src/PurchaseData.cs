/*
 * Serializable store entry: SKU, display texts, quantity and the consumable and bought flags.
 */
using System;

[Serializable]
public class PurchaseData
{
	public string ID;
	
	public string Title;
	
	public string Price;
	
	public string Description;
	
	public int Quantity;
	
	public bool isConsumable;
	
	public bool isBought;
}
