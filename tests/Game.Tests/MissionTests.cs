/*
 * Flies the first level through the TestGame harness and checks movement, damage, docking and the
 * HUD against ShipController and CombatController values. Fly starts a new game, runs any
 * newline-separated menu commands, clicks StartGame and waits until Level1 is active. Input is
 * scripted as pointer, release, click and key commands, and time passes by tick and wait, so each
 * assert reads state after a known span of game time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	static ShipController Ship => ShipController.control;
	static Vector3 ShipAt => Host.Find("Ship").transform.position;
	static string Text(string path) => TestGame.Find<TextMeshProUGUI>(path).text;
	static float Value(string path) => TestGame.Find<Slider>(path).value;
	static bool Active(string path) => Host.Find(path).activeInHierarchy;

	static void Fly(string before = null)
	{
		TestGame.Start();
		if (before != null) foreach (var line in before.Split('\n')) TestGame.Do(line);
		TestGame.Do("click Canvas StartGame");
		TestGame.Do("wait 2");
		Assert.Equal("Level1", Engine.activeScene);
	}

	[Fact]
	public void ThePointerSteersTheShipAndADoublePressDashes()
	{
		Fly();
		TestGame.Do("pointer 30 -30");
		TestGame.Do("wait 4");
		Assert.InRange(ShipAt.x, 10f, 35f);
		Assert.InRange(ShipAt.z, -35f, -25f);
		Assert.True(Ship.gameFuel < Ship.ShipFuel());

		TestGame.Do("release");
		TestGame.Do("wait 2");
		// Two seconds with no pointer let a dash charge build up before it is spent.
		int charges = Ship.dashCharges;
		Assert.True(charges > 0);
		float fuel = Ship.gameFuel;
		// Press, release and press on consecutive ticks count as a double press: one charge goes,
		// the ship is thrown left faster than 100 units per second, and 500 to 510 fuel is spent.
		TestGame.Do("pointer -30 -30");
		TestGame.Do("tick");
		TestGame.Do("release");
		TestGame.Do("tick");
		TestGame.Do("pointer -30 -30");
		TestGame.Do("tick 2");
		Assert.Equal(charges - 1, Ship.dashCharges);
		Assert.True(SetStaticShipObject.rigidbody.velocity.x < -100f);
		Assert.InRange(fuel - Ship.gameFuel, 500f, 510f);
	}

	[Fact]
	public void AJoystickSchemeMovesByTheStickAndAStunHoldsTheShip()
	{
		Fly("click Canvas openOptionsScreen\nclick Options ChangeControlLayout");
		Assert.Equal(ControlScheme.DpadLowerLeft, Ship.controlscheme);
		// A 1.5 stun while the stick is held left keeps the ship at x 0 for the first second; by
		// 4.5 seconds it is free and has moved left, and two seconds after release its speed is
		// under 0.5.
		TestGame.Do("click CombatController StunHit 1.5");
		TestGame.Do("click Joystick Hold -1 0");
		TestGame.Do("wait 1");
		Assert.True(Ship.IsStunned());
		Assert.Equal(0f, ShipAt.x, 3);
		TestGame.Do("wait 3.5");
		Assert.False(Ship.IsStunned());
		Assert.True(ShipAt.x < -3f);
		TestGame.Do("click Joystick Release");
		TestGame.Do("wait 2");
		Assert.True(SetStaticShipObject.rigidbody.velocity.magnitude < 0.5f);
	}

	[Fact]
	public void OutOfBoundsTheShieldGoesThenTheHullThenTheShipDiesAndTheLevelRestarts()
	{
		Fly();
		TestGame.Do("pointer 0 -300");
		TestGame.Do("wait 20");
		Assert.True(CombatController.combatcontroller.outofBounds);
		Assert.True(Active("Canvas/HUD/outofBoundsText"));
		while (Ship.gameShield > 0) TestGame.Do("tick");
		// The hull is still at 990 to 1000 once the shield is empty, so out-of-bounds damage takes
		// the shield first.
		Assert.InRange(Ship.gameHealth, 990f, 1000f);
		TestGame.Do("wait 12");
		Assert.True(Ship.hasDied);
		Assert.False(Host.Find("Ship").GetComponent<MovementControl>().enabled);
		TestGame.Do("wait 3");
		Assert.True(Active("Canvas/DeathScreen"));
		Assert.Equal(1f, Time.timeScale);

		TestGame.Do("click Canvas RestartLevel");
		TestGame.Do("wait 1");
		Assert.Equal("Level1", Engine.activeScene);
		Assert.False(Ship.hasDied);
		Assert.Equal(Ship.ShipHealth(), Ship.gameHealth);
		// Restart puts the ship back at its start depth of z -30 with full health.
		Assert.Equal(-30f, ShipAt.z, 3);
		Assert.False(Active("Canvas/DeathScreen"));
	}

	[Fact]
	public void TheShieldTakesDamageFirstAndRechargesOnlyAfterItsDelay()
	{
		Fly();
		var combat = CombatController.combatcontroller;
		// Worked trace: from 500 shield and 1000 hull, 300 damage leaves 200 shield; the next 300
		// empties the shield, and the 100 left over leaves the hull at 900.
		combat.deductHealth(300, ShipAt);
		Assert.Equal(200f, Ship.gameShield);
		Assert.Equal(1000f, Ship.gameHealth);
		combat.deductHealth(300, ShipAt);
		Assert.Equal(0f, Ship.gameShield);
		Assert.Equal(900f, Ship.gameHealth);
		TestGame.Do("wait 2.9");
		Assert.Equal(0f, Ship.gameShield);
		TestGame.Do("wait 1");
		Assert.InRange(Ship.gameShield, 1f, 200f);
		// With no fuel the shield holds still, so its recharge needs fuel.
		Ship.gameFuel = 0f;
		float shield = Ship.gameShield;
		TestGame.Do("wait 1");
		Assert.Equal(shield, Ship.gameShield);
	}

	[Fact]
	public void PauseStopsGameTimeUntilResumedAndNotAfterDeath()
	{
		Fly();
		TestGame.Do("pointer 0 0");
		TestGame.Do("click Canvas TogglePause");
		Assert.True(Active("Canvas/PauseMenu"));
		var at = ShipAt; float fuel = Ship.gameFuel;
		TestGame.Do("wait 2");
		Assert.Equal(at, ShipAt);
		Assert.Equal(fuel, Ship.gameFuel);
		TestGame.Do("key Escape");
		Assert.False(Active("Canvas/PauseMenu"));
		TestGame.Do("wait 1");
		Assert.True(ShipAt.z > at.z + 1f);

		// 5000 damage kills the ship, after which TogglePause no longer pauses.
		CombatController.combatcontroller.deductHealth(5000, ShipAt);
		TestGame.Do("click Canvas TogglePause");
		Assert.False(PauseMenu.pause.paused);
		Assert.False(Active("Canvas/PauseMenu"));
	}

	[Fact]
	public void DockingBanksTheCargoAndUndockingGivesControlBackForAnotherVisit()
	{
		Fly();
		var level = Ship.FindLevelDataByTag("L1");
		// Worked trace: banking 800 raises Resources from 2000 to 2800 and counts 800 for the
		// career and for the level; the second visit's 500 makes 3300 and 1300.
		Ship.gameResources = 800; Ship.gameCargo = 400f;
		TestGame.Do("pointer -12 0");
		TestGame.Do("wait 7");
		TestGame.Do("release");
		TestGame.Do("wait 2");
		Assert.True(Active("Canvas/DockScreen"));
		Assert.Equal(2800L, Ship.Resources);
		Assert.Equal(800L, Ship.totalResourcesMine);
		Assert.Equal(800, level.resourcesCollected);
		Assert.Equal(0f, Ship.gameCargo);
		Assert.Equal("Cargo delivered", Host.Find("Canvas/DockScreen/dockText").GetComponent<Text>().text);
		var docked = ShipAt;
		// While docked, the pointer does not move the ship; UnDockPlayerShip hides the dock screen
		// and pushes the ship over 8 units south.
		TestGame.Do("pointer -12 -30");
		TestGame.Do("wait 1");
		Assert.Equal(docked, ShipAt);

		TestGame.Do("click Mothership/ResourceDock UnDockPlayerShip");
		TestGame.Do("wait 5");
		Assert.False(Active("Canvas/DockScreen"));
		Assert.True(ShipAt.z < docked.z - 8f);

		Ship.gameResources = 500; Ship.gameCargo = 200f;
		TestGame.Do("pointer -12 0");
		TestGame.Do("wait 9");
		Assert.Equal(3300L, Ship.Resources);
		Assert.Equal(1300, level.resourcesCollected);
	}

	[Fact]
	public void TheFuelDockRefuelsAndRepairsUnlessALockOrTheBossForbidsIt()
	{
		Fly();
		var combat = CombatController.combatcontroller;
		combat.bossMode = true;
		Ship.gameFuel = 2000f; Ship.gameHealth = 400f; Ship.gameResources = 500; Ship.gameCargo = 100f;
		TestGame.Do("pointer 12 0");
		TestGame.Do("wait 8");
		Assert.True(Ship.gameFuel < 2000f);
		Assert.Equal(400f, Ship.gameHealth);

		// disallowRepair blocks only repair, so fuel fills to ShipFuel while the hull stays at
		// 400. Once repair is allowed, the hull is at 500 to 700 a second later and full after
		// four more, and the fuel dock leaves the 500 resources unbanked.
		combat.bossMode = false; combat.disallowRepair = true;
		TestGame.Do("wait 4");
		Assert.Equal(Ship.ShipFuel(), Ship.gameFuel);
		Assert.Equal(400f, Ship.gameHealth);
		combat.disallowRepair = false;
		TestGame.Do("wait 1");
		Assert.InRange(Ship.gameHealth, 500f, 700f);
		TestGame.Do("wait 4");
		Assert.Equal(Ship.ShipHealth(), Ship.gameHealth);
		Assert.Equal(500, Ship.gameResources);
	}

	[Fact]
	public void TheHudFollowsTheShipsValuesAndPointsHome()
	{
		Fly();
		Assert.Equal("Mine 10,000RU \r\n", Text("Canvas/infoReadOut"));
		Assert.Equal("2,000", Text("Canvas/resourceQuantity"));
		Assert.True(Active("stationIcon(Clone)"));
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, -15f), Host.Find("stationIcon(Clone)").transform.position) < 0.01f);
		Assert.True(Active("Ship/DockArrows/resourceArrow"));
		Assert.True(Host.Find("Ship/DockArrows/resourceArrow").transform.position.x < 0f);
		Assert.True(Host.Find("Ship/DockArrows/fuelArrow").transform.position.x > 0f);

		// Worked trace: hull 200 of 1000 and shield 100 of 500 both read 0.2, fuel 1000 reads 0.1
		// and cargo 2000 fills its bar, turning on all four warnings and the hull sparks.
		Ship.gameHealth = 200f; Ship.gameShield = 100f; Ship.gameFuel = 1000f; Ship.gameCargo = 2000f; Ship.Resources = 12345;
		TestGame.Do("tick");
		Assert.Equal(0.2f, Value("Canvas/hullSlider"), 3);
		Assert.Equal(0.2f, Value("Canvas/shieldsSlider"), 2);
		Assert.Equal(0.1f, Value("Canvas/fuelSlider"), 2);
		Assert.Equal(1f, Value("Canvas/cargoSlider"));
		Assert.Equal("12,345", Text("Canvas/resourceQuantity"));
		foreach (var warning in new[] { "healthWarning", "shieldWarning", "fuelWarning", "cargoFull" }) Assert.True(Active("Canvas/HUD/" + warning));
		Assert.True(Active("Ship/hullSparkWarning"));
		float boost = Value("Canvas/boostChargeSlider");
		TestGame.Do("wait 1");
		Assert.InRange(Value("Canvas/boostChargeSlider") - boost, 0.14f, 0.16f);

		// An Ore object holding 250 iron is handed straight to addResources, and its pickup banner
		// appears after 1.1 seconds.
		var res = B.Add<Resource>(B.Obj("Ore"), r => { r.Value = 250; r.typeOfResource = ResourceType.iron; });
		Ship.gameCargo = 0f;
		CombatController.combatcontroller.addResources(res);
		TestGame.Do("wait 1.1");
		Assert.True(Active("Canvas/HUD/ResourcePickup"));
		Assert.Equal("+250 IRON <sprite=11>", Text("Canvas/resourcePickupText"));
		GuiController.report.QueueWave("Fighters", 2);
		GuiController.report.QueueWave("Scouts", 3);
		TestGame.Do("wait 1.6");
		Assert.True(Active("Canvas/HUD/waveWarning"));
		Assert.Equal("2 Fighters\r\n3 Scouts", Text("Canvas/waveWarningText"));

		TestGame.Do("pointer 0 -60");
		TestGame.Do("wait 3");
		var cam = Host.Find("MainCamera").transform.position;
		Assert.Equal(ShipAt.z, cam.z, 3);
		// disableFollow leaves the camera where it was while the ship keeps moving south of it.
		TestGame.Do("click StoryController disableFollow");
		TestGame.Do("wait 1");
		Assert.Equal(cam, Host.Find("MainCamera").transform.position);
		Assert.True(ShipAt.z < cam.z - 2f);
	}

	[Fact]
	public void TheFrameRateCounterDrawsItsLabel()
	{
		Fly();
		TestGame.Do("wait 1");
		// Worked number: 60 frames per second is 1000 / 60 = 16.7 ms per frame.
		Assert.Equal("16.7 ms (60 fps)", GUI.lastLabel);
		Assert.Contains("label=\"16.7 ms (60 fps)\"", TestGame.Do("show MainCamera FPSCounter"));
	}
}
