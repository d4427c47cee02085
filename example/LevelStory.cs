// A level's story: the story GUI with its frame widgets, the level's triggers and flag watchers, its story objectives
// and its end. The chapters come from src/Resources/Story/<levelTag>.xml; the flags from Data.Story.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameObject story;

	static T At<T>(string name, float x, float z, Action<T> init = null, GameObject parent = null, bool active = true) where T : Component
	{
		var c = B.Child<T>(parent ?? story, name, init, active);
		c.transform.position = new Vector3(x, 0f, z);
		return c;
	}
	static GameObject Point(string name, float x, float z, bool active = true)
	{
		var go = B.Obj(name, story, active);
		go.transform.position = new Vector3(x, 0f, z);
		return go;
	}
	/// <summary>An enemy placed in the level (a prop: it registers itself and no wave counts it).</summary>
	static BaseEnemy Placed(EnemyTypes type, string name, float x, float z, GameObject parent = null, bool active = true)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Enemy/" + type));
		go.name = name;
		go.transform.SetParent((parent ?? story).transform, false);
		go.transform.position = new Vector3(x, 0f, z);
		go.SetActive(active);
		var e = go.GetComponent<BaseEnemy>();
		e.propItem = true;
		return e;
	}
	/// <summary>An asteroid placed in the level.</summary>
	static GameObject Rock(string name, float x, float z)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(asteroidAsset);
		go.name = name;
		go.transform.position = new Vector3(x, 0f, z);
		return go;
	}
	/// <summary>A flag watcher: its flag and the state it waits for; off at the start when the flag is already there
	/// (a watcher whose work a level load undoes says otherwise).</summary>
	static T Watch<T>(string name, string flag, bool state, Action<T> init = null, GameObject parent = null, bool active = true) where T : BaseFlagWatcher
		=> B.Child<T>(parent ?? story, name, w => { w.flag = flag; w.triggerState = state; w.disableIfStateAtStart = true; init?.Invoke(w); }, active);
	static TriggerFlagStateStartStory StartStory(string name, string flag, bool state, string chapter, Action<TriggerFlagStateStartStory> init = null)
		=> Watch<TriggerFlagStateStartStory>(name, flag, state, t => { t.storyTag = chapter; init?.Invoke(t); });
	static StoryObjectiveData Objective(string text, string flag, string removeFlag)
		=> new StoryObjectiveData { Text = text, tagToWatch = flag, tagValue = true, removeTagWhen = removeFlag, removeTagValue = true };

	static partial void LevelStory(string scene, GameObject canvas)
	{
		var gui = B.Obj("StoryGui", canvas);
		B.Add<StoryGuiController>(gui, s =>
		{
			s.overlay = B.Child<Image>(gui, "overlay", i => i.enabled = false);
			s.leftFrame = B.Obj("leftFrame", gui, false);
			s.rightFrame = B.Obj("rightFrame", gui, false);
			s.textFrame = B.Obj("textFrame", gui, false);
			s.tapToContinue = B.Obj("tapToContinue", gui, false);
			s.textString = B.Child<TextMeshProUGUI>(s.textFrame, "StoryText").gameObject;
			s.leftAvatar = B.Child<Image>(s.leftFrame, "leftAvatar");
			s.leftFrameSpeaking = B.Child<Image>(s.leftFrame, "leftFrameSpeaking");
			s.leftFrameStatic = B.Obj("leftFrameStatic", s.leftFrame, false);
			s.rightAvatar = B.Child<Image>(s.rightFrame, "rightAvatar");
			s.rightFrameSpeaking = B.Child<Image>(s.rightFrame, "rightFrameSpeaking");
			s.rightFrameStatic = B.Obj("rightFrameStatic", s.rightFrame, false);
			s.active = Color.white; s.inactive = Color.gray;
			s.characterSprites = Enum.GetValues(typeof(StorySpeaker)).Cast<StorySpeaker>()
				.Select(p => new StoryGuiController.CharacterSprite { speaker = p, sprite = new Sprite { name = p.ToString() } }).ToArray();
		});

		var award = B.Obj("LootboxAward", canvas);
		B.Add<LootboxAwardGUIEnabler>(award, a =>
		{
			foreach (var n in new[] { "lootboxAwardGUI", "championsGUI", "huntersGUI", "objectiveMet", "boostReady" })
				typeof(LootboxAwardGUIEnabler).GetField(n).SetValue(a, B.Obj(n, award, false));
			a.statisticText = B.Child<TextMeshProUGUI>(a.objectiveMet, "statisticText", t => t.text = "<statistic> reached");
			a.pointsEarnedText = B.Child<TextMeshProUGUI>(a.objectiveMet, "pointsEarnedText", t => t.text = "+<points> points");
			a.boostPointsText = B.Child<TextMeshProUGUI>(a.boostReady, "boostPointsText", t => t.text = "+<points> points");
		});

		story = B.Obj("Story");
		var tag = Data.LevelFor(scene).leveltag;
		if (tag == "L1") StoryL1();
		if (tag == "L2") StoryL2(canvas);
		if (tag == "L3") StoryL3(canvas);
	}

	/// <summary>The level's objectives (the RU to mine, then the story objectives that the flags switch on, which do not
	/// hold the end back) and its end: the demo end screen.</summary>
	static void Ending(GameObject canvas, int ru, params StoryObjectiveData[] objectives)
	{
		var storyObjective = B.Add<StoryObjective>(story, o => o.storydone = true);
		var mining = (ResourceCollection)combat.objectives[0];
		mining.resourcesToCollect = ru;
		combat.objectives = new Objective[] { mining, storyObjective };
		combat.endingTriggers = new EndTrigger[] { B.Add<EndDemoTrigger>(story) };
		combat.bossDeathScreen = B.Obj("DemoEnd", canvas, false);
		B.Add<StoryObjectiveController>(story, c => c.objectiveText = objectives);
	}

	/// <summary>Ceres Belt: a derelict station east of the mothership tells its chapter when the ship comes near, moving
	/// the camera there; the told chapter is a checkpoint; the station's doors open for whatever comes close.</summary>
	static void StoryL1()
	{
		var station = Point("Station", 35f, 0f);
		var doors = new[] { -1f, 1f }.Select(x => At<automaticDoors>(x < 0 ? "DoorNorth" : "DoorSouth", 35f, -2f * x, d => d.openOffset = new Vector3(0f, 0f, -3f * x), station)).ToArray();
		B.Add<SphereCollider>(At<OpenDoorTrigger>("DoorTrigger", 35f, 0f, t => t.doors = doors, station).gameObject, c => { c.radius = 6f; c.isTrigger = true; });
		var trigger = At<StoryDistanceTrigger>("StationTrigger", 35f, 0f, t =>
		{
			t.triggerDistance = 15f; t.storyTrigger = "station";
			t.triggersToWatch = new StoryFlagWatcher[0];
			t.triggersToSet = new[] { new StoryFlagSetter { tag = "intro", setFlagTo = true } };
		});
		B.Add<DisableIfFlag>(trigger.gameObject, d => { d.flag = "intro"; d.triggerState = true; });
		Watch<StoryTriggerCamera>("StationCamera", "stationCam", true, c => { c.disableFollowScript = true; c.lerpCamera = true; c.lerpCameraTime = 1f; })
			.transform.position = new Vector3(35f, mainCamera.transform.position.y, 0f);
		Watch<StoryCheckpoint>("Checkpoint", "intro", true);
	}

	/// <summary>Vesta Reach: the intro gives the mining and delivery orders (four ore rocks lie west of the start), with
	/// their locks and objectives; the flags follow cargo, delivery and fuel; the delivery unlocks Pallas Deep; mined ore
	/// lets the waves come; a patrol, reinforcements, a guard and hunters are its set pieces; the mined RU end the mission.</summary>
	static void StoryL2(GameObject canvas)
	{
		Ending(canvas, 400,
			Objective("Load 100 t of ore", "intro", "cargoFull"),
			Objective("Deliver the ore to the mothership", "cargoFull", "delivered"),
			Objective("Refuel at the mothership", "cargoFull", "refueled"),
			Objective("Destroy the guard south-east", "spotted", "guardDead"));
		StartStory("IntroTrigger", "intro", false, "intro", t => { t.disableIfStateAtStart = false; t.disableIfOtherStateAtStart = true; });
		StartStory("CargoStory", "cargoFull", true, "cargoFull");
		for (int i = 0; i < 4; i++) Rock("OreRock" + (i + 1), -16f - 6f * i, -34f + 4f * (i % 2));
		Watch<DisallowRepairWhileFlagIsSet>("NoRepair", "intro", true);
		Watch<DisallowCargoDropWhileFlagIsSet>("NoDrop", "cargoFull", true);
		B.Child<SetFlagWhenCargoLevel>(story, "CargoWatch", w => { w.flag = "cargoFull"; w.setFlagTo = true; w.cargoPercentage = 0.05f; });
		B.Child<ResourceDeliveredWatcherFlagSetter>(story, "DeliveryWatch", w => { w.flagToSet = "delivered"; w.flagValue = true; w.resourceQuantity = 200; w.disableIfValueSetAtLevelStart = true; });
		B.Child<CargoEmptyWatcherFlagSetter>(story, "EmptyWatch", w => { w.flagToSet = "cargoEmptied"; w.flagValue = true; w.flagToWatch = "cargoFull"; w.flagToWatchValue = true; w.disableIfValueSetAtLevelStart = true; });
		var refuel = B.Child<RefueledWatcherFlagSetter>(story, "RefuelWatch", w => { w.flagToSet = "refueled"; w.flagValue = true; w.disableIfValueSetAtLevelStart = true; }, false);
		Watch<EnableObjectIfFlagSet>("RefuelOrders", "cargoFull", true, w => { w.enableObject = refuel.gameObject; w.disableIfStateAtStart = false; });
		Watch<UnlockNextLevel>("Unlock", "delivered", true, u => { u.levelTagToUnlock = "L3"; u.markCurrentLevelComplete = true; });

		// The scouts come once the ship has mined 300 RU; two of them down tell a chapter that calls the hunters.
		UnityEngine.Object.FindObjectOfType<ThreatSpawn>().blockSpawn = true;
		B.Child<ResourceWatcherFlagSetter>(story, "OreWatch", w => { w.flagToSet = "oreFound"; w.flagValue = true; w.resourceQuantity = 300; w.disableIfValueSetAtLevelStart = true; });
		Watch<EnableThreatSpawnOnFlagSet>("ThreatOn", "oreFound", true, w => w.disableIfStateAtStart = false);
		Watch<SetFlagWhenEnemiesDead>("ScoutWatch", "scoutsDead", true, w =>
		{
			w.setFlagTo = true; w.enemyCount = new[] { new SetFlagWhenEnemiesDead.EnemyDeath { type = EnemyTypes.ScoutShip, quantity = 2 } };
		});
		StartStory("ScoutStory", "scoutsDead", true, "scoutsDown");
		Watch<SetThreatBonusOnFlagSet>("HunterThreat", "huntersCalled", true, w => { w.bonusValue = 200; w.disableIfStateAtStart = false; });
		var hunters = B.Obj("Hunters", story, false);
		B.Add<HuntersInboundOnEnable>(hunters, h =>
		{
			h.minTimeToEnable = 2f; h.maxTimeToEnable = 3f;
			h.hunters = new[] { -1f, 1f }.Select(x => Placed(EnemyTypes.ScoutShip, "Hunter", 40f * x, -30f, hunters, false).gameObject).ToArray();
		});
		Watch<EnableObjectIfFlagSet>("CallHunters", "huntersCalled", true, w => { w.enableObject = hunters; w.disableIfStateAtStart = false; });

		// East of the start a scout patrols between two points until it sees the ship; then reinforcements head for
		// the mothership; a guard sits south-east.
		var patrol = Placed(EnemyTypes.ScoutShip, "Patrol", 30f, -40f);
		patrol.ignoreMovementAI = true;
		var points = new[] { Point("PatrolA", 30f, -40f), Point("PatrolB", 30f, -15f) };
		B.Add<WaypointMovement>(patrol.gameObject, w => { w.wayPointList = points.Select(p => p.transform).ToArray(); w.repeatWaypoints = true; w.enableAtTime = 1f; w.closeEnough = 1.5f; });
		B.Add<SetFlagOnLineOfSight>(patrol.gameObject, w => { w.flag = "spotted"; w.triggerState = true; w.disableIfStateAtStart = false; w.hitLayer = Mask("Player", "Asteroid"); w.Distance = 15f; });
		var template = Placed(EnemyTypes.ScoutShip, "Reinforcement", 45f, -30f, null, false);
		B.Add<EnemyMoveToLocationAfterSpawn>(template.gameObject);
		var reinforcements = Point("Reinforcements", 45f, -30f, false);
		B.Add<EnemyInstantiateSpawner>(reinforcements, w => { w.enemy = template.gameObject; w.setAITarget = true; w.locationAimingFor = mothership.transform; w.minDelay = 8f; w.maxDelay = 12f; w.initialDelay = 1f; });
		Watch<EnableObjectIfFlagSet>("CallReinforcements", "spotted", true, w => { w.enableObject = reinforcements; w.disableIfStateAtStart = false; });
		var guard = Watch<SetFlagIfEnemiesDead>("Guard", "guardDead", true);
		Placed(EnemyTypes.ScoutShip, "GuardShip", 25f, -55f, guard.gameObject).ignoreMovementAI = true;
	}

	/// <summary>Pallas Deep: after the intro, a wreck west of the start breaches the hull and lights a beacon when the ship
	/// comes near; leaving it salvages the wreck, moves the beacon and sets the level's resources; the repaired hull, a
	/// timer (which widens the range) and the level's two lootboxes (east of the start, there once the intro is told) set
	/// their flags; cracking the core rock north of the start fills a new asteroid field; a level loaded after the intro
	/// skips the timer; the story boss's waking ("intro", near its lair) and its death ("bossDead") tell their chapters;
	/// the last one marks the sector finished. The boss's drops cover the 10,000 RU that end the mission.</summary>
	static void StoryL3(GameObject canvas)
	{
		Ending(canvas, 10000,
			Objective("Search the wreck to the west", "told", "beaconLit"),
			Objective("Defeat the thing in the deep", "intro", "bossDead"));
		Watch<UnlockNextLevel>("Done", "levelEnd", true, u => { u.levelTagToUnlock = "L1"; u.markCurrentLevelComplete = true; });
		StartStory("IntroTrigger", "told", false, "intro", t => { t.disableIfStateAtStart = false; t.disableIfOtherStateAtStart = true; });
		StartStory("WreckStory", "nearWreck", true, "wreck", t => { t.setHealth = true; t.hullValue = 400f; });
		StartStory("BossWakes", "intro", true, "bossAwake");
		StartStory("BossStory", "bossDead", true, "bossDead");
		var wreck = Point("Wreck", -30f, -20f);
		var beacon = Point("Beacon", -30f, -20f, false);
		var point = Point("BeaconPoint", -30f, 20f);
		Watch<DistanceTriggerFlagSetter>("WreckNear", "nearWreck", true, d => { d.setFlagTo = true; d.distance = 10f; d.checkOtherFlag = true; d.otherflag = "told"; d.otherTriggerState = true; }, wreck);
		Watch<DistanceFromTriggerFlagSetter>("WreckFar", "leftWreck", true, d => { d.setFlagTo = true; d.distance = 20f; d.checkOtherFlag = true; d.otherflag = "nearWreck"; d.otherTriggerState = true; }, wreck);
		Watch<EnableObjectsIfFlagSet>("LightBeacon", "beaconLit", true, w => { w.enableObjects = new[] { beacon }; w.disableIfStateAtStart = false; });
		Watch<SetFlagWhenGOActivated>("BeaconWatch", "beaconOn", true, w => { w.targetGO = beacon; w.setFlagTo = true; });
		Watch<MoveObjectToPointOnFlagSet>("MoveBeacon", "leftWreck", true, w => { w.moveThis = beacon.transform; w.toThisPoint = point.transform; w.delay = 1f; w.disableIfStateAtStart = false; });
		Watch<DisableObjectsIfFlagSet>("Salvage", "leftWreck", true, w => { w.disableObjects = new[] { wreck }; w.disableIfStateAtStart = false; });
		Watch<SetFlagWhenGODeactivated>("WreckWatch", "wreckGone", true, w => { w.targetGO = wreck; w.setFlagTo = true; w.checkOtherFlag = true; w.otherflag = "told"; w.otherTriggerState = true; });
		Watch<SetLevelResourcesOnFlagSet>("SalvageValue", "wreckGone", true, w => w.LevelResourceValue = 250);
		Watch<SetFlagAfterTimeOnFlagSet>("Timer", "told", true, w => { w.flagToSetAfterTime = "timerDone"; w.setTimerFlagTo = true; w.time = 5f; });
		Watch<ExtendRangeOnFlagSet>("WiderRange", "timerDone", true, w => { w.range = 200f; w.disableIfStateAtStart = false; });
		Watch<SetFlagOnFullHealth>("HealthWatch", "healed", true, w => { w.healthpercentage = 1f; w.setFlagOnReaching = true; w.checkOtherFlag = true; w.otherflag = "beaconLit"; w.otherTriggerState = true; });
		Watch<SetFlagOnLootboxLevelCollected>("LootboxWatch", "lootboxesFound", true);
		// A resource registers as it comes on, so the pickups wait, off, until the level has started; a counted one then stays gone.
		var lootboxes = B.Obj("Lootboxes", story, false);
		var places = new[] { new Vector3(30f, 0f, -30f), new Vector3(40f, 0f, -20f) };
		for (int i = 0; i < places.Length; i++)
			UnityEngine.Object.Instantiate((GameObject)Resources.Load("Resource/Lootbox"), places[i], Quaternion.identity, lootboxes.transform).name = "Lootbox" + (i + 1);
		Watch<EnableObjectsIfFlagSet>("LootboxesOn", "told", true, w => { w.enableObjects = new[] { lootboxes }; w.disableIfStateAtStart = false; });
		B.Add<SetFlagOnAsteroidExplosion>(Rock("CoreRock", 0f, -22f), w => { w.flag = "coreCracked"; w.setFlagToOnDeath = true; w.disableIfStateAtStart = true; w.triggerState = true; });
		Watch<GenerateRandomAsteroidsWhenFlagSet>("NewField", "coreCracked", true, w => w.maximumAsteroids = 24);
		B.Child<SetFlagOnStartCheck>(story, "StartCheck", c =>
		{
			c.flags = new[] { new SetFlagOnStartCheck.FlagSet { flagToCheck = "told", stateOfFlag = true } };
			c.FlagToSet = "timerDone"; c.stateToSetFlagTo = true;
		});
	}
}
