/*
 * Shows the result of the last opened box, with its bonus value to one decimal place and the bonus
 * type's display name. Close hands control back to LootboxGUI, which hides it and redraws the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxGUIPopupOpenedBox : MonoBehaviour, LootboxInterface
{
	public TextMeshProUGUI valueBonusText;
	
	public TextMeshProUGUI bonusTypeText;
	
	public void Load()
	{
		this.valueBonusText.text = "+ " + LootboxController.instance.OpenedBonusValue().ToString("0.0") + "%";
		
		this.bonusTypeText.text = ShipController.control.LootboxBonusDescriptiveNameByBonusType(LootboxController.instance.OpenedBonusType());
	}
	
	public void Close()
	{
		FindObjectOfType<LootboxGUI>().ClosePanel(false);
	}
	
	public void disableMe()
	{
		base.gameObject.SetActive(false);
	}
}
