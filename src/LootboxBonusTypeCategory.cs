/// <summary>
/// Enumerates lootbox bonus categories, and Weapon is the default zero value.
/// </summary>
public enum LootboxBonusTypeCategory
{
	Weapon,
	Movement,
	Resources,
	Utility,
	Health,
	Progression,
}
