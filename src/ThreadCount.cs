/// <summary>
/// Negative values select automatic modes, and the others equal their thread counts.
/// </summary>
public enum ThreadCount
{
	/** See #pathfindingThreadCount */
	AutomaticLowLoad = -1,
	AutomaticHighLoad = -2,
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8,
}
