// The game data that the scenes hold, in its plainest working form: levels, hardpoints, weapon and system upgrades
// with their prices, sub-systems, lootbox bonuses and objectives, purchase products, story flags.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every builder here writes fixed values straight into the game's objects. LevelFor reads
/// ShipController.control.levelData, so it only finds a level once that array has been filled, for
/// instance by Ship.
/// </summary>
public static class Data
{
	/// <summary>
	/// Only the name, tag, scene, unlock state, cost and zone vary. Every level gets the same
	/// threat, resources, lootbox count and mission text. zoneText is the zone plus " sector", so
	/// "Ceres Belt" gives "Ceres Belt sector". warningMessage starts empty, so a level shows a
	/// warning only when one is set afterwards.
	/// </summary>
	public static LevelData Level(string name, string tag, string resource, bool unlocked, bool purchased, int cost, string zone) => new LevelData
	{
		levelName = name, leveltag = tag, levelResource = resource, unlocked = unlocked, purchased = purchased, unlockCost = cost,
		threatLevel = 1f, maximumResources = 20000, lootboxesAvailable = 2, zoneName = zone, zoneText = zone + " sector",
		missionText = "Mine the belt and bank the ore.", levelType = LevelType.Combat, difficulty = 0.3f, resources = 0.6f, warningMessage = "",
	};

	/// <summary>
	/// Matches on levelResource, the scene name such as "Level1", not on the tag. First throws
	/// InvalidOperationException when no level uses that scene, and the earliest entry wins if two
	/// do.
	/// </summary>
	public static LevelData LevelFor(string scene) => ShipController.control.levelData.First(l => l.levelResource == scene);

