// A mission's level scene: the ship, the combat and HUD controllers, the mothership at the origin with its docks, the
// boundary, radar, dock arrows, camera and pause screen. The other parts of a mission come from the hooks at the end.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static GameObject ship, canvas, mothership, mainCamera;
	public static CombatController combat;

	/// <summary>The index of a named layer, naming the next free one (from 8) the first time.</summary>
	public static int Layer(string name)
	{
		// Returns the layer's existing index when the name is already known, and only otherwise
		// claims a slot, so repeated calls with one name keep giving one index.
		int i = LayerMask.NameToLayer(name);
		if (i >= 0) return i;
		// Range(8, 24) covers layers 8 to 31; the first one with an empty name is taken, so if 8
		// and 9 are named, a new name gets 10. When all 24 are named, First throws
		// InvalidOperationException.
		i = Enumerable.Range(8, 24).First(l => string.IsNullOrEmpty(LayerMask.names[l]));
		LayerMask.names[i] = name;
		return i;
	}
	/// <summary>
	/// Shift binds tighter than OR, so each name adds the bit 1 &lt;&lt; layer: a name on layer 10
	/// adds 1024. A repeated name adds nothing new, and no names give 0. Because Layer names free
	/// slots as it goes, the order of first use decides the numbers.
	/// </summary>
	public static LayerMask Mask(params string[] names) => names.Aggregate(0, (m, n) => m | 1 << Layer(n));

	/// <summary>
	/// C# drops every call to a partial method that has no body, arguments included, so each of
	/// these hooks runs only where a body exists.
	/// </summary>
	static partial void LevelWeapons(string scene, GameObject ship);
	static partial void LevelEnemies(string scene, GameObject ship);
	static partial void LevelStory(string scene, GameObject canvas);
	static partial void LevelHub(string scene, GameObject canvas);

	/// <summary>
	/// Passes false as the third argument to B.Obj, so that helper's other arguments stay as given.
	/// </summary>
	static GameObject Off(string name, GameObject parent) => B.Obj(name, parent, false);

	/// <summary>
	/// Fills the level controller's numbers, then builds the scene. The four hooks run last because
	/// they read the statics ship, canvas, mothership, combat and mainCamera set here, and look up
	/// the controllers created here.
	/// </summary>
	static partial void LevelContents(string scene, LevelController level)
	{
		level.sceneWidth = 120f; level.fuelUsagePerSecond = 20f; level.levelResourceMultiplier = 1f; level.scrapResourceMultiplier = 1f;
		level.enemyStafeChangeTimerMin = 2f; level.enemyStafeChangeTimerMax = 5f;
		level.resourcePerAsteroid = 100; level.resourcePerScrapCache = 50;

		// A bare stand-in for each loaded weapon that no weapon prefab is registered for yet.
		foreach (var hp in ShipController.control.hardPoints)
			if (hp.currentWeaponType != WeaponType.Nothing && Resources.Load("Weapon/" + hp.currentWeaponType) == null)
				Engine.Prefab("Weapon/" + hp.currentWeaponType, () => new GameObject(hp.currentWeaponType.ToString()));
		B.Add<AudioController>(B.Obj("AudioController"), a =>
		{
			a.actionClips = new[] { new AudioClip("action", 60f) }; a.idleClips = new[] { new AudioClip("idle", 60f) }; a.stings = new[] { new AudioClip("sting", 2f) };
		});

		// The click plane under everything: the pointer's ray lands on it.
		B.Add<BoxCollider>(B.Obj("ClickPlane"), c => { c.size = new Vector3(1000f, 0.1f, 1000f); c.center = new Vector3(0f, -1f, 0f); }).gameObject.layer = Layer("Mesh");
		B.Add<AstarPath>(B.Obj("AStar"));

		// The objective first, so that it counts before the combat controller reads it.
		var objective = B.Add<ResourceCollection>(B.Obj("Objectives"), o => o.resourcesToCollect = 10000);

		ship = B.Obj("Ship");
		// The Player layer is one of the two layers in WeaponControl's combinedMask.
		ship.tag = "Player"; ship.layer = Layer("Player");
		// Starts 30 units south of the mothership, which sits at the origin.
		ship.transform.position = new Vector3(0f, 0f, -30f);
		B.Add<SetStaticShipObject>(ship);
		B.Add<Rigidbody>(ship, r => { r.mass = 100f; r.drag = 2.5f; r.angularDrag = 4f; r.useGravity = false; });
		B.Add<SphereCollider>(ship, c => c.radius = 1f);
		// Added before MoveTowards and WeaponSwapInGame, whose init lambdas fetch it with
		// GetComponent<Animator>().
		B.Add<Animator>(ship);
		B.Add<MoveTowards>(ship, m =>
		{
			m.fuelEmptySpeedPenaltyPercentage = 0.3f; m.dashEffectTime = 0.5f; m.dashFuelUsage = 500f;
			m.audioStopTime = 0.5f; m.audioTurnStopTime = 0.3f; m.BoatAnimator = ship.GetComponent<Animator>();
		});
		B.Add<MovementControl>(ship, m =>
		{
			m.MeshLayer = Mask("Mesh"); m.AsteroidLayer = Mask("Asteroid"); m.ResourceLayer = Mask("Resource");
			m.dashMovementTime = 0.3f; m.asteroidAimTime = 0.5f;
		});
		B.Add<ShipGraphics>(ship, g =>
		{
			g.hullSparkWarning = Off("hullSparkWarning", ship); g.hullSmokeWarning = Off("hullSmokeWarning", ship); g.stunParticles = Off("stunParticles", ship);
			g.stunFlicker = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		});
		B.Add<PlayerShieldHit>(ship);
		B.Add<PlayerDiedAnimation>(ship, d =>
		{
			d.explosion = Off("explosion", ship); d.slowDownTime = 1f; d.timeScale = 0.3f; d.deathPitch = 0.3f; d.showDeathScreen = 0.6f;
		});
		var hardpoints = B.Obj("Hardpoints", ship);
		// Builds one Hardpoint per entry of the same list the weapon loop above walks, named by
		// that entry's tag.
		foreach (var hp in ShipController.control.hardPoints)
			B.Child<Hardpoint>(hardpoints, hp.hardpointtag, h => { h.hardpointTag = hp.hardpointtag; h.weapType = hp.currentWeaponType; h.hardpointFriendlyName = hp.friendlyName; });
		// Created now, but its ArrowController is added further down, once the mothership and dock
		// transforms it points at exist.
		var arrows = B.Obj("DockArrows", ship);
		B.Add<WeaponSwapInGame>(ship, w =>
		{
			w.weaponSwap = KeyCode.L; w.jiggleTrigger = "Jiggle"; w.shipAnimator = ship.GetComponent<Animator>();
			// The manager goes on the ship and is also kept as the swap component's
			// loadoutManager. Each of the two loadouts lists four weapons.
			w.loadoutManager = B.Add<LoadoutManager>(ship, l => l.loadouts = new[]
			{
				new Loadout { name = "Lasers", loadoutitems = new[] { WeaponType.Laser1, WeaponType.MiningLaser1, WeaponType.TractorBeam1, WeaponType.Laser1 } },
				new Loadout { name = "Mass", loadoutitems = new[] { WeaponType.MassAccel1, WeaponType.MiningLaser1, WeaponType.TractorBeam1, WeaponType.MassAccel1 } },
			});
			w.loadoutManager.inGameSwitch = true;
		});

		B.Add<WeaponControl>(B.Obj("WeaponControl"), w =>
		{
			// combinedMask holds both the Asteroid and the Player bits, while asteroidOnlyMask
			// holds the Asteroid bit alone.
			w.hardpointList = hardpoints; w.combinedMask = Mask("Asteroid", "Player"); w.asteroidOnlyMask = Mask("Asteroid");
			w.asteroidSelectionRing = B.Child<AsteroidSelectionRing>(w.gameObject, "SelectionRing");
		});
		combat = B.Add<CombatController>(B.Obj("CombatController"), c =>
		{
			c.OutOfBoundsTotalhealthPercentagePerSecond = 0.1f; c.OutOfBoundsDamageTime = 2f;
			c.resourcePercentagePerSecond = 0.5f; c.fuelPercentPerSecond = 0.25f; c.healthPercentPerSecond = 0.2f;
			// A single objective here; the story hook reads element 0 back as this
			// ResourceCollection and may replace the array.
			c.objectives = new Objective[] { objective };
		});
		B.Add<EffectsController>(B.Obj("EffectsController"));
		B.Add<EnemyController>(B.Obj("EnemyController"));
		B.Add<ResourceController>(B.Obj("ResourceController"), r => r.asteroidMask = Mask("Asteroid"));
		B.Add<ThreatSpawn>(B.Obj("ThreatSpawn"), t => { t.minimumSpawnRadius = 20f; t.maximumSpawnRadius = 30f; t.spawnDistanceFromBase = 25f; });

		// The mothership sits at the origin (the radar's station and the boundary's centre): cargo dock west, fuel dock east.
		mothership = B.Obj("Mothership");
		// An 8 by 8 footprint, so the turret corners at plus or minus 4 set in LevelWeapons land
		// on its edges.
		B.Add<BoxCollider>(mothership, c => c.size = new Vector3(8f, 4f, 8f));
		var resourceDock = B.Obj("ResourceDock", mothership);
		// The docks lie 12 units to each side of the origin.
		resourceDock.transform.position = new Vector3(-12f, 0f, 0f);
		// Kept so the PlayerDockShip on this same dock can be handed this tractor.
		var tractor = B.Add<TractorPlayerShip>(resourceDock, t => t.force = 20f);
		B.Add<SphereCollider>(resourceDock, c => c.radius = 8f);
		var fuelDock = B.Obj("FuelDock", mothership);
		fuelDock.transform.position = new Vector3(12f, 0f, 0f);
		// The fuel dock's sphere is a trigger, while the cargo dock's sphere above is solid.
		B.Add<SphereCollider>(fuelDock, c => { c.radius = 5f; c.isTrigger = true; });
		B.Add<MothershipDockPointer>(B.Obj("DockPointer", mothership), p => p.lookTarget = ship.transform);

		var bounds = B.Obj("Boundary");
		B.Add<MeshRenderer>(bounds);
		B.Add<SphereCollider>(bounds, c => { c.radius = 1f; c.isTrigger = true; });
		B.Add<Boundary>(bounds, b => { b.levelController = level; b.displayDistance = 20f; });

		mainCamera = B.Obj("MainCamera");
		mainCamera.tag = "MainCamera";
		// Places the camera 40 units straight above the ship's start, at (0, 40, -30).
		mainCamera.transform.position = ship.transform.position + new Vector3(0f, 40f, 0f);
		B.Add<Camera>(mainCamera);
		B.Add<CameraFollow>(mainCamera, f => f.isMainCamera = true);
		B.Add<EZCameraShake.CameraShaker>(mainCamera);
		B.Add<FPSCounter>(mainCamera);
		B.Add<FollowPlayer>(B.Obj("Starfield"), f => f.target = ship.transform);

		canvas = B.Obj("Canvas");
		var hud = B.Obj("HUD", canvas);
		B.Add<GuiController>(canvas, g =>
		{
			g.shieldWarningPercentage = 0.25f; g.hullSparkWarningPercentage = 0.3f; g.hullSmokeWarningPercentage = 0.15f; g.fuelWarningPercentage = 0.2f;
			g.healthWarningFlash = 0.25f; g.messageTime = 1f; g.resourceTime = 1.5f; g.dropoffDisplayTimer = 2f; g.cargoFullTime = 2f; g.waveTime = 3f;
			g.shieldFlasher = B.Child<ShieldFlasher>(hud, "ShieldFlasher", s => { s.damageCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f); s.decayRate = 1f; s.flasherColor = Color.cyan; });
			// Looks up public fields by exact, case-sensitive name. If a name matches no field,
			// GetField returns null and SetValue throws.
			foreach (var n in new[] { "shieldWarning", "fuelWarning", "healthWarning", "outofBoundsText", "ResourcePickup", "waveWarning" })
				typeof(GuiController).GetField(n).SetValue(g, Off(n, hud));
			// The cargo and drop-off widgets each get their own Animator.
			g.cargoFull = Off("cargoFull", hud); B.Add<Animator>(g.cargoFull);
			g.dropOffGO = Off("dropOffGO", hud); B.Add<Animator>(g.dropOffGO);
			g.DeathScreenGO = Off("DeathScreen", canvas);
			g.GUI3GO = B.Obj("GUI3", hud);
			g.returnToBaseGO = B.Obj("ReturnToBase", hud);
			// Only the HUD is listed, so the story GUI and other canvas children are not part of
			// this list.
			g.disableInsideMothership = new[] { hud };
		});
		B.Add<CnControls.SimpleJoystick>(B.Obj("Joystick", canvas));
		B.Add<PauseMenu>(canvas, p => p.pauseMenu = Off("PauseMenu", canvas));
		B.Add<RadarController>(B.Obj("Radar"), r => { r.RadarLevel = 1; r.radarDiameter = 15f; r.repeatUpdate = 0.1f; r.closeDistance = 20f; r.farDistance = 100f; r.closeScale = 1f; r.farScale = 0.5f; });
		B.Add<ArrowController>(arrows, a =>
		{
			a.target = mothership.transform; a.fuelTarget = fuelDock.transform; a.resourceTarget = resourceDock.transform;
			a.distance = 100f; a.minimumDistance = 15f; a.arrowDistance = 4f;
			a.resourceArrow = Off("resourceArrow", arrows); a.fuelArrow = Off("fuelArrow", arrows);
		});


		// One screen is shared by the cargo dock and its dockText child; the fuel dock gets its
		// own FuelScreen.
		var dockScreen = Off("DockScreen", canvas);
		B.Add<PlayerDockShip>(resourceDock, d =>
		{
			d.attachedTractor = tractor; d.dockScreen = dockScreen; d.dockType = DockType.Resource;
			d.dockText = B.Child<Text>(dockScreen, "dockText");
			d.resourceTransferText = "Transferring cargo"; d.resourceFinishTransferText = "Cargo delivered";
			// Activates inside 6 units and needs 12 to re-arm, so the ship has to pull clearly
			// away before it can dock again.
			d.distanceToActivate = 6f; d.distanceToReactivate = 12f; d.rangeTime = 0.5f; d.undockingTime = 1f; d.resouceTransferEnableTime = 0.5f;
		});
		B.Add<PlayerMotherShipTransfer>(fuelDock, d =>
		{
			d.dockScreen = Off("FuelScreen", canvas); d.dockType = DockType.Fuel; d.rangeTime = 0.5f;
			d.resourceTransferText = "Refuelling"; d.resourceFinishTransferText = "Tanks full";
		});

		// The order matters: the weapons hook builds the effects and sub-systems, and the story
		// hook then rewires the combat controller's objectives and end.
		LevelWeapons(scene, ship);
		LevelEnemies(scene, ship);
		LevelStory(scene, canvas);
		LevelHub(scene, canvas);
	}
}
