using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxGUIObjectivePanel : MonoBehaviour, LootboxInterface
{
	public Slider progressSlider;
	
	public TextMeshProUGUI progressPercentageText;
	
	public TextMeshProUGUI progressText;
	
	private LootboxController lbinstance;
	
	private void OnEnable()
	{
		this.lbinstance = LootboxController.instance;
		
		float num = (float)this.lbinstance.LootboxPoints() / this.lbinstance.PointsRequiredForLootbox();
		
		this.progressPercentageText.text = ((int)(num * 100f)) + "%";
		
		this.progressSlider.value = num;
		
		this.progressText.text = "Current Progress: " + this.lbinstance.LootboxPoints() + " / " + this.lbinstance.PointsRequiredForLootbox() + "\r\nLootboxes opened: " + this.lbinstance.LootboxesOpened() + "\r\nElite lootboxes opened: " + this.lbinstance.EliteBoxesOpened() + "\r\n";
		
		LootboxGUIObjectiveSlider[] array = UnityEngine.Object.FindObjectsOfType<LootboxGUIObjectiveSlider>();
		
		for (int i = 0; i < array.Length; i++)
		{
			array[i].Load();
		}
	}
	
	public void disableMe()
	{
		base.gameObject.SetActive(false);
	}
}