	/// <summary>
	/// Fills every table on the given controller in place. The order of steps matters only where a
	/// later line indexes an array built earlier, as levelData[1] does.
	/// </summary>
	public static void Ship(ShipController s)
	{
		// Sector 1 starts unlocked and owned at no cost. Sector 2 is unlocked but must still be
		// bought for 1500. Sector 3 is locked, with cost 1000.
		s.levelData = new[]
		{
			Level("Sector 1", "L1", "Level1", true, true, 0, "Ceres Belt"),
			Level("Sector 2", "L2", "Level2", true, false, 1500, "Vesta Reach"),
			Level("Sector 3", "L3", "Level3", false, false, 1000, "Pallas Deep"),
		};
		// Index 1 is Sector 2, so this line has to follow the array creation above.
		s.levelData[1].warningMessage = "Heavy resistance";
		// currentLevel holds a tag that matches leveltag ("L1"), not a scene name.
		s.currentLevel = "L1";
		s.Resources = 2000;
		s.baseHealth = 1000f; s.baseFuel = 10000f; s.baseCargo = 2000f; s.baseSpeed = 1500f; s.baseTurningSpeed = 1000f; s.baseShield = 500f;
		s.textSpeed = 1;
		s.asteroidMask = Scenes.Mask("Asteroid");
		// Six hardpoints. hp1 to hp3 start unlocked with the laser, mining laser and tractor beam.
		// hpu4 is unlocked and empty, hpu5 is locked at 3000, and dp1 is the drone point.
		s.hardPoints = new[]
		{
			Hardpoint("hp1", HardpointLocation.hp1, true, 0, WeaponType.Laser1),
			Hardpoint("hp2", HardpointLocation.hp2, true, 0, WeaponType.MiningLaser1),
			Hardpoint("hp3", HardpointLocation.hp3, true, 0, WeaponType.TractorBeam1),
			Hardpoint("hpu4", HardpointLocation.hpu4, true, 0, WeaponType.Nothing),
			Hardpoint("hpu5", HardpointLocation.hpu5, false, 3000, WeaponType.Nothing),
			Hardpoint("dp1", HardpointLocation.dp1, true, 0, WeaponType.Nothing, true),
		};
		// Each entry names its successor in weaponUpgradesTo, forming chains such as Laser1 to
		// Laser2 to Laser3; Nothing ends a chain. Only Laser3 and Railgun1 get weaponLevel 2, and
		// MiningDrone1 is the one drone weapon.
		s.weaponUpgrades = new[]
		{
			Weapon(WeaponType.Laser1, WeaponType.Laser2, "Pulse Laser", 1000, 250),
			Weapon(WeaponType.Laser2, WeaponType.Laser3, "Pulse Laser II", 3000, 750),
			Weapon(WeaponType.Laser3, WeaponType.Nothing, "Pulse Laser III", 6000, 1500, turretLevel: 2),
			Weapon(WeaponType.MassAccel1, WeaponType.MassAccel2, "Mass Accelerator", 1500, 400),
			Weapon(WeaponType.MassAccel2, WeaponType.Nothing, "Mass Accelerator II", 4000, 1000),
			Weapon(WeaponType.PlasmaPulse1, WeaponType.Nothing, "Plasma Caster", 2500, 600),
			Weapon(WeaponType.Railgun1, WeaponType.Nothing, "Railgun", 3500, 900, turretLevel: 2),
			Weapon(WeaponType.Missile1, WeaponType.Nothing, "Missile Rack", 3000, 800),
			Weapon(WeaponType.IonCannon1, WeaponType.Nothing, "Ion Beam", 4000, 1000),
			Weapon(WeaponType.MiningLaser1, WeaponType.MiningLaser2, "Mining Laser", 1000, 250),
			Weapon(WeaponType.MiningLaser2, WeaponType.Nothing, "Mining Laser II", 3000, 750),
			Weapon(WeaponType.TractorBeam1, WeaponType.TractorBeam2, "Tractor Beam", 1000, 250),
			Weapon(WeaponType.TractorBeam2, WeaponType.Nothing, "Tractor Beam II", 3000, 750),
			Weapon(WeaponType.MiningDrone1, WeaponType.Nothing, "Mining Drone", 2000, 500, true),
		};
		// hull2 needs Hull 1, and shield2 needs both Shield 1 and Hull 1. An entry with no
		// prerequisites gets an empty array from params rather than null, which the hub's foreach
		// over prerequisites depends on.
		s.systemUpgrades = new[]
		{
			Upgrade("hull1", SystemUpgradeType.Hull, 1, 1000),
			Upgrade("hull2", SystemUpgradeType.Hull, 2, 3000, Pre(SystemUpgradeType.Hull, 1)),
			Upgrade("shield1", SystemUpgradeType.Shield, 1, 1500),
			Upgrade("shield2", SystemUpgradeType.Shield, 2, 4000, Pre(SystemUpgradeType.Shield, 1), Pre(SystemUpgradeType.Hull, 1)),
			Upgrade("cargo1", SystemUpgradeType.Cargo, 1, 1200),
			Upgrade("power1", SystemUpgradeType.Power, 1, 1200),
			Upgrade("boost1", SystemUpgradeType.Boost, 1, 1500),
			Upgrade("turret2", SystemUpgradeType.Turret, 2, 2500),
			Upgrade("pulse1", SystemUpgradeType.DeathPulse, 1, 2000),
			Upgrade("repair1", SystemUpgradeType.Repair, 1, 2000),
			Upgrade("shotgun1", SystemUpgradeType.Shotgun, 1, 2000), Upgrade("mines1", SystemUpgradeType.Mines, 1, 2000),
			Upgrade("defense1", SystemUpgradeType.PointDefense, 1, 2000), Upgrade("deployable1", SystemUpgradeType.Deployable, 1, 2000),
			Upgrade("strike1", SystemUpgradeType.MothershipStrike, 1, 2000), Upgrade("cloak1", SystemUpgradeType.Cloak, 1, 2000),
			Upgrade("blackhole1", SystemUpgradeType.Blackhole, 1, 2000), Upgrade("battery1", SystemUpgradeType.Battery, 1, 2000),
		};
		// One empty slot for each SubSystemLocation value, so adding a value to that enum adds a
		// slot.
		s.subSystemData = Enum.GetValues(typeof(SubSystemLocation)).Cast<SubSystemLocation>()
			.Select(l => new SubSystemData { subSystemLocation = l, subSystemType = SubSystemType.Nothing }).ToArray();
		// Three levels for every sub-system type except Nothing. Cost is 2000 × level and the
		// slider is 0.3 × level, so level 3 costs 6000 with a value of about 0.9.
		s.subSystemUpgrades = Enum.GetValues(typeof(SubSystemType)).Cast<SubSystemType>().Where(t => t != SubSystemType.Nothing)
			.SelectMany(t => Enumerable.Range(1, 3).Select(l => new SubSystemUpgradeHolder
			{
				subSystem = t, level = l, cost = 2000 * l, friendlyName = t + " " + l, descriptionText = t + " level " + l, upgradeText = "Upgrade to level " + l,
				sliderOneValid = true, sliderOneText = "Power", sliderOneValue = 0.3f * l,
			})).ToArray();
		// One bonus per LootboxBonusType, all with the same ranges and cap. The description keeps
		// the literal "<value>" token.
		s.lootboxBonusValues = Enum.GetValues(typeof(LootboxBonusType)).Cast<LootboxBonusType>().Select(t => new LootboxBonus
		{
			name = t.ToString(), bonusType = t, trashRangeMin = 0.5f, trashRangeMax = 1.5f, eliteRangeMin = 2f, eliteRangeMax = 5f,
			description = "+<value>% " + t, maximumValue = 25f,
		}).ToArray();
		// The two resource categories step through 5000, 20000 and 100000. Every other category
		// uses 5, 20 and 100.
		s.lootboxObjectiveValues = Enum.GetValues(typeof(LootboxCategory)).Cast<LootboxCategory>().Select(c => new LootboxObjective
		{
			name = c.ToString(), category = c, levelUpValue = 300, levelUpBonusValue = 100,
			objectiveValues = c == LootboxCategory.ResourcesMined || c == LootboxCategory.ResourcesSpent ? new[] { 5000, 20000, 100000 } : new[] { 5, 20, 100 },
		}).ToArray();
	}

