// Enemies and bosses: the Enemy/<EnemyTypes> prefabs built with the game's enemy classes and their projectiles, and a
// level's enemy parts: the enemy pool, the threat waves, the wave launcher's keys, ramming, the generator boss (Level1)
// and the story boss with its weapons (Level3). Animation clips are their registered events and curve values.
using System;
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	/// <summary>
	/// A single array instance, shared as fireSoundClips by the scout prefab and by every boss
	/// weapon built through BossGun.
	/// </summary>
	static readonly AudioClip[] enemyClips = { new AudioClip("enemy", 1f) };

	/// <summary>An enemy's projectile: a trigger on the enemy projectile layer that hits the ship when close.</summary>
	static GameObject EnemyShot<T>(string name, int damage, float speed, Action<T> init = null) where T : BaseEnemyProjectile => Engine.Prefab(null, () =>
	{
		// The layer is set before the components are added. B.Add runs each init and then fills
		// any Object fields still null with placeholder children.
		var go = B.Obj(name); go.layer = Layer("EnemyProjectile");
		B.Add<SphereCollider>(go, c => { c.radius = 0.5f; c.isTrigger = true; });
		B.Add<T>(go, p =>
		{
			// Every enemy shot lives 4 seconds and starts its hit check at distance 2, and point
			// defense can destroy it.
			p.damage = damage; p.speed = speed; p.timeToLive = 4f; p.startCheckColliderHitDistance = 2f; p.hitEffectTag = "EnemyHit"; p.hitEffectEmit = 5;
			// The caller's init runs last so it can add to or override these defaults; the flame
			// ball uses it to add a kinematic Rigidbody to its own shot.
			p.pointDefenseCanKill = true; init?.Invoke(p);
		});
		return go;
	});

	/// <summary>The prefab Enemy/type: a rigidbody, a collider on the enemy layer, its mover (A* agent or SimpleAI) and T.</summary>
	static void Enemy<T>(EnemyTypes type, float health, float range, bool simpleAI, Action<T> init) where T : BaseEnemy =>
		Engine.Prefab("Enemy/" + type, () =>
		{
			// The prefab path is "Enemy/" plus the type's name, for example "Enemy/ScoutShip".
			var go = B.Obj(type.ToString()); go.tag = "Enemy"; go.layer = Layer("Enemy");
			B.Add<Rigidbody>(go, r => { r.useGravity = false; r.mass = 0.5f; r.drag = 1f; r.angularDrag = 4f; });
			// The sphere collider is kept so that it can be handed to the enemy's collider field
			// below.
			var col = B.Add<SphereCollider>(go, c => c.radius = 1f);
			// With simpleAI the enemy gets a Seeker and a SimpleAI that stops at its firing range
			// and is blocked by the asteroid layer. Otherwise it gets an AIPathAgent moving at
			// speed 5.
			if (simpleAI)
			{
				B.Add<Seeker>(go);
				B.Add<SimpleAI>(go, a => { a.stopWhenClose = true; a.stoppingDistance = range; a.stopBlockLayer = Mask("Asteroid"); a.turningSpeed = 3f; a.repathTime = 1f; });
			}
			else B.Add<AIPathAgent>(go, a => { a.speed = 5f; a.endReachedDistance = 1f; });
			// Shared defaults are set first and init(e) runs last, so per-type values win. The
			// IonFrigate's timeBetweenShots of 4 replaces 1.5, and its maxLookAtRotationDelta of 5
			// replaces 180.
			B.Add<T>(go, e =>
			{
				e.typeOfEnemy = type; e.startHealth = health; e.collider = col; e.despawnDistance = 70f;
				e.spawnTime = 1f; e.originalScale = Vector3.one; e.spawnScale = Vector3.one * 0.2f; e.deathTimer = 1.5f;
				// The chained assignment gives both deathEffectTag and debrisEffectString the same
				// "EnemyExplosion" tag.
				e.deathEffectTag = e.debrisEffectString = "EnemyExplosion"; e.deathEffectEmit = 10; e.baseTurretTargetting = 1; e.baseturretDamage = 10f;
				// firingRange comes from the range argument, the same value used as SimpleAI's
				// stopping distance.
				e.timeBetweenShots = 1.5f; e.projectileQuantity = 3; e.firingRange = range; e.blockingLayer = Mask("Asteroid"); e.shipLayer = Mask("Player");
				e.fleePercentage = 0.3f; e.fleeDistance = 15f; e.rotationEpsilon = 2f; e.maxLookAtRotationDelta = 180f;
				init(e);
			});
			return go;
		});

	/// <summary>
	/// The enemy type and the component class are chosen separately; the ScoutShip prefab, for
	/// instance, carries DummyTarget.
	/// </summary>
	static partial void RegisterEnemyPrefabs()
	{
		Enemy<DummyTarget>(EnemyTypes.ScoutShip, 60f, 12f, false, e => { e.projectile = EnemyShot<ScoutProjectile>("ScoutShot", 20, 15f); e.strafeForce = 2f; e.fireSoundClips = enemyClips; });
		// LightAttack is the only regular enemy here besides CapitalShip that moves with SimpleAI,
		// stopping 10 from its target.
		Enemy<BasicEnemyBehavior>(EnemyTypes.LightAttack, 100f, 10f, true, e => e.projectile = EnemyShot<ScoutProjectile>("FighterShot", 25, 15f));
		Enemy<IonFrigate>(EnemyTypes.IonFrigate, 250f, 14f, false, e =>
		{
			e.damage = 80f; e.firingTime = 2.5f; e.damageStartTime = 0.8f; e.damageDistance = 20f; e.playerLayer = Mask("Player");
			e.hitEffectTag = "EnemyHit"; e.hitEffectEmit = 3; e.maxLookAtRotationFiring = 20f; e.maxLookAtRotationDelta = 5f; e.timeBetweenShots = 4f;
		});
		Enemy<CapitalShip>(EnemyTypes.CapitalShip, 600f, 14f, true, e =>
		{
			e.projectile = EnemyShot<ScoutProjectile>("CapitalShot", 40, 12f); e.strafeForce = 1f;
			// The W2 fields give the capital ship a second weapon: a stun shot with damage 1, two
			// per volley, every 5 seconds.
			e.W2Projectile = EnemyShot<StunProjectile>("CapitalStun", 1, 10f); e.W2ProjectileQuantity = 2; e.W2TimeBetweenShots = 5f;
		});
	}

	/// <summary>
	/// Every wave gets a maximumSpawnThreatLevel of 1000 and a waveTime range of 20 to 40.
	/// firstWave fills waveTime. waveGivesReward is true only when maxRes is above 0, so the
	/// generator guard wave, which leaves both at 0, gives no reward.
	/// </summary>
	static ThreatWave Wave(string name, EnemyTypes type, float minThreat, int minQ, int maxQ, float firstWave, int minRes = 0, int maxRes = 0) => new ThreatWave
	{
		name = name, typeOfEnemy = type, minimumThreatLevel = minThreat, maximumSpawnThreatLevel = 1000f, minimumQuantity = minQ, maximumQuantity = maxQ,
		maximumSpawnTime = 1f, minimumSpawnTime = 0.3f, waveTimeMin = 20f, waveTimeMax = 40f, waveTime = firstWave,
		waveGivesReward = maxRes > 0, minThreatResources = minRes, maxThreatResources = maxRes, minEnemiesToSplit = 1, maxEnemiesToSplit = 2,
	};

	/// <summary>
	/// FindObjectOfType returns null when the scene has no ThreatSpawn; threatBonus would then
	/// throw a NullReferenceException.
	/// </summary>
	static partial void LevelEnemies(string scene, GameObject ship)
	{
		// Ramming: the ship's hull damages the enemies it hits fast enough.
		var ram = B.Add<Ramming>(ship, r => { r.damage = 100; r.minimumVelocity = 1f; r.maximumVelocity = 6f; r.damageCurve = AnimationCurve.Linear(0f, 0.2f, 1f, 1f); });
		// The RammingCollider points at the Ramming added just above on the same ship.
		B.Add<RammingCollider>(ship, r => r.rammingWeapon = ram);

		// The waves: a level's threat bonus starts the scouts; collected resources bring the heavier waves.
		var threat = Object.FindObjectOfType<ThreatSpawn>();
		threat.threatBonus = 50f;
		// The waves open at threat 0, 25, 100 and 300. The capital ship carries the largest reward
		// range, 20000 to 30000.
		threat.waves = new[]
		{
			Wave("Scouts", EnemyTypes.ScoutShip, 0f, 2, 3, 8f, 1000, 3000), Wave("Fighters", EnemyTypes.LightAttack, 25f, 1, 2, 30f, 1000, 3000),
			Wave("Ion frigates", EnemyTypes.IonFrigate, 100f, 1, 2, 10f, 2000, 4000), Wave("Capital ship", EnemyTypes.CapitalShip, 300f, 1, 1, 10f, 20000, 30000),
		};
		B.Add<EnemyPoolController>(B.Obj("EnemyPool"));
		// KeyCode.Alpha1 + i gives Alpha1 to Alpha4 for wave indices 0 to 3, so keys 1 to 4 launch
		// the four waves above. The fifth wave that GeneratorBoss appends gets no key.
		B.Add<WaveLauncher>(B.Obj("WaveLauncher"), w => w.waveControl = Enumerable.Range(0, 4).Select(i => new WaveToBeLaunched { waveIndex = i, keyCodeRef = KeyCode.Alpha1 + i }).ToArray());

		// Level1 gets the generator boss and Level3 the story boss; any other scene, Level2
		// included, gets neither.
		if (scene == "Level1") GeneratorBoss(threat);
		if (scene == "Level3") StoryBoss();
	}

	/// <summary>The generator boss: when every objective is complete its warning, countdown and arrival run; its death ends the demo.</summary>
	static void GeneratorBoss(ThreatSpawn threat)
	{
		// A boss wave never spawns by threat: it sizes the pool for the mobs the boss spawns.
		threat.waves = threat.waves.Append(Wave("Generator guard", EnemyTypes.ScoutShip, 0f, 4, 4, 0f)).ToArray();
		// Last() is the wave appended on the line above, so this line must follow the Append.
		threat.waves.Last().isBossWave = true;

		// The root starts inactive and is handed to BossSpawn as bossTransform. The core sits 15
		// units back on z from it.
		var root = B.Obj("Generator", null, false);
		var core = B.Obj("Core", root); core.tag = "Enemy"; core.layer = Layer("Enemy");
		core.transform.localPosition = new Vector3(0f, 0f, -15f);
		B.Add<Rigidbody>(core, r => { r.useGravity = false; r.mass = 50f; });
		var col = B.Add<SphereCollider>(core, c => c.radius = 3f);
		var anim = B.Add<Animator>(core);
		// The spray clip runs phase 1 then the faster phase 2; the dash clip carries the core across and back; the death clip ends on triggerDeath.
		anim.AddClipEvent("Spray", 0.5f, "phase1", true); anim.AddClipEvent("Spray", 2f, "phase1", false);
		anim.AddClipEvent("Spray", 2f, "phase2", true); anim.AddClipEvent("Spray", 3.5f, "phase2", false);
		// The core moves at +30 on z from 0.3 s and at −30 from 1.3 s, one second each way, and
		// stops at 2.3 s, so it ends about where it began.
		anim.AddClipEvent("DashAttack", 0.3f, "velocity", new Vector3(0f, 0f, 30f)); anim.AddClipEvent("DashAttack", 1.3f, "velocity", new Vector3(0f, 0f, -30f));
		anim.AddClipEvent("DashAttack", 2.3f, "velocity", Vector3.zero);
		anim.AddClipEvent("Death", 2f, "triggerDeath", true);
		// One shot prefab serves as both projectile and aimedAttackProjectile.
		var shot = EnemyShot<BossProjectile>("GeneratorShot", 10, 14f);
		B.Add<BossScript>(core, b =>
		{
			b.startHealth = 600f; b.collider = col; b.baseTurretTargetting = 5; b.baseturretDamage = 100f; b.bossAnimator = anim; b.deathEffectTag = "EnemyExplosion";
			b.landingTime = 3f; b.idleTime = 2f; b.AimedAttackTime = 4f; b.DashAttackTime = 3f; b.SprayandPrayTime = 4f; b.restTime = 2f; b.spawningTime = 3f;
			// The three spawn arrays line up by index: entry 0 means two ScoutShips, spawned 0.5 s
			// apart.
			b.minSpawnRadius = 6f; b.maxSpawnRadius = 8f; b.SpawnEnemies = new[] { EnemyTypes.ScoutShip }; b.SpawnEnemyQuantity = new[] { 2 }; b.timeBetweenEnemies = new[] { 0.5f };
			// phase2CoolDown is half of phase1CoolDown, 0.15 against 0.3, which makes phase 2 the
			// faster spray.
			b.projectile = b.aimedAttackProjectile = shot; b.projectileQuantity = 10; b.phase1CoolDown = 0.3f; b.phase2CoolDown = 0.15f;
			b.sprayFirePoint = B.Obj("SprayPoint", core).transform; b.aimedQuantityOfShots = 5; b.aimedTimeBetweenShots = 0.5f; b.dashDamage = 100f;
			// The health bar is an inactive child of the level's canvas.
			b.rotationEpsilon = 1f; b.maxLookAtRotationDelta = 90f; b.bossHealthBar = B.Obj("BossHealthBar", canvas, false);
		});

		var spawn = B.Obj("BossSpawn");
		// The warning, intro and death screens are inactive children of the canvas, and bossText
		// sits under bossScreen.
		var bossSpawn = B.Add<BossSpawn>(spawn, s =>
		{
			s.bossWarningTime = 3f; s.bossIntroTime = 5f; s.bossBoundarySize = 40f; s.bossTransform = root.transform;
			s.uiBossWarning = B.Obj("BossWarning", canvas, false); s.bossScreen = B.Obj("BossScreen", canvas, false);
			s.bossText = B.Child<Text>(s.bossScreen, "bossText"); s.bossDeathScreen = B.Obj("BossDeathScreen", canvas, false);
			s.bossRecharger = B.Obj("BossRecharger", null, false);
		});
		// Both ending arrays on the CombatController are replaced, not extended. BossSpawn becomes
		// the only ending event, and an EndDemoTrigger on the same spawn object becomes the only
		// trigger.
		var combat = Object.FindObjectOfType<CombatController>();
		combat.endingEvents = new EndEvent[] { bossSpawn };
		combat.endingTriggers = new EndTrigger[] { B.Add<EndDemoTrigger>(spawn) };
	}

	/// <summary>The story boss: it starts on its flag, fights with its weapons, shows its health bar, and its death sets its flag.</summary>
	static void StoryBoss()
	{
		var bar = B.Obj("BossBar", canvas, false);
		// The GuiController's objective sliders are replaced by a single slider on the inactive
		// boss bar.
		Object.FindObjectOfType<GuiController>().objectiveSliders = new[] { B.Add<ObjectiveSlider>(bar) };
		var yama = B.Obj("Yama"); yama.tag = "Enemy"; yama.layer = Layer("Enemy");
		yama.transform.position = new Vector3(0f, 0f, 50f);
		// The boss wakes when the ship comes within 70 of its lair while it lives.
		B.Add<DistanceTriggerFlagSetter>(B.Obj("YamaLair", yama), f =>
		{ f.flag = "intro"; f.setFlagTo = true; f.distance = 70f; f.checkOtherFlag = true; f.otherflag = "bossDead"; });
		B.Add<Rigidbody>(yama, r => { r.useGravity = false; r.mass = 20f; r.drag = 1f; r.angularDrag = 2f; });
		var col = B.Add<SphereCollider>(yama, c => c.radius = 3f);
		// Path search and movement are switched off on the agent; speed and rotationSpeed are
		// given to Yama separately below.
		B.Add<AIPathAgent>(yama, a => { a.canMove = a.canSearch = false; a.endReachedDistance = 6f; });
		var anim = B.Add<Animator>(yama);
		// The Death clip calls YamaFinish 2 s in. Yama's deathAnimationTrigger uses the same
		// "Death" name.
		anim.AddClipEvent("Death", 2f, "YamaFinish");
		// Each weapon is a child object built by BossGun: its shared defaults are set first and
		// its init second. The whole array is then handed to Yama.
		var weapons = new BossWeapon[]
		{
			BossGun<BossStunWeapon>(yama, "StunGun", 20f, w =>
			{
				w.shotsToFirePerActivation = 2; w.stunFireChance = 0.02f; w.FireTime = 6f; w.projectileFireTime = 1f;
				// projectilesRequired matches shotsToFirePerActivation at 2.
				w.projectileObject = EnemyShot<StunProjectile>("YamaStun", 4, 16f); w.projectileNeedsInstantiation = true; w.projectilesRequired = 2;
			}),
			BossGun<BossStunTeleport>(yama, "StunTeleport", 60f, w => { w.distanceFromPlayer = 6f; w.teleportEffectString = "BossTeleport"; w.teleportEffectEmitQuantity = 5; }),
			BossGun<BossFlameThrower>(yama, "FlameThrower", 12f, w => { w.damagePerSecond = 400f; w.FlameThrowerAngle = 40f; w.damageSpikes = 5; w.blockedBy = Mask("Player"); w.projectileFireTime = 2f; }),
			BossGun<BossFlamePulse>(yama, "FlamePulse", 30f, w =>
			{
				w.activationChance = 0.05f; w.pushForce = 30f; w.pushDistance = 8f; w.damage = 40f; w.pushForceCurve = AnimationCurve.Constant(0f, 1f, 1f);
				// Priority is 1 from distance 0 to 8, then drops to 0 at 8.01 and stays 0 beyond.
				// This matches the 8 of pushDistance: 5 gives 1 and 9 gives 0.
				w.priorityCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(8f, 1f), new Keyframe(8.01f, 0f)); w.FireTime = 3f;
			}),
			BossGun<BossFlameBallLauncher>(yama, "FlameBalls", 25f, w =>
			{
				// This weapon's constant 0.5 priority replaces the 0 that BossGun gives any weapon
				// that sets none.
				w.FireTime = 2f; w.priorityCurve = AnimationCurve.Constant(0f, 1f, 0.5f); w.projectileNeedsInstantiation = true; w.projectilesRequired = 3;
				// The Rigidbody is added inside the projectile's init, so it becomes part of that
				// shot prefab.
				w.projectileObject = EnemyShot<BossFlameBall>("FlameBall", 30, 8f, p =>
				{ p.speedOverTime = AnimationCurve.Constant(0f, 1f, 1f); B.Add<Rigidbody>(p.gameObject, r => { r.useGravity = false; r.isKinematic = true; }); });
			}),
			BossGun<BossRepairCharge>(yama, "RepairCharge", 80f, w => { w.chargeForce = 400f; w.FireTime = 4f; }),
			BossGun<BossEvasiveTeleport>(yama, "EvasiveTeleport", 60f, w => { w.avoidanceDistance = 3f; w.playerProjectileMask = Mask("PlayerProjectile"); w.teleportEffectString = "BossTeleport"; w.FireTime = 5f; }),
			BossGun<BossRandomTeleport>(yama, "RandomTeleport", 30f, w => { w.teleportChance = 0.005f; w.minimumRange = 10f; w.teleportEffectString = "BossTeleport"; w.FireTime = 5f; }),
		};
		B.Add<Yama>(yama, y =>
		{
			y.startHealth = 1200f; y.collider = col; y.baseTurretTargetting = 5; y.baseturretDamage = 100f; y.resourcesToDrop = 45000; y.deathEffectTag = "EnemyExplosion";
			y.weapons = weapons; y.speed = 3f; y.rotationSpeed = 2f; y.yamaAnimator = anim;
			y.deathAnimationTrigger = "Death"; y.deathRollForceMin = 5f; y.deathRollForceMax = 10f;
			// startFlag and setFlagOnDeath use the same two flags as the lair trigger above,
			// "intro" and "bossDead".
			y.startFlag = "intro"; y.setFlagOnDeath = "bossDead"; y.dieOnFlagSet = "bossDead";
		});
	}

	/// <summary>A boss weapon on a child of the boss, facing the boss's way.</summary>
	static T BossGun<T>(GameObject boss, string name, float range, Action<T> init) where T : BossWeapon =>
		B.Child<T>(boss, name, w => { w.Range = range; w.firingArc = 30f; w.FireTime = 1f; w.fireSoundClips = enemyClips; w.priorityCurve = AnimationCurve.Constant(0f, 1f, 0f); init(w); });
}
