/// <summary>
/// Enumerates subsystem types, and Nothing is the zero value, meaning an empty slot.
/// </summary>
public enum SubSystemType
{
	Nothing,
	DeathPulse,
	Shotgun,
	DeployableTurret,
	Mine,
	Cloak,
	BlackHoleGenerator,
	MothershipStrike,
	PointDefense,
	Repair,
	Battery,
}