	/// <summary>
	/// The price text uses "N0" with the current culture's number format. friendlyName is the tag
	/// upper-cased, so "hpu5" becomes "HPU5".
	/// </summary>
	static HardpointData Hardpoint(string tag, HardpointLocation loc, bool unlocked, float price, WeaponType w, bool drone = false) => new HardpointData
	{
		hardpointtag = tag, location = loc, unlocked = unlocked, unlockedprice = price, unlockpricetext = price.ToString("N0"), friendlyName = tag.ToUpper(), currentWeaponType = w, DronePoint = drone,
	};
	/// <summary>
	/// cost fills both cost and unlockCost, and both cost strings are formatted from the same
	/// numbers, so changing a number changes its text too. turretLevel is stored as weaponLevel.
	/// </summary>
	static WeaponUpgradeHolder Weapon(WeaponType w, WeaponType next, string name, int cost, int sell, bool drone = false, int turretLevel = 1) => new WeaponUpgradeHolder
	{
		upgradeCanBeUnlocked = true, weapType = w, weaponUpgradesTo = next, DroneWeapon = drone, friendlyName = name, descriptionText = name,
		cost = cost, unlockCost = cost, guiCostString = cost.ToString("N0"), sellCost = sell, sellCostString = sell.ToString("N0"), weaponLevel = turretLevel,
	};
	static UpgradeItem Pre(SystemUpgradeType t, int level) => new UpgradeItem { upgradeItem = t, level = level };
	/// <summary>
	/// isSubsystemUpgrade compares names as strings: it is true only when the SystemUpgradeType's
	/// name is also a SubSystemType name. The sliders go from 0.2 × level to 0.2 × (level + 1), so
	/// level 1 shows 0.2 now and 0.4 after the upgrade.
	/// </summary>
	static UpgradeHolder Upgrade(string tag, SystemUpgradeType t, int level, int cost, params UpgradeItem[] pre) => new UpgradeHolder
	{
		upgradeTag = tag, upgradeType = t, level = level, unlockCost = cost, prerequisites = pre, description = t + " level " + level, unlocks = "",
		isSubsystemUpgrade = Enum.IsDefined(typeof(SubSystemType), t.ToString()),
		sliderOneValid = true, sliderOneName = t.ToString(), sliderOneValue = 0.2f * level, sliderOneUpgradeValue = 0.2f * (level + 1),
	};

	public static void Lootbox(LootboxController l)
	{
		// Products builds a new array on each call, so this controller gets its own copy.
		l.purchaseData = Products();
	}
	/// <summary>
	/// Six products. Only License is non-consumable, and the RU packs carry a quantity of 0.
	/// </summary>
	public static PurchaseData[] Products() => new[]
	{
		Product(PurchaseID.OneLootbox, "One lootbox", 1, "$0.99"), Product(PurchaseID.FiveLootbox, "Five lootboxes", 5, "$3.99"),
		Product(PurchaseID.OneMillionRU, "1,000,000 RU", 0, "$1.99"), Product(PurchaseID.FiveMillionRU, "5,000,000 RU", 0, "$6.99"),
		Product(PurchaseID.TenMillionRU, "10,000,000 RU", 0, "$11.99"), Product(PurchaseID.License, "No ads", 0, "$2.99", false),
	};
	/// <summary>
	/// Description simply repeats the title.
	/// </summary>
	static PurchaseData Product(string id, string title, int qty, string price, bool consumable = true) => new PurchaseData
	{
		ID = id, Title = title, Price = price, Description = title, Quantity = qty, isConsumable = consumable,
	};

	/// <summary>Each level's story flags: the ones its chapters and watchers use (LevelStory.cs); Pallas Deep's "intro" and
	/// "bossDead" are the story boss's (Enemies.cs).</summary>
	public static void Story(StoryController s)
	{
		// One space-separated string per level, in the order L1, L2, L3.
		var flags = new[]
		{
			"intro stationCam",
			"intro cargoFull delivered cargoEmptied refueled oreFound scoutsDead huntersCalled spotted guardDead",
			"told nearWreck leftWreck beaconLit beaconOn wreckGone timerDone healed lootboxesFound coreCracked intro bossDead levelEnd",
		};
		// Select pairs the i-th tag with flags[i], so both arrays must keep the same order. A
		// fourth tag would throw IndexOutOfRangeException. Every level gets an empty chapters
		// array.
		s.levelStory = new[] { "L1", "L2", "L3" }.Select((tag, i) => new LevelStory
		{
			levelTag = tag, chapters = new StoryChapter[0],
			flags = flags[i].Split(' ').Select(f => new StoryFlag { tag = f }).ToArray(),
		}).ToArray();
	}
}
