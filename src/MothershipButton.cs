/// <summary>
/// Enumerates the mothership buttons, and None is the zero value, meaning no button.
/// </summary>
public enum MothershipButton
{
	None,
	Map,
	Turret,
	Upgrade,
	Lootboxes,
	Store,
}
