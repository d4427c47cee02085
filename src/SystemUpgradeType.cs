/// <summary>
/// Enumerates upgrade kinds with Nothing as zero, and the serializable struct pairs each type with
/// a sprite and a level.
/// </summary>
public enum SystemUpgradeType
{
	Nothing,
	
	Shotgun,
	Mines,		
	PointDefense,
	Deployable,
	DeathPulse,
	Power,
	Turret,
	MothershipStrike,
	
	Shield,
	Hull,
	Cargo,
	Boost,
	Cloak,
	Blackhole,
	
	Repair,
	Battery,
}

[System.Serializable]
public struct SystemUpgradeIconData
{
	public SystemUpgradeType type;
	public UnityEngine.Sprite upgradeIcon;
	public int level;
}
