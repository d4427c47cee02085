/// <summary>
/// Enumerates collect animations, and Shrink is the default zero value.
/// </summary>
public enum collectAnimation
{
	Shrink,
	Fizzle,
	Explode
}
