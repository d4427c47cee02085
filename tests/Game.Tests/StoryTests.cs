/*
 * Plays the story chapters of levels L1 to L3 and checks the flags, objectives, camera and stored
 * progress they drive. Tests launch a level with Fly, wait for a chapter through Telling, click it
 * through with Tell and read flags by tag from StoryController. The directory Fly returns is
 * passed back to boot again and check what was saved.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class StoryTests
{
	static ShipController Ship => ShipController.control;
	static Vector3 ShipAt => Host.Find("Ship").transform.position;
	static string Text(string path) => TestGame.Find<TextMeshProUGUI>(path).text;
	static bool Active(string path) => Host.Find(path).activeInHierarchy;
	static bool Flag(string tag) => StoryController.controller.findFlagByTag(tag).set;
	/// <summary>
	/// True only while a story GUI exists and has a story in progress, and false before that GUI
	/// exists.
	/// </summary>
	internal static bool Telling => StoryGuiController.storyGui != null && StoryGuiController.storyGui.HasActiveStory();

	/// <summary>Starts the game (after the given menu commands) and launches the level of that tag, with the random
	/// asteroid field taken off the ship's paths and the random sequence begun again after it.</summary>
	internal static string Fly(string level, string dir = null, string before = null)
	{
		dir = TestGame.Start(dir);
		if (before != null) foreach (var line in before.Split('\n')) TestGame.Do(line);
		Ship.currentLevel = level;
		TestGame.Do("click Canvas StartGame");
		// Spawned asteroids are told apart from placed ones by the "(Clone)" suffix Unity gives
		// instantiated objects, and up to 300 ticks are spent waiting for the first of them; "L3"
		// then maps to scene "Level3".
		Asteroid[] field() => UnityEngine.Object.FindObjectsOfType<Asteroid>().Where(a => a.name.EndsWith("(Clone)")).ToArray();
		for (int i = 0; i < 300 && field().Length == 0; i++) TestGame.Do("tick");
		Assert.Equal("Level" + level.Substring(1), Engine.activeScene);
		foreach (var a in field()) a.gameObject.SetActive(false);
		UnityEngine.Random.InitState(7);
		return dir;
	}
	static void Click(float x = 0f, float z = -30f)
	{
		TestGame.Do($"pointer {x} {z}");
		TestGame.Do("tick");
		TestGame.Do("release");
	}
	static void WaitFor(Func<bool> done, float seconds) => Assert.True(TestGame.Until(done, seconds));

	/// <summary>
	/// Clicks at the ship's own position every half second, up to 20 times, and fails if a story is
	/// still being told after that.
	/// </summary>
	internal static void Tell()
	{
		for (int i = 0; i < 20 && Telling; i++)
		{
			Click(ShipAt.x, ShipAt.z);
			TestGame.Do("wait 0.5");
		}
		Assert.False(Telling);
	}

	[Fact]
	public void AFlagStartsTheIntroWhichTypesAtTheTextSpeedAndClicksThroughWhileTheShipWaits()
	{
		Fly("L2", before: "click Canvas openOptionsScreen\nclick Options ChangeTextSpeed\nclick Options ChangeTextSpeed\nclick Options ChangeTextSpeed");
		// Three ChangeTextSpeed clicks bring the speed to 0, where the text types one character
		// per two ticks: 10 characters after 20 ticks, all 15 of the first sentence after 30, and
		// none more after 6 further ticks.
		Assert.Equal(0, Ship.textSpeed);
		WaitFor(() => Telling, 1f);
		TestGame.Do("tick 20");
		Assert.Equal("Systems on", Text("StoryText"));
		TestGame.Do("tick 10");
		Assert.Equal("Systems online.", Text("StoryText"));
		TestGame.Do("tick 6");
		Assert.Equal("Systems online.", Text("StoryText"));
		Assert.Equal("AxelInterested", TestGame.Find<UnityEngine.UI.Image>("leftAvatar").sprite.name);
		Assert.True(CombatController.combatcontroller.IsPlayerCloaked());

		// A click shows the rest of the line at once; a second click straight after does nothing,
		// and only one half a second later moves to the next line, two characters in after 4
		// ticks.
		Click(0f, 20f);
		Assert.Equal("Systems online. Welcome to the Vesta Reach, pilot.", Text("StoryText"));
		Click(0f, 20f);
		Assert.Equal("Systems online. Welcome to the Vesta Reach, pilot.", Text("StoryText"));
		TestGame.Do("wait 0.5");
		Click(0f, 20f);
		TestGame.Do("tick 4");
		Assert.Equal("Ri", Text("StoryText"));
		Assert.Equal("AxelSerious", TestGame.Find<UnityEngine.UI.Image>("leftAvatar").sprite.name);
		Assert.False(Flag("intro"));
		TestGame.Do("wait 2");
		Click(0f, 20f);
		TestGame.Do("wait 0.5");
		Assert.True(Flag("intro"));
		Assert.Contains("Load 100 t of ore", Text("infoReadOut"));
		TestGame.Do("pointer 0 20");
		TestGame.Do("wait 1");
		// The ship holds still at z -30 while the chapter is told, even with the pointer ahead of
		// it; after the last click the chapter closes, the cloak drops and the pointer moves the
		// ship again.
		Assert.Equal(-30f, ShipAt.z, 1);
		TestGame.Do("release");
		TestGame.Do("tick");
		Click(0f, 20f);
		Assert.False(Telling);
		Assert.False(Active("StoryGui/textFrame"));
		Assert.False(CombatController.combatcontroller.IsPlayerCloaked());
		TestGame.Do("pointer 0 -10");
		TestGame.Do("wait 1");
		Assert.True(ShipAt.z > -29f);
	}

	[Fact]
	public void NearingTheStationTellsItsChapterWithTheCameraThereAndTheToldChapterIsACheckpoint()
	{
		var dir = Fly("L1");
		TestGame.Do("pointer 35 -5");
		WaitFor(() => Telling, 10f);
		TestGame.Do("release");
		TestGame.Do("wait 1.5");
		// While the station chapter is told, the camera sits over the station at (35, 40, 0), and
		// it returns to the ship's x when the chapter ends.
		Assert.Equal(new Vector3(35f, 40f, 0f), Host.Find("MainCamera").transform.position);
		Assert.Equal("A derelict station. Its doors still answer.", Text("StoryText"));
		Assert.True(Active("rightFrameStatic"));
		Assert.False(Active("leftFrame"));
		Click(35f, -5f);
		TestGame.Do("wait 1");
		Assert.False(Flag("intro"));
		// The Checkpoint object is active mid-chapter and off once the flag is set at the
		// chapter's end.
		Assert.True(Active("Checkpoint"));
		Click(35f, -5f);
		TestGame.Do("wait 1");
		Assert.False(Telling);
		Assert.True(Flag("intro"));
		Assert.False(Active("Checkpoint"));
		Assert.Equal(ShipAt.x, Host.Find("MainCamera").transform.position.x, 3);

		TestGame.Do("click Canvas RestartLevel");
		TestGame.Do("wait 1");
		// After a restart the trigger stays off, and a fresh Fly on the same directory finds the
		// flag already set, so nearing the station tells nothing and only opens its door.
		Assert.False(Active("StationTrigger"));
		Fly("L1", dir);
		Assert.True(Flag("intro"));
		TestGame.Do("pointer 35 -5");
		TestGame.Do("wait 11");
		Assert.False(Telling);
		Assert.True(Host.Find("DoorNorth").GetComponent<automaticDoors>().isOpen);
	}

	[Fact]
	public void TheOrdersFollowCargoDeliveryAndFuelAndTheDeliveryUnlocksTheNextSector()
	{
		var dir = Fly("L2");
		WaitFor(() => Telling, 1f);
		var combat = CombatController.combatcontroller;
		Assert.True(combat.disallowRepair);
		// The intro forbids both repair and cargo drop, and only repair comes back when it ends.
		Assert.True(combat.disallowCargoDrop);
		Tell();
		Assert.False(combat.disallowRepair);
		Assert.Equal("Mine 400RU \r\nLoad 100 t of ore   <size=-5>\uE132</size>\r\n", Text("infoReadOut"));

		Ship.gameResources = 100; Ship.gameCargo = 50f;
		TestGame.Do("pointer -12 0");
		TestGame.Do("wait 7");
		TestGame.Do("release");
		TestGame.Do("wait 2");
		Assert.True(combat.resourceDocked);
		// Docking while cargo drop is forbidden leaves the 100 resources in the hold.
		Assert.Equal(100, Ship.gameResources);

		// Cargo of 500 starts the next chapter without cloaking the ship. Once that chapter is
		// told, cargo drop is allowed, the 300 are banked within two seconds and the objective
		// falls from 400 to 100.
		Ship.gameResources = 300; Ship.gameCargo = 500f;
		WaitFor(() => Telling, 1f);
		Assert.False(combat.IsPlayerCloaked());
		Tell();
		Assert.False(combat.disallowCargoDrop);
		TestGame.Do("wait 2");
		Assert.Equal(0, Ship.gameResources);
		Assert.True(Flag("delivered") && Flag("cargoEmptied"));
		Assert.Equal("Mine 100RU \r\nRefuel at the mothership   <size=-5>\uE132</size>\r\n", Text("infoReadOut"));
		Assert.True(Ship.FindLevelDataByTag("L2").finishedLevel);
		// Each added objective shows while intro is set and goes once its own removal flag is set,
		// so Sell is gone because delivered is set, and Tow remains until refueled.
		new GameObject("More").AddComponent<StoryObjectiveController>().objectiveText = new[] { ("Scan", "noSuchFlag"), ("Sell", "delivered"), ("Tow", "refueled") }
			.Select(o => new StoryObjectiveData { Text = o.Item1, tagToWatch = "intro", tagValue = true, removeTagWhen = o.Item2, removeTagValue = true }).ToArray();
		TestGame.Do("tick");
		Assert.Contains("Tow", StoryObjective.instance.ObjectiveText());
		Assert.DoesNotContain("Sell", StoryObjective.instance.ObjectiveText());

		TestGame.Do("click Mothership/ResourceDock UnDockPlayerShip");
		TestGame.Do("pointer 12 0");
		TestGame.Do("wait 9");
		Assert.True(Flag("refueled"));
		TestGame.Start(dir);
		Assert.True(Ship.FindLevelDataByTag("L3").unlocked);
	}

	[Fact]
	public void MiningTheRUTheObjectiveAsksEndsTheMissionWithTheDemoEndScreen()
	{
		Fly("L2");
		WaitFor(() => Telling, 1f);
		Tell();
		// Worked trace: 399 of the 400 asked leaves 1RU to mine. At 400 the read-out reports
		// completion by 2.9 seconds, and the demo end screen replaces the pause menu within 0.2
		// seconds more.
		Ship.gameResources = 399; Ship.gameCargo = 100f;
		WaitFor(() => Telling, 1f);
		Tell();
		Assert.StartsWith("Mine 1RU \r\nDeliver the ore to the mothership   <size=-5>\uE132</size>\r\nRefuel at the mothership", Text("infoReadOut"));
		Ship.gameResources = 400;
		TestGame.Do("wait 2.9");
		Assert.StartsWith("Mining Complete\r\n", Text("infoReadOut"));
		Assert.False(Active("Canvas/DemoEnd"));
		Assert.True(PauseMenu.pause.isEnabled);
		TestGame.Do("wait 0.2");
		Assert.True(Active("Canvas/DemoEnd"));
		Assert.False(PauseMenu.pause.isEnabled);
	}

	[Fact]
	public void APatrolThatSeesTheShipCallsReinforcementsAndTwoScoutsDownCallTheHunters()
	{
		Fly("L2");
		WaitFor(() => Telling, 1f);
		Tell();
		var patrol = Host.Find("Patrol").transform;
		float z = patrol.position.z;
		TestGame.Do("wait 2");
		// The patrol moves on its own, and reinforcements stay off until the ship is spotted near
		// (18, -30).
		Assert.NotEqual(z, patrol.position.z);
		Assert.False(Active("Reinforcements"));

		TestGame.Do("pointer 18 -30");
		WaitFor(() => Flag("spotted"), 8f);
		TestGame.Do("tick 2");
		Assert.True(Active("Reinforcements"));
		Assert.Contains("Destroy the guard south-east", Text("infoReadOut"));
		WaitFor(() => UnityEngine.Object.FindObjectsOfType<EnemyMoveToLocationAfterSpawn>().Length > 0, 15f);
		TestGame.Do("pointer 22 -45");
		// The chapter starts once both scouts are down; the hunters are called only after it is
		// told, adding 250 threat and bringing two Hunters with their GUI within four seconds.
		WaitFor(() => Telling, 20f);
		Assert.True(Flag("scoutsDead"));
		Assert.False(Flag("huntersCalled"));
		Tell();
		Assert.True(Flag("huntersCalled"));
		Assert.Equal(250f, ThreatSpawn.spawncontrol.threatBonus);
		Assert.False(Active("huntersGUI"));
		WaitFor(() => Active("huntersGUI"), 4f);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<BaseEnemy>().Count(e => e.name == "Hunter"));
		TestGame.Do("pointer 22 -48");
		WaitFor(() => Flag("guardDead"), 20f);
		TestGame.Do("tick 2");
		Assert.DoesNotContain("Destroy the guard", Text("infoReadOut"));
	}

	[Fact]
	public void TheWrecksWatchersBreachLightMoveAndSalvageAsTheShipComesAndGoes()
	{
		Fly("L3");
		WaitFor(() => Telling, 1f);
		Tell();
		Assert.False(Active("Beacon"));
		TestGame.Do("pointer -30 -28");
		WaitFor(() => Telling, 8f);
		Assert.True(Flag("nearWreck"));
		// The wreck chapter starts with the hull at 400, and the beacon it turns on sets its flag
		// a tick later.
		Assert.Equal(400f, Ship.gameHealth);
		Tell();
		Assert.True(Active("Beacon"));
		TestGame.Do("tick");
		Assert.True(Flag("beaconOn"));
		Assert.False(Flag("leftWreck"));

		TestGame.Do("pointer -30 -46");
		WaitFor(() => Flag("leftWreck"), 8f);
		TestGame.Do("tick 2");
		// Leaving the wreck removes it, credits 250 to L3 and moves the beacon from z -20 to 20 by
		// 2.1 seconds later.
		Assert.False(Active("Wreck"));
		Assert.True(Flag("wreckGone"));
		Assert.Equal(250, Ship.FindLevelDataByTag("L3").resourcesCollected);
		Assert.Equal(-20f, Host.Find("Beacon").transform.position.z);
		TestGame.Do("wait 2.1");
		Assert.Equal(20f, Host.Find("Beacon").transform.position.z);

		TestGame.Do("pointer -10 -20");
		WaitFor(() => Telling, 10f);
		Assert.True(Flag("intro"));
		Assert.False(CombatController.combatcontroller.IsPlayerCloaked());
		Tell();
		Assert.False(Flag("healed"));
		TestGame.Do("pointer 12 0");
		WaitFor(() => Flag("healed"), 20f);
		Assert.Equal(Ship.ShipHealth(), Ship.gameHealth);
	}

	[Fact]
	public void ATimerTheLevelsLootboxesAndACrackedRockSetTheirFlags()
	{
		Fly("L3");
		WaitFor(() => Telling, 1f);
		Tell();
		Assert.False(Flag("timerDone"));
		Assert.Equal(120f, LevelController.levelcontroller.sceneWidth);
		// The timer counts its 5 s on every frame from the intro's first frame.
		WaitFor(() => Flag("timerDone"), 5f);
		TestGame.Do("tick");
		// Worked trace: timerDone widens the scene from 120 to 200 and scales the boundary to
		// match; one lootbox leaves its flag unset, and the second sets it.
		Assert.Equal(200f, LevelController.levelcontroller.sceneWidth);
		Assert.Equal(200f, Host.Find("Boundary").transform.localScale.x);

		LootboxController.instance.AddLootbox("L3");
		TestGame.Do("tick");
		Assert.False(Flag("lootboxesFound"));
		LootboxController.instance.AddLootbox("L3");
		TestGame.Do("tick");
		Assert.True(Flag("lootboxesFound"));

		TestGame.Do("pointer 0 -22");
		WaitFor(() => Flag("coreCracked"), 5f);
		TestGame.Do("release");
		TestGame.Do("tick");
		Assert.Equal(24, LevelController.levelcontroller.maxAsteroids);
		Assert.True(UnityEngine.Object.FindObjectsOfType<Asteroid>().Count(a => !a.isScrapRoid) > 24);

		// A watcher without the other-flag option sets its flag once its object is off.
		var watch = new GameObject("TimerWatch").AddComponent<SetFlagWhenGODeactivated>();
		watch.flag = "healed"; watch.setFlagTo = true; watch.targetGO = Host.Find("Timer");
		TestGame.Do("tick");
		Assert.True(Flag("healed"));
	}

	[Fact]
	public void TheBossWakesNearItsLairAndItsDeathTellsTheLastChapterAndFinishesTheSector()
	{
		Fly("L3");
		WaitFor(() => Telling, 1f);
		Tell();
		Assert.Contains("Search the wreck to the west", Text("infoReadOut"));
		Assert.DoesNotContain("Defeat", Text("infoReadOut"));
		TestGame.Do("pointer 0 -5");
		WaitFor(() => Telling, 10f);
		Assert.True(Flag("intro"));
		Tell();
		Assert.Contains("Defeat the thing in the deep", Text("infoReadOut"));

		// Damage of 100000 with no source kills the boss, and L3 is marked finished only when its
		// last chapter has been told.
		Host.Find("Yama").GetComponent<Yama>().DoDamage(null, 100000f, DamageType.Normal);
		WaitFor(() => Telling, 5f);
		Assert.True(Flag("bossDead"));
		Assert.False(Ship.FindLevelDataByTag("L3").finishedLevel);
		Tell();
		Assert.True(Flag("levelEnd"));
		Assert.True(Ship.FindLevelDataByTag("L3").finishedLevel);
		Assert.DoesNotContain("Defeat", Text("infoReadOut"));
	}

	[Fact]
	public void ARestartAfterTheIntroDoesNotTellItAgainAndRedoesWhatTheLevelLoadUndid()
	{
		Fly("L3");
		WaitFor(() => Telling, 1f);
		Tell();
		TestGame.Do("pointer -30 -28");
		WaitFor(() => Telling, 8f);
		Tell();
		TestGame.Do("click Canvas RestartLevel");
		TestGame.Do("wait 1");
		// After restarting past the intro and wreck chapters, no story starts and the intro
		// trigger is off. The beacon is back on, and the timer's flag and 200 width are restored,
		// while intro is still unset.
		Assert.False(Telling);
		Assert.False(Active("IntroTrigger"));
		Assert.True(Active("Beacon"));
		Assert.True(Flag("timerDone"));
		Assert.Equal(200f, LevelController.levelcontroller.sceneWidth);
		Assert.False(Active("Timer"));
		Assert.False(Flag("intro"));
	}
}
