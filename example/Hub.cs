// The hub inside a level (MothershipGUI): its tabs' screens with the map nodes, hardpoint, sub-system and research
// points, the lootbox and store screens, and the panels they open.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The hub under the level's canvas: it hides itself at start; the canvas's hubButton opens it (Display).</summary>
	public static MothershipGUI BuildHub(GameObject canvas)
	{
		// Every screen reads the controller's tables, so ShipController.control must already hold
		// its data, for example from Data.Ship.
		var ship = ShipController.control;
		var hub = B.Obj("Hub", canvas);
		var gui = B.Add<MothershipGUI>(hub, g =>
		{
			g.unselectedColour = Color.gray; g.selectedColour = Color.white;
			// levelOrder keeps the order of levelData, and the map's lines join neighbouring pairs
			// in that order.
			g.levelOrder = ship.levelData.Select(l => l.leveltag).ToArray();
			g.weaponIconPictures = Enum.GetValues(typeof(WeaponType)).Cast<WeaponType>().Select(w => new WeaponIconData { weaponType = w, level = Tier(w) }).ToArray();
			g.SubsystemIconPictures = Enum.GetValues(typeof(SubSystemType)).Cast<SubSystemType>().Select(t => new SubSystemDataIconData { type = t }).ToArray();
			g.SubSystemLocationIconPictures = Enum.GetValues(typeof(SubSystemLocation)).Cast<SubSystemLocation>()
				.Select(l => new SubSystemLocationIconData { location = l, locationName = l.ToString() }).ToArray();

			g.MapScreen = B.Obj("MapScreen", hub);
			foreach (var l in ship.levelData) B.Child<DestinationPoint>(g.MapScreen, l.leveltag, d => d.levelName = l.leveltag);
			// Starting at 1 joins each level to the one before it: three levels give L1-L2 and
			// L2-L3, and a single level gives no line.
			for (int i = 1; i < g.levelOrder.Length; i++)
			{
				string from = g.levelOrder[i - 1], to = g.levelOrder[i];
				B.Child<TravelLine>(g.MapScreen, from + "-" + to, t => { t.beginningLevel = from; t.endLevel = to; });
			}
			// Only the map screen starts active; the other tab screens start hidden.
			g.UpgradeScreen = B.Obj("UpgradeScreen", hub, false);
			foreach (var u in ship.systemUpgrades)
			{
				B.Child<UpgradePoint>(g.UpgradeScreen, u.upgradeTag, p => { p.upgradeType = u.upgradeType; p.level = u.level; });
				// Line names join the prerequisite's type and level with the upgrade's tag, so
				// hull2's prerequisite gives "Hull1-hull2".
				foreach (var pre in u.prerequisites)
					B.Child<UpgradeLine>(g.UpgradeScreen, pre.upgradeItem + "" + pre.level + "-" + u.upgradeTag, l =>
					{ l.fromUpgrade = pre.upgradeItem; l.fromLevel = pre.level; l.toUpgrade = u.upgradeType; l.toLevel = u.level; });
			}
			g.HardpointScreen = B.Obj("HardpointScreen", hub, false);
			// Only unlocked hardpoints get a point, so the locked hpu5 has none on this screen.
			foreach (var h in ship.hardPoints.Where(h => h.unlocked))
				B.Child<HardpointPoint>(g.HardpointScreen, h.hardpointtag, p =>
				{
					p.location = h.location;
					// Four icons, level0 to level3, are made per point.
					p.levelIcons = Enumerable.Range(0, 4).Select(i => B.Child<Image>(p.gameObject, "level" + i).gameObject).ToArray();
				});
			foreach (SubSystemLocation l in Enum.GetValues(typeof(SubSystemLocation)))
				B.Child<SubSystemPoint>(g.HardpointScreen, l.ToString(), p => p.location = l);
			g.LootboxScreen = B.Obj("LootboxScreen", hub, false);
			g.StoreScreen = B.Obj("StoreScreen", hub, false);
			// The store screen is built first, and its result is passed into the lootbox screen's
			// builder.
			LootboxScreen(g.LootboxScreen, PurchaseScreen(g.StoreScreen));

			var w = g.panelWindow = B.Obj("panelWindow", hub, false);
			g.panelWarpLocation = Panel<WarpLocationPanel>(w, "panelWarpLocation", p =>
			{
				p.defaultCanWarpText = "WARP"; p.defaultWarpPurchaseText = "BUY SECTOR"; p.defaultWarplocked = "LOCKED"; p.defaultAlreadyHereText = "YOU ARE HERE";
			});
			g.panelHardpointInfo = Panel<HardpointInfo>(w, "panelHardpointInfo", p =>
			{
				p.upgradeButton = ImageButton(p, "upgradeButton");
				p.upgradeText = "UPGRADE"; p.notAvailableText = "NOT AVAILABLE"; p.notAvailableSubText = "";
			});
			g.panelHardpointSelect = Panel<WeaponSelect>(w, "panelHardpointSelect", p =>
			{
				p.buildButton = ImageButton(p, "buildButton");
				p.buildText = "BUILD";
				p.currentlyselectedWeapon = WeaponType.Laser1;
				// Only tier 1 weapons get tabs, meaning the first weapon of each upgrade chain,
				// such as Laser1 or MiningDrone1.
				foreach (var wu in ship.weaponUpgrades.Where(x => Tier(x.weapType) == 1))
					B.Child<WeaponTab>(p.gameObject, wu.weapType.ToString(), t => { t.weaponType = wu.weapType; t.weaponSelect = p; t.DroneWeapon = wu.DroneWeapon; });
			});
			g.panelSubsystemSelect = Panel<SubSystemSelect>(w, "panelSubsystemSelect", p =>
			{
				p.selectButton = ImageButton(p, "selectButton");
				p.availableText = "INSTALL"; p.unAvailableInUseText = "IN USE"; p.unAvailableLockedText = "LOCKED"; p.subSystemLocationPreText = "Position";
				p.subSystemLockedText = "Research it to install";
				p.currentSubSystem = SubSystemType.DeathPulse;
				// Skip(1) leaves out the enum's first declared value; every other sub-system type
				// gets a tab with its own Button.
				foreach (var t in Enum.GetValues(typeof(SubSystemType)).Cast<SubSystemType>().Skip(1))
					B.Add<Button>(B.Child<SubSystemTab>(p.gameObject, t.ToString(), x => { x.systemType = t; x.sss = p; }).gameObject);
			});
			g.panelSubsystemInfo = Panel<SubSystemInfo>(w, "panelSubsystemInfo", p =>
			{
				p.upgradeButton = ImageButton(p, "upgradeButton");
				p.UpgradeAvailableText = "UPGRADE"; p.noUpgradeAvailableText = "FULLY UPGRADED"; p.positionPreText = "Position";
			});
			g.panelResearchItem = Panel<ResearchItem>(w, "panelResearchItem", p =>
			{
				p.researchButton = ImageButton(p, "researchButton");
				p.canPurchaseText = "RESEARCH"; p.lockedText = "LOCKED"; p.lockedSubText = "Research the requirements first"; p.noRequirements = "None";
			});
			g.panelCannotAfford = B.Obj("panelCannotAfford", w, false);
			g.panelPurchaseSuccessful = B.Obj("panelPurchaseSuccessful", w, false);
		});
		// The button sits directly on the canvas rather than under the hub, so it stays reachable
		// while the hub is hidden.
		B.Child<Button>(canvas, "hubButton").onClick.AddListener(gui.Display);
		return gui;
	}

	/// <summary>The weapon's tier from its name (Laser2 is 2; Nothing is 0).</summary>
	static int Tier(WeaponType w)
	{
		// Only the last character is read: "MiningLaser2" gives 2, "Nothing" gives 0, and a name
		// ending in 12 would give 2.
		var n = w.ToString();
		return char.IsDigit(n[n.Length - 1]) ? n[n.Length - 1] - '0' : 0;
	}

	/// <summary>A hub panel: inactive until opened; its Exit animation ends by calling disableMe.</summary>
	static GameObject Panel<T>(GameObject window, string name, Action<T> init) where T : Component
	{
		// It returns the GameObject rather than the component, which is what the hub's panel
		// fields take.
		var p = B.Child(window, name, init, false).gameObject;
		B.Add<Animator>(p).AddClipEvent("Exit", 0.5f, "disableMe");
		return p;
	}

	static Button ImageButton(Component owner, string name)
	{
		// The Image goes on the same object as the Button, which is created first.
		var b = B.Child<Button>(owner.gameObject, name);
		B.Add<Image>(b.gameObject);
		return b;
	}
}

public static partial class Scenes
{
	static partial void LevelHub(string scene, GameObject canvas)
	{
		// The scene name is not used, so every level gets the same hub.
		BuildHub(canvas);
	}
}
