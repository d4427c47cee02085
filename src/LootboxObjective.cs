/*
 * Serializable settings for one lootbox objective category and its level-up values.
 */
using System;

[Serializable]
public class LootboxObjective
{
	public string name;
	
	public LootboxCategory category;
	
	public int levelUpValue;
	
	public int levelUpBonusValue;
	
	public int[] objectiveValues;
}
