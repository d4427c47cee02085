/// <summary>
/// Seven graph debug display modes, numbered explicitly from 0 to 6.
/// </summary>
public enum GraphDebugMode {
	Areas = 0,
	G = 1,
	H = 2,
	F = 3,
	Penalty = 4,
	Connections = 5,
	Tags = 6
}
