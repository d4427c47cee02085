/// <summary>
/// Enumerates four subsystem slots, and Location1 is the default zero value.
/// </summary>
public enum SubSystemLocation
{
	Location1,
	Location2,
	Location3,
	Location4,
};
