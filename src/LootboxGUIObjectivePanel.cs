/*
 * Refreshes the objective statistics each time the panel is enabled: it turns the point total and
 * the points required into a percentage, a slider value and a summary of boxes opened, then
 * reloads every active objective slider.
 */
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
		
		float progress = (float)this.lbinstance.LootboxPoints() / this.lbinstance.PointsRequiredForLootbox();
		
		// The cast truncates, so a progress of 0.999 shows as 99%, not 100%.
		this.progressPercentageText.text = ((int)(progress * 100f)) + "%";
		
		this.progressSlider.value = progress;
		
		this.progressText.text = "Current Progress: " + this.lbinstance.LootboxPoints() + " / " + this.lbinstance.PointsRequiredForLootbox() + "\r\nLootboxes opened: " + this.lbinstance.LootboxesOpened() + "\r\nElite lootboxes opened: " + this.lbinstance.EliteBoxesOpened() + "\r\n";
		
		LootboxGUIObjectiveSlider[] objectiveSliders = UnityEngine.Object.FindObjectsOfType<LootboxGUIObjectiveSlider>();
		
		for (int i = 0; i < objectiveSliders.Length; i++)
		{
			objectiveSliders[i].Load();
		}
	}
	
	public void disableMe()
	{
		base.gameObject.SetActive(false);
	}
}
