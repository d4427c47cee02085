/// <summary>
/// Enumerates story effects, and None is the default zero value.
/// </summary>
public enum StoryEffect
{
	None,
	Shake,
	Warning,
	Static,
}
