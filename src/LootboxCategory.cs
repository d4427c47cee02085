/// <summary>
/// Enumerates lootbox categories, such as kill counts per enemy class, resources, levels completed
/// and play streaks.
/// </summary>
public enum LootboxCategory
{
	ResourcesMined,
	EnemyKills,
	KillsIon,
	KillsScout,
	KillsFighter,
	KillsCorvette,
	KillsLightFrigate,
	KillsHeavyCorvette,
	KillsCapital,
	LevelsComplete,
	ResourcesSpent,
	ConsecutiveDaysPlayed,
	GemsFound,
	SalvageOpened,
	AsteroidsExploded
}
