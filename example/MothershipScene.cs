// The Mothership scene's contents: the banking on return, the price rules, and the ship editor's hardpoint and
// weapon tiles (the camera paths and screens are MainMenu's fields, set in Scenes.Mothership).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Mothership scene's progress and combat objects and fills the ship editor object
	/// that Mothership stored in menu.shipEditor, so it must run after that field is set.
	/// </summary>
	static partial void MothershipExtras(GameObject canvas, MainMenu menu)
	{
		B.Add<GameProgressControl>(B.Obj("GameProgress"));
		B.Add<CombatController>(B.Obj("CombatController"), c => c.isMainMenuController = true);
		var edit = menu.shipEditor;
		B.Add<ShipEdit>(edit, e =>
		{
			e.weaponTileScreen = B.Obj("weaponTileScreen", edit);
			e.listHolder = B.Obj("listHolder", e.weaponTileScreen);
			// Only upgrades whose Tier is 1 and that are not drone weapons get a tile, each named
			// by its weapon type and carrying its cost, upgrade target and the category from
			// Category.
			foreach (var w in ShipController.control.weaponUpgrades.Where(w => Tier(w.weapType) == 1 && !w.DroneWeapon))
				B.Child<WeaponTile>(e.listHolder, w.weapType.ToString(), t => { t.weaponType = w.weapType; t.upgradesTo = w.weaponUpgradesTo; t.cost = w.cost; t.categoryType = Category(w.weapType); });
			e.hardpointHolder = B.Obj("hardpointHolder", edit);
			foreach (var h in ShipController.control.hardPoints.Where(h => !h.DronePoint))
			{
				var tile = B.Child<HardpointTile>(e.hardpointHolder, h.hardpointtag, t => t.hardpointTag = h.hardpointtag);
				foreach (var icon in new[] { tile.LaserWeapon, tile.MissileWeapon, tile.MassWeapon, tile.PlasmaWeapon, tile.RailgunWeapon, tile.IonWeapon, tile.Mining, tile.TractorBeam, tile.emptyItem })
					B.Add<Image>(icon);
			}
			e.categoryChangerGO = new[] { B.Obj("categoryLeft", edit), B.Obj("categoryRight", edit) };
		});
	}

	/// <summary>
	/// Sorts a weapon by the prefix of its enum name, and the first match wins: MassAccel2 starts
	/// with "MassAccel" and gives Physical, while Laser1, PlasmaPulse1 or any name matching no
	/// prefix falls through to Energy.
	/// </summary>
	static CategoryType Category(WeaponType w)
	{
		var n = w.ToString();
		if (n.StartsWith("Missile")) return CategoryType.Missile;
		if (n.StartsWith("MassAccel") || n.StartsWith("Railgun")) return CategoryType.Physical;
		if (n.StartsWith("Mining") || n.StartsWith("Tractor")) return CategoryType.Utility;
		return CategoryType.Energy;
	}
}
