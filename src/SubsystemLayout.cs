/// <summary>
/// Enumerates subsystem layouts, and DiamondLeft is the default zero value.
/// </summary>
public enum SubsystemLayout
{
	DiamondLeft,
	DiamondRight,
	Split,
}
