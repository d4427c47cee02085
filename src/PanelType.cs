/// <summary>
/// Enumerates UI panel types, and WarpLocation is the default zero value.
/// </summary>
public enum PanelType
{
	WarpLocation,
	HardPointInfo,
	HardPointSelect,
	SubsystemSelect,
	SubsystemInfo,
	ResearchItem,
}
