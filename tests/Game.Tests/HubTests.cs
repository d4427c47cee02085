/*
 * Drives the game through TestGame commands (clicks by object path and method name, key presses,
 * ticks and timed waits) and checks the in-level hub, the loadout key and the Mothership scene
 * with its ship editor. Most tests start a game and reach sector 1 through OpenHub with a chosen
 * bank in Ship.Resources. They then switch tabs with Tab and act on pop-up panels under the shared
 * prefix P. State is read back from the ShipController singleton and from the text and active
 * flags of hub objects. Many steps need a tick or wait between a click and a check, because
 * screens refresh on a later frame or after an animation.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The hub inside a level (J6-J10) and the Mothership scene (J11).</summary>
public class HubTests
{
	/// <summary>
	/// Common parent of the hub's pop-up panels; the panel paths below are built by appending to
	/// it.
	/// </summary>
	const string P = "Hub/panelWindow/";
	/// <summary>
	/// Reads a TextMeshPro label at a scene path; labels that use UnityEngine.UI.Text are read with
	/// TestGame.Find&lt;Text&gt; instead, as in the Mothership tests.
	/// </summary>
	static string Text(string path) => TestGame.Find<TextMeshProUGUI>(path).text;
	/// <summary>
	/// True only when the object and all its parents are active, so a panel inside a closed screen
	/// counts as hidden.
	/// </summary>
	static bool Active(string path) => Host.Find(path).activeInHierarchy;
	/// <summary>
	/// Read anew on each use rather than cached, so it reflects the current ShipController.control.
	/// </summary>
	static ShipController Ship => ShipController.control;
	/// <summary>
	/// Weapon type recorded in the ship's hardpoint data for a tag such as hp1 or hpu4. This is the
	/// recorded fit, not the spawned weapon object, which the loadout test checks separately.
	/// </summary>
	static WeaponType Fitted(string tag) => Ship.GetHardpointData(tag).currentWeaponType;

	/// <summary>Plays sector 1 from the menu, with this bank, and opens its hub.</summary>
	static string OpenHub(long bank, string dir = null)
	{
		// Returns the save folder TestGame.Start used, so a test can later start again from the
		// same save and check what was kept.
		dir = TestGame.Start(dir);
		TestGame.Do("click Canvas StartGame");
		TestGame.Do("wait 1");
		// The bank is set after the level has loaded, so it replaces the starting amount the game
		// gives. The tick lets the hub's resource text pick it up.
		Ship.Resources = bank;
		TestGame.Do("tick");
		// The hub must start closed, so the checks that follow come from the click below and not
		// from an earlier state.
		Assert.False(Active("Hub"));
		TestGame.Do("click Canvas/hubButton Click");
		TestGame.Do("tick");
		return dir;
	}

	/// <summary>Switches the hub's tab; its points load on the next frame.</summary>
	internal static void Tab(string open)
	{
		// open is the name of a Hub method, such as OpenUpgrades or OpenHardpoints.
		TestGame.Do("click Hub " + open);
		TestGame.Do("tick");
	}

	/// <summary>
	/// Opens the research item for an upgrade-node tag and presses its buy button in one go. There
	/// is no tick, so callers read the result at once; a refused buy shows as panelCannotAfford or
	/// a LOCKED label.
	/// </summary>
	internal static void Research(string tag)
	{
		TestGame.Do("click Hub/UpgradeScreen/" + tag + " OpenResearchScreen");
		TestGame.Do("click " + P + "panelResearchItem PurchaseUpgrade");
	}

	/// <summary>
	/// The L key cycles the ship's saved loadouts. Loadout 0's third slot is set to TractorBeam2
	/// before the first press, so the press shows whether that slot reaches hp3.
	/// </summary>
	[Fact]
	public void TheLoadoutKeySwapsTheFittedWeaponsInPlay()
	{
		TestGame.Start();
		TestGame.Do("click Canvas StartGame");
		TestGame.Do("wait 2");
		Host.Find("Ship").GetComponent<LoadoutManager>().loadouts[0].loadoutitems[2] = WeaponType.TractorBeam2;
		TestGame.Do("key L");
		TestGame.Do("tick");
		Assert.Equal(WeaponType.Laser1, Fitted("hpu4"));
		Assert.Equal(WeaponType.TractorBeam2, Fitted("hp3"));
		// The tractor beam is recorded as fitted on hp3 but does not join WeaponControl's raw
		// weapon list.
		Assert.DoesNotContain(WeaponControl.weaponcontrol.RawWeaponList(), w => w is TractorBeam);
		// The second press returns to the first fit. Both the hp1 data and the weapon object
		// spawned under hp1 are checked, so the data and the scene agree.
		TestGame.Do("key L");
		TestGame.Do("tick");
		Assert.Equal(WeaponType.MassAccel1, Fitted("hp1"));
		Assert.Equal(WeaponType.MassAccel1, Host.Find("Ship/Hardpoints/hp1").GetComponentInChildren<BaseWeapon>().weaponType);
	}

	[Fact]
	public void TheHubOpensInALevelAndSwitchesTabs()
	{
		// Walks every tab once with a 2000 bank.
		OpenHub(2000);
		Assert.True(Active("Hub/MapScreen"));
		Assert.Equal("SECTOR 1 OF 3", Text("Hub/sectorText"));
		Assert.Equal("2,000", Text("Hub/resourceText"));
		Tab("OpenUpgrades");
		Assert.False(Active("Hub/MapScreen"));
		Assert.True(Active("Hub/UpgradeScreen/hull1/buyable"));
		Assert.Equal(Color.white, TestGame.Find<Image>("Hub/upgradeButton").color);
		Tab("OpenHardpoints");
		Assert.False(Active("Hub/UpgradeScreen"));
		Assert.Equal(Color.gray, TestGame.Find<Image>("Hub/upgradeButton").color);
		// hp1 starts fitted; the later tests show it holds Laser1.
		Assert.True(TestGame.Find<HardpointPoint>("Hub/HardpointScreen/hp1").hasWeapon);
		// A box is added directly so the lootbox tab has one to open. The three-second wait covers
		// the opening before the rolled bonus is shown.
		LootboxController.instance.AddLootbox();
		Tab("OpenLootboxes");
		Assert.True(Active("Hub/LootboxScreen"));
		Assert.Equal("1", Text("Hub/LootboxScreen/availableText"));
		TestGame.Do("click Hub/LootboxScreen OpenLootBoxActivatePanel");
		TestGame.Do("click Hub/LootboxScreen/OpenBox OpenBox");
		TestGame.Do("wait 3");
		Assert.Equal(LootboxController.instance.OpenedBonusType().ToString(), Text("Hub/LootboxScreen/OpenedBox/bonusTypeText"));
		TestGame.Do("click Hub/LootboxScreen OpenObjectiveStatsPanel");
		// After one opened box, progress toward the next is still 0 of 1000. The label joins its
		// lines with \r\n.
		Assert.StartsWith("Current Progress: 0 / 1000\r\nLootboxes opened: 1", Text("Hub/LootboxScreen/ObjectiveStats/progressText"));
		Tab("OpenStore");
		Assert.True(Active("StoreScreen"));
		// No purchase handler is set, so the store press fails. The failure panel shows and no box
		// is added, so the count stays at 0 after the one just opened.
		TestGame.Do("click StoreScreen/" + PurchaseID.FiveLootbox + " OnPress");
		Assert.True(Active("StoreScreen/PurchaseFailed"));
		Assert.Equal(0, LootboxController.instance.LootboxesAvailable());
		TestGame.Do("click StoreScreen Close");
		// Closing the store takes half a second before it is hidden, with the hub still open
		// behind it.
		TestGame.Do("wait 0.5");
		Assert.False(Active("StoreScreen"));
		Assert.True(Active("Hub"));
		// Back on the map, L1, the sector being played, is marked active and the hardpoint screen
		// is hidden.
		Tab("OpenWayPoints");
		Assert.True(Active("Hub/MapScreen/L1/activeState"));
		Assert.False(Active("Hub/HardpointScreen"));
	}

	[Fact]
	public void AWeaponIsBoughtUpgradedAndSoldBack()
	{
		// Bank 6000. MassAccel1 costs 1500 (leaving 4500), the upgrade to MassAccel2 costs 4000
		// (leaving 500), and selling refunds the 1000 the info panel quotes (back to 1500).
		OpenHub(6000);
		Tab("OpenHardpoints");
		// LoadPanel on an empty mount opens the select panel. LoadWeapon only picks the weapon and
		// shows its price; PurchaseWeapon spends it.
		TestGame.Do("click Hub/HardpointScreen/hpu4 LoadPanel");
		TestGame.Do("click " + P + "panelHardpointSelect/MassAccel1 LoadWeapon");
		Assert.Equal("1,500 RU", Text(P + "panelHardpointSelect/buildButtonCostText"));
		TestGame.Do("click " + P + "panelHardpointSelect PurchaseWeapon");
		Assert.Equal(WeaponType.MassAccel1, Fitted("hpu4"));
		Assert.Equal(4500, Ship.Resources);
		Assert.True(TestGame.Find<HardpointPoint>("Hub/HardpointScreen/hpu4").hasWeapon);
		Assert.Equal("Mass Accelerator Installed (Level 1)", Text(P + "panelHardpointInfo/weaponInstalledText"));
		TestGame.Do("wait 1");
		TestGame.Do("click " + P + "panelHardpointInfo UpgradeWeapon");
		Assert.Equal(WeaponType.MassAccel2, Fitted("hpu4"));
		Assert.Equal(500, Ship.Resources);
		Assert.Equal("1,000 RU", Text(P + "panelHardpointInfo/reclaimRefundText"));
		TestGame.Do("click " + P + "panelHardpointInfo SellWeapon");
		Assert.Equal(WeaponType.Nothing, Fitted("hpu4"));
		Assert.Equal(1500, Ship.Resources);
		// After the sale and a one-second wait, the empty mount shows the select panel again
		// instead of the info panel.
		TestGame.Do("wait 1");
		Assert.True(Active(P + "panelHardpointSelect"));
		Assert.False(Active(P + "panelHardpointInfo"));
	}

	[Fact]
	public void WeaponPurchasesFollowTheBankTheTurretLevelAndTheMount()
	{
		// Bank 1200 is below the PlasmaPulse1 price, so the buy stops at panelCannotAfford and
		// changes nothing. MiningDrone1 is not offered for the hpu4 mount.
		OpenHub(1200);
		Tab("OpenHardpoints");
		TestGame.Do("click Hub/HardpointScreen/hpu4 LoadPanel");
		Assert.False(Active(P + "panelHardpointSelect/MiningDrone1"));
		TestGame.Do("click " + P + "panelHardpointSelect/PlasmaPulse1 LoadWeapon");
		TestGame.Do("click " + P + "panelHardpointSelect PurchaseWeapon");
		Assert.True(Active(P + "panelCannotAfford"));
		Assert.Equal(WeaponType.Nothing, Fitted("hpu4"));
		Assert.Equal(1200, Ship.Resources);

		// The first upgrade press on hp1 also fails at 1200, leaving Laser1. With 10000 the next
		// press makes Laser2 for 3000 (10000 to 7000), and the refused Laser3 press spends
		// nothing.
		TestGame.Do("click Hub/HardpointScreen/hp1 LoadPanel");
		TestGame.Do("click " + P + "panelHardpointInfo UpgradeWeapon");
		Assert.Equal(WeaponType.Laser1, Fitted("hp1"));
		Ship.Resources = 10000;
		TestGame.Do("click " + P + "panelHardpointInfo UpgradeWeapon");
		// The tick lets the info panel refresh its upgrade button for the new level before
		// interactable is read.
		TestGame.Do("tick");
		Assert.Equal(WeaponType.Laser2, Fitted("hp1"));
		// Laser3 needs turret level 2: the upgrade stays unavailable until it is researched.
		Assert.False(TestGame.Find<Button>(P + "panelHardpointInfo/upgradeButton").interactable);
		TestGame.Do("click " + P + "panelHardpointInfo UpgradeWeapon");
		Assert.Equal(WeaponType.Laser2, Fitted("hp1"));
		Assert.Equal(7000, Ship.Resources);

		// dp1 is a drone mount: its select panel preselects the mining drone and offers no Laser1.
		TestGame.Do("click Hub/HardpointScreen/dp1 LoadPanel");
		Assert.Equal("Mining Drone Selected", Text(P + "panelHardpointSelect/weaponInstalledText"));
		Assert.False(Active(P + "panelHardpointSelect/Laser1"));
	}

	[Fact]
	public void ResearchNeedsItsPrerequisitesAndRaisesTheStat()
	{
		// Bank 5000. shield2 lists shield1 and hull1 as prerequisites, one per line. Buying both
		// leaves 2500, which is not enough for shield2. The node graph then shows hull1 bought,
		// shield2 buyable and the hull1 to shield2 link half on.
		OpenHub(5000);
		Tab("OpenUpgrades");
		Research("shield2");
		Assert.Equal("LOCKED", Text(P + "panelResearchItem/researchText"));
		Assert.Equal("shield1\nhull1\n", Text(P + "panelResearchItem/requiresBlurb"));
		Assert.Equal(0, Ship.shieldLevel);
		Research("hull1");
		Research("shield1");
		Assert.Equal(1, Ship.hullLevel);
		Assert.Equal(1, Ship.shieldLevel);
		Assert.Equal(2500, Ship.Resources);
		Assert.True(Active("Hub/UpgradeScreen/hull1/bought"));
		Assert.True(Active("Hub/UpgradeScreen/shield2/buyable"));
		Assert.True(Active("Hub/UpgradeScreen/Hull1-shield2/halfOn"));
		Research("shield2");
		Assert.True(Active(P + "panelCannotAfford"));
		Assert.Equal(1, Ship.shieldLevel);

		// Wiping sector 1 after the research reloads the level. The wait lets it load before
		// health is read, and the ship's computed health and its in-game health then agree.
		Tab("OpenWayPoints");
		TestGame.Do("click Hub/MapScreen/L1 Clicked");
		TestGame.Do("click " + P + "panelWarpLocation WipeProgression");
		TestGame.Do("wait 1");
		Assert.Equal(2000f, Ship.ShipHealth());
		Assert.Equal(2000f, Ship.gameHealth);
	}

	[Fact]
	public void ASubSystemIsResearchedFittedUpgradedAndRemoved()
	{
		// Bank 8000. Repair stays LOCKED with a disabled button until repair1 is researched.
		// Research, install and one upgrade quoted at 4000 leave 2000, so research and install
		// took 4000 together, and a second upgrade can't be afforded.
		OpenHub(8000);
		Tab("OpenHardpoints");
		TestGame.Do("click Hub/HardpointScreen/Location1 EditSubSystem");
		TestGame.Do("click " + P + "panelSubsystemSelect/Repair SelectType");
		Assert.Equal("LOCKED", Text(P + "panelSubsystemSelect/selectButtonText"));
		Assert.False(TestGame.Find<Button>(P + "panelSubsystemSelect/selectButton").interactable);
		Tab("OpenUpgrades");
		Research("repair1");
		Assert.Equal(1, Ship.RepairLevel);
		// After research, the item panel offers a shortcut to the hardpoint editor.
		Assert.True(Active(P + "panelResearchItem/gotoHardpointEditorScreen"));

		Tab("OpenHardpoints");
		TestGame.Do("wait 1");
		TestGame.Do("click Hub/HardpointScreen/Location1 EditSubSystem");
		TestGame.Do("click " + P + "panelSubsystemSelect/Repair SelectType");
		Assert.Equal("INSTALL", Text(P + "panelSubsystemSelect/selectButtonText"));
		TestGame.Do("click " + P + "panelSubsystemSelect SelectSubSystem");
		Assert.Equal(SubSystemType.Repair, Ship.GetSubSystemTypeAtLocation(SubSystemLocation.Location1));
		Assert.Equal("4,000 RU", Text(P + "panelSubsystemInfo/upgradeCostText"));
		TestGame.Do("click " + P + "panelSubsystemInfo UpgradeSubSystem");
		Assert.Equal(2, Ship.RepairLevel);
		Assert.Equal(2000, Ship.Resources);
		Assert.Equal("Repair 2 Installed", Text(P + "panelSubsystemInfo/subSystemTypeText"));
		TestGame.Do("click " + P + "panelSubsystemInfo UpgradeSubSystem");
		Assert.True(Active(P + "panelCannotAfford"));
		Assert.Equal(2, Ship.RepairLevel);
		TestGame.Do("wait 1");

		// A type can sit in one slot only: Location2 reports Repair as IN USE while Location1
		// holds it. Removing it from Location1 leaves both slots empty.
		TestGame.Do("click Hub/HardpointScreen/Location2 EditSubSystem");
		TestGame.Do("click " + P + "panelSubsystemSelect/Repair SelectType");
		Assert.Equal("IN USE", Text(P + "panelSubsystemSelect/selectButtonText"));
		TestGame.Do("click Hub/HardpointScreen/Location1 EditSubSystem");
		TestGame.Do("click " + P + "panelSubsystemInfo RemoveSubSystem");
		Assert.Equal(SubSystemType.Nothing, Ship.GetSubSystemTypeAtLocation(SubSystemLocation.Location1));
		Assert.Equal(SubSystemType.Nothing, Ship.GetSubSystemTypeAtLocation(SubSystemLocation.Location2));
	}

	[Fact]
	public void AWarpBuysAnUnlockedSectorAndLaunchesIt()
	{
		// Bank 2000. L3 is LOCKED, shows no warning icon, and WarpNow on it leaves the ship in L1.
		// L2 shows a 1500 cost with a warning icon, and warping there buys it and leaves 500.
		var dir = OpenHub(2000);
		TestGame.Do("click Hub/MapScreen/L3 Clicked");
		Assert.Equal("LOCKED", Text(P + "panelWarpLocation/warpText"));
		Assert.False(Active(P + "panelWarpLocation/warningIcon"));
		TestGame.Do("click " + P + "panelWarpLocation WarpNow");
		Assert.Equal("L1", Ship.currentLevel);
		TestGame.Do("click Hub/MapScreen/L2 Clicked");
		Assert.Equal("1,500 RU", Text(P + "panelWarpLocation/warpCost"));
		Assert.True(Active(P + "panelWarpLocation/warningIcon"));
		TestGame.Do("click " + P + "panelWarpLocation WarpNow");
		Assert.True(Ship.FindLevelDataByTag("L2").purchased);
		Assert.Equal("L2", Ship.currentLevel);
		Assert.Equal(500, Ship.Resources);
		// Once the ship is in L2, its panel shows no cost and the map marks L2 active.
		Assert.Equal("YOU ARE HERE", Text(P + "panelWarpLocation/warpText"));
		Assert.Equal("", Text(P + "panelWarpLocation/warpCost"));
		Assert.True(Active("Hub/MapScreen/L2/activeState"));
		// Launch passes through LoadingScene within two ticks, and Level2 is active a second
		// later.
		TestGame.Do("click Hub Launch");
		TestGame.Do("tick 2");
		Assert.Equal("LoadingScene", Engine.activeScene);
		TestGame.Do("wait 1");
		Assert.Equal("Level2", Engine.activeScene);

		// Starting again from the same save folder shows that the purchase and the current sector
		// were saved.
		TestGame.Start(dir);
		Assert.Equal("L2", Ship.currentLevel);
		Assert.True(Ship.FindLevelDataByTag("L2").purchased);
	}

	[Fact]
	public void ASectorThatCostsMoreThanTheBankIsNotBought()
	{
		// Bank 1000 is under L2's 1500 price, so the warp is refused with nothing bought or spent.
		OpenHub(1000);
		TestGame.Do("click Hub/MapScreen/L2 Clicked");
		TestGame.Do("click " + P + "panelWarpLocation WarpNow");
		Assert.True(Active(P + "panelCannotAfford"));
		Assert.False(Ship.FindLevelDataByTag("L2").purchased);
		Assert.Equal("L1", Ship.currentLevel);
		Assert.Equal(1000, Ship.Resources);
	}

	[Fact]
	public void WipingTheProgressionReplaysTheSector()
	{
		OpenHub(2000);
		// 900 collected resources are set on L1, so the wipe can be seen to reset them to 0 once
		// Level1 reloads through LoadingScene.
		Ship.FindLevelDataByTag("L1").resourcesCollected = 900;
		TestGame.Do("click Hub/MapScreen/L1 Clicked");
		TestGame.Do("click " + P + "panelWarpLocation WipeProgression");
		TestGame.Do("tick 2");
		Assert.Equal("LoadingScene", Engine.activeScene);
		TestGame.Do("wait 1");
		Assert.Equal("Level1", Engine.activeScene);
		Assert.Equal(0, Ship.FindLevelDataByTag("L1").resourcesCollected);
	}

	[Fact]
	public void ReturningToTheMothershipBanksTheCargoOnce()
	{
		// The starting bank is 2000, so 700 carried cargo gives 2700 on reaching the Mothership. A
		// second return from there adds nothing, so the cargo is banked once.
		TestGame.Start();
		TestGame.Do("click Canvas StartGame");
		TestGame.Do("wait 1");
		Ship.gameResources = 700;
		TestGame.Do("click ShipController ReturnToMenu true");
		TestGame.Do("tick 2");
		Assert.Equal("Mothership", Engine.activeScene);
		Assert.Equal(2700, Ship.Resources);
		Assert.Equal("2,700", TestGame.Find<Text>("Canvas/ResourceAmount").text);
		TestGame.Do("click ShipController ReturnToMenu true");
		TestGame.Do("tick 2");
		Assert.Equal(2700, Ship.Resources);

		TestGame.Do("click GameProgress LoadLevel");
		TestGame.Do("wait 1");
		Assert.Equal("Level1", Engine.activeScene);
		Ship.gameResources = 500;
		// Returning from Level1 with false does not add the 500 collected.
		TestGame.Do("click ShipController ReturnToMenu false");
		TestGame.Do("tick 2");
		Assert.Equal("Mothership", Engine.activeScene);
		Assert.Equal(2700, Ship.Resources);
	}

	[Fact]
	public void TheShipEditorFitsAndSellsWeaponsWithTiles()
	{
		// Root of the editor's weapon tiles; tile names are weapon types.
		const string L = "Canvas/ShipEditor/weaponTileScreen/listHolder/";
		TestGame.Start();
		TestGame.Do("click ShipController ReturnToMenu false");
		TestGame.Do("tick");
		// The menu hides at once, the editor is still hidden after four seconds, and its
		// no-selection screen shows after five and a half. hpu5 is not available on this ship.
		TestGame.Do("click Canvas LoadShip");
		Assert.False(Active("Canvas/MenuScreen"));
		TestGame.Do("wait 4");
		Assert.False(Active("Canvas/ShipEditor"));
		TestGame.Do("wait 1.5");
		Assert.True(Active("Canvas/ShipEditor/noHardPointSelectedScreen"));
		Assert.False(Active("Canvas/ShipEditor/hardpointHolder/hpu5"));

		// Selecting hpu4 lists tiles by category. The first category has PlasmaPulse1 but not
		// MassAccel1; two steps right reach PHYSICAL, with MassAccel1 and no Railgun1; two steps
		// left return to the first.
		TestGame.Do("click Canvas/ShipEditor HardPointSelected Canvas/ShipEditor/hardpointHolder/hpu4");
		Assert.True(Active(L + "PlasmaPulse1"));
		Assert.False(Active(L + "MassAccel1"));
		TestGame.Do("click Canvas/ShipEditor CategoryRight");
		TestGame.Do("click Canvas/ShipEditor CategoryRight");
		Assert.Equal("PHYSICAL", TestGame.Find<Text>("Canvas/ShipEditor/categoryText").text);
		Assert.True(Active(L + "MassAccel1"));
		Assert.False(Active(L + "Railgun1"));
		TestGame.Do("click Canvas/ShipEditor CategoryLeft");
		TestGame.Do("click Canvas/ShipEditor CategoryLeft");

		// With 2000, PlasmaPulse1 is not fitted and nothing is spent. Laser1 is fitted for 1000,
		// the tile list closes, and the next upgrade is priced at 3,000, the same Laser1 to Laser2
		// step as in the hub test.
		TestGame.Do("click " + L + "PlasmaPulse1 InstallWeapon");
		Assert.Equal(WeaponType.Nothing, Fitted("hpu4"));
		Assert.Equal(2000, Ship.Resources);
		TestGame.Do("click " + L + "Laser1 InstallWeapon");
		Assert.Equal(WeaponType.Laser1, Fitted("hpu4"));
		Assert.Equal(1000, Ship.Resources);
		Assert.False(Active("Canvas/ShipEditor/weaponTileScreen"));
		Assert.Equal("(3,000)", TestGame.Find<Text>("Canvas/ShipEditor/upgradePriceText").text);
		Assert.True(Active("Canvas/ShipEditor/hardpointHolder/hpu4/LaserWeapon"));
		// Selling refunds 250 (1000 to 1250), puts the empty marker back on hpu4 and clears the
		// selection.
		TestGame.Do("click Canvas/ShipEditor SellWeapon");
		Assert.Equal(WeaponType.Nothing, Fitted("hpu4"));
		Assert.Equal(1250, Ship.Resources);
		Assert.True(Active("Canvas/ShipEditor/hardpointHolder/hpu4/emptyItem"));
		Assert.True(Active("Canvas/ShipEditor/noHardPointSelectedScreen"));

		// LoadWarp and LoadTech each replace the screen shown before them; a tick is needed for
		// the switch.
		TestGame.Do("click Canvas LoadWarp");
		TestGame.Do("tick");
		Assert.True(Active("Canvas/WarpScreen"));
		Assert.False(Active("Canvas/ShipEditor"));
		TestGame.Do("click Canvas LoadTech");
		TestGame.Do("tick");
		Assert.True(Active("Canvas/TechScreen"));
		Assert.False(Active("Canvas/WarpScreen"));
	}
}
