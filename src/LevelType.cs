/// <summary>
/// Enumerates the level kinds, and Stealth is the default zero value.
/// </summary>
public enum LevelType
{
	Stealth,
	Combat,
	Escort,
	Waves,
}
