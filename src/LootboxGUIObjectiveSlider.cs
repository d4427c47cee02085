/*
 * Shows one category's objective: its name from ShipController, and how far the category score has
 * moved from the previous level-up threshold toward the next one, or "Complete" when no next
 * threshold exists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootboxGUIObjectiveSlider : MonoBehaviour
{
	public TextMeshProUGUI title;
	
	public Slider progressSlider;
	
	public TextMeshProUGUI progressText;
	
	public TextMeshProUGUI earnPointsText;
	
	public LootboxCategory lootboxCategory;
	
	private void Start()
	{
	}
	
	public void Load()
	{
		LootboxObjective lootboxObjectiveByType = ShipController.control.GetLootboxObjectiveByType(this.lootboxCategory);
		
		this.title.text = lootboxObjectiveByType.name;
		
		int categoryScore = LootboxController.instance.GetCategoryScore(this.lootboxCategory);
		
		int categoryMaxObjectiveScore = ShipController.control.CategoryLevelUpQuantityRequired(this.lootboxCategory);
		
		int categoryPreviousObjectiveScore = ShipController.control.CategoryLevelUpPreviousQuantityRequired(this.lootboxCategory);
		
		// A next threshold of zero is taken to mean every level of the category is done.
		if (categoryMaxObjectiveScore == 0)
		{
			this.progressSlider.value = 1f;
			
			this.progressText.text = "Complete";
			
			this.earnPointsText.text = string.Empty;
		}
		else
		{
			// Progress counts only the current level: a score of 150 between thresholds 100 and
			// 200 gives 0.5, while the text shows 150 / 200.
			this.progressSlider.value = ((float)categoryScore - categoryPreviousObjectiveScore) / ((float)categoryMaxObjectiveScore - categoryPreviousObjectiveScore);
			
			this.progressText.text = categoryScore + " / " + categoryMaxObjectiveScore;
			
			this.earnPointsText.text = "+ " + ShipController.control.CategoryLevelupAwardPoints(this.lootboxCategory) + " Points";
		}
	}
}
