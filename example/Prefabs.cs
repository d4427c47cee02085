// The prefabs the game loads with Resources.Load (Weapon/, Projectile/, Resource/<ore>, Subsystem/, Subsystem/DeployableTurret/)
// and the ones scene objects point at (asteroids, mines, the strike launcher, the mining drone), built with the game's
// own components and their fields as the prefab assets hold them. Also the project's layers and layer collision matrix.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The level's resources: type, value, cargo space, pool size, and whether it is scrap or a gem.</summary>
	public static readonly (ResourceType type, int value, float space, int pool, bool scrap, bool gem)[] LevelOre =
	{
		(ResourceType.iron, 10, 4f, 30, false, false), (ResourceType.copper, 25, 8f, 20, false, false),
		(ResourceType.gold, 60, 15f, 10, false, false), (ResourceType.ruby, 150, 5f, 5, false, true), (ResourceType.scrap, 15, 6f, 20, true, false),
	};
	/// <summary>
	/// Prefabs registered with a null path have no path to be found by, so they are reached through
	/// these fields, which RegisterMore fills.
	/// </summary>
	static GameObject asteroidAsset, scrapAsset, droneAsset, strikeLauncherAsset;
	/// <summary>
	/// Holds one mine prefab per level at index level - 1, so the level 1 mine is mineAssets[0].
	/// </summary>
	static GameObject[] mineAssets;

	static partial void RegisterEnemyPrefabs();

	/// <summary>
	/// Boot calls this after registering the scenes and before LootboxPrefabs, and its last step
	/// hands over to RegisterEnemyPrefabs.
	/// </summary>
	static partial void RegisterMore()
	{
		// The layer collision matrix: mines go off on enemies alone; the ship flies over the rocks.
		for (int i = 0; i < 32; i++) Physics.IgnoreLayerCollision(Layer("Mine"), i, i != Layer("Enemy"));
		Physics.IgnoreLayerCollision(Layer("Player"), Layer("Asteroid"));

		// One clip array is shared by every turret, every deployable turret and every mine below.
		var clips = new[] { new AudioClip("shot", 0.3f) };
		// Registers a weapon prefab at path and returns its T component. The shared BaseWeapon
		// fields are set first, with turretDamage always 10, and init runs after them, so an init
		// such as MiningBeam can overwrite any of them.
		T Turret<T>(string path, WeaponType w, BasicWeaponType b, float range, float cool, float fuel, int count, Action<T, GameObject> init) where T : BaseWeapon =>
			Engine.Prefab(path, () =>
			{
				var go = B.Obj(w.ToString());
				B.Add<T>(go, t =>
				{
					t.weaponType = w; t.basicWeaponType = b; t.range = range; t.coolDown = cool; t.fuelUsage = fuel; t.projectileCount = count; t.turretDamage = 10f;
					init(t, go);
				});
				return go;
			}).GetComponent<T>();
		// Adds the muzzle child half a unit ahead along the weapon's local z axis; each call makes
		// a new child, so an init that called it twice would get two barrels.
		Transform Barrel(GameObject go) { var t = B.Obj("barrel", go).transform; t.localPosition = new Vector3(0f, 0f, 0.5f); return t; }

		// The three laser tiers trade range against cooldown, from 14 units every 0.8 s up to 16
		// units every 0.5 s. Each fires the projectile of its own WeaponType, registered below
		// under Projectile/, and its firing and muzzle positions share one array.
		foreach (var (w, range, cool) in new[] { (WeaponType.Laser1, 14f, 0.8f), (WeaponType.Laser2, 15f, 0.6f), (WeaponType.Laser3, 16f, 0.5f) })
			Turret<LaserTurret>("Weapon/" + w, w, BasicWeaponType.PulseLaser, range, cool, 5f, 3, (t, go) =>
			{ t.projectileToFire = w; t.laserSoundClips = clips; t.firingPositions = t.muzzleEffectPositions = new[] { Barrel(go) }; t.FireAnimationName = "Fire"; });
		// Each row names the weapon, its basic type and the projectile it fires, which here is
		// always the weapon itself; the railgun reaches farthest, 18, and has the slowest
		// cooldown, 2.5 s.
		foreach (var (w, b, p, range, cool) in new[] { (WeaponType.MassAccel1, BasicWeaponType.MassAcc, WeaponType.MassAccel1, 15f, 1f),
			(WeaponType.MassAccel2, BasicWeaponType.MassAcc, WeaponType.MassAccel2, 16f, 0.8f), (WeaponType.Railgun1, BasicWeaponType.Railgun, WeaponType.Railgun1, 18f, 2.5f) })
			Turret<MassTurret>("Weapon/" + w, w, b, range, cool, 10f, 3, (t, go) =>
			{ t.projectileToFire = p; t.massFireSoundClips = clips; t.firingPositions = t.muzzleEffectPositions = new[] { Barrel(go) }; t.FireAnimationName = "Fire"; });
		Turret<PlasmaTurret>("Weapon/PlasmaPulse1", WeaponType.PlasmaPulse1, BasicWeaponType.Plasma, 14f, 1.5f, 15f, 3, (t, go) =>
		{ t.projectileType = WeaponType.PlasmaPulse1; t.laserSoundClips = clips; t.firePosition = Barrel(go); t.fireAnimationString = "Fire"; });
		// The missile fires from the barrel, and its launch effect is named by the tag
		// MissileLaunch with an emit count of 5.
		Turret<MissileTurret>("Weapon/Missile1", WeaponType.Missile1, BasicWeaponType.Missile, 18f, 2f, 20f, 3, (t, go) =>
		{ t.projectileType = WeaponType.Missile1; t.missileSoundClips = clips; t.fireposition = Barrel(go); t.missileEffectTag = "MissileLaunch"; t.missileEffectEmit = 5; t.fireAnimationString = "Fire"; });
		// The ion cannon fires no projectiles (count 0). Its beam line starts at the barrel and
		// grows from length 0 to 14, the cannon's range, over 0.3 s, and all three hit effects use
		// the IonHit tag with a count of 1 each.
		Turret<IonTurret>("Weapon/IonCannon1", WeaponType.IonCannon1, BasicWeaponType.IonBeam, 14f, 4f, 30f, 0, (t, go) =>
		{
			t.firePosition = t.ionLine = Barrel(go); t.ionGlowTag = t.ionSparkTag = t.ionDustTag = "IonHit"; t.ionGlowEmit = t.ionSparkEmit = t.ionDustEmit = 1;
			t.startLength = 0f; t.endLength = 14f; t.fullLengthTime = 0.3f; t.rotationSpeed = 4f; t.maxAnglePerSecond = 90f;
			t.FireTime = 1.5f; t.damagePerSecond = 120f; t.hitRadius = 0.5f; t.fireAnimationString = "Fire";
		});
		// Mining lasers reach 20 and get no cooldown or fuel of their own; MiningBeam then
		// replaces the shared turretDamage of 10 with 20 or 35.
		foreach (var (w, dmg) in new[] { (WeaponType.MiningLaser1, 20f), (WeaponType.MiningLaser2, 35f) })
			Turret<MiningLaser>("Weapon/" + w, w, BasicWeaponType.PulseLaser, 20f, 0f, 0f, 0, (t, go) => MiningBeam(t, go, dmg, Barrel(go)));
		// A tractor beam's reach is both its weapon range and its tractorRange: the level 2 beam
		// reaches 8 and pulls at 700, against 6 and 500 for level 1.
		foreach (var (w, reach, pull) in new[] { (WeaponType.TractorBeam1, 6f, 500f), (WeaponType.TractorBeam2, 8f, 700f) })
			Turret<TractorBeam>("Weapon/" + w, w, BasicWeaponType.PulseLaser, reach, 0f, 5f, 0, (t, go) => { t.tractorRange = reach; t.tractorPullSpeed = pull; t.catchRange = 1.2f; });

		// The mining drone: its movement on the root, the drone's miner on a child, as the turret spawns it.
		droneAsset = Engine.Prefab(null, () =>
		{
			var root = B.Obj("MiningDrone");
			B.Add<Rigidbody>(root, r => { r.useGravity = false; r.drag = 2f; });
			B.Add<SphereCollider>(root, c => c.radius = 0.3f);
			B.Add<DroneMovement>(root, m => { m.speed = 10f; m.turningSpeed = 4f; m.slowdownDistance = 3f; m.endReachedDistance = 1f; });
			var body = B.Obj("Drone", root);
			B.Add<MiningDrone>(body, d =>
			{
				d.Energy = 1000f; d.Range = 4f; d.detectionRange = 8f; d.shipMaximumOperationDistance = 12f; d.shipReturnDistanceReactivation = 6f;
				d.shipMaxSearchRange = 12f; d.activationAngle = 10f; d.roidLayer = Mask("Asteroid"); d.fireAnimationString = "Fire"; d.audioTime = 0.5f;
				// The pivot point and the firing point are the same child transform.
				d.pivotPoint = d.firingPoint = B.Obj("pivot", body).transform;
			});
			return root;
		});
		// The drone turret's builder reads droneAsset when it runs, so the field must already hold
		// the drone prefab, which the assignment just above ensures. Because MiningBeam accepts
		// this turret, MiningDroneTurret is a MiningLaser.
		Turret<MiningDroneTurret>("Weapon/MiningDrone1", WeaponType.MiningDrone1, BasicWeaponType.PulseLaser, 4f, 0f, 0f, 0, (t, go) =>
		{ MiningBeam(t, go, 15f, Barrel(go)); t.miningdrone = droneAsset; });

		// Projectiles: player projectiles carry the tag enemies test, a layer the boss watches for, and a small trigger.
		GameObject Shot<T>(WeaponType w, float damage, float speed, float life, Action<T, GameObject> init = null) where T : BaseProjectile =>
			Engine.Prefab("Projectile/" + w, () =>
			{
				var go = B.Obj(w.ToString()); go.tag = "PlayerProjectile"; go.layer = Layer("PlayerProjectile");
				// RailSlug gets no sphere; its init below adds an 18-long box trigger instead.
				if (typeof(T) != typeof(RailSlug)) B.Add<SphereCollider>(go, c => { c.radius = 0.25f; c.isTrigger = true; });
				// Only rockets get a non-kinematic rigidbody, so only they move under physics
				// forces; every other shot is kinematic.
				B.Add<Rigidbody>(go, r => { r.isKinematic = typeof(T) != typeof(RocketProjectile); r.useGravity = false; r.drag = 1f; });
				// init runs last, after the shared damage, speed, lifetime and despawn timer are
				// set.
				B.Add<T>(go, p => { p.damage = damage; p.speed = speed; p.LifeTime = life; p.despawnTimer = 0.2f; init?.Invoke(p, go); });
				return go;
			});
		// Laser shots differ only in damage, from 20 up to 60 for the mothership laser, and each
		// one's hit point is its own transform.
		foreach (var (w, dmg) in new[] { (WeaponType.Laser1, 20f), (WeaponType.Laser2, 30f), (WeaponType.Laser3, 45f), (WeaponType.MotherShipLaser, 60f) })
			Shot<LaserBolt>(w, dmg, 25f, 0.8f, (p, go) => p.particleHitPoint = go.transform);
		foreach (var (w, dmg) in new[] { (WeaponType.MassAccel1, 40f), (WeaponType.MassAccel2, 60f) })
			Shot<MassBullet>(w, dmg, 20f, 0.9f, (p, go) => p.particleHitPoint = go.transform);
		Shot<PlasmaBolt>(WeaponType.PlasmaPulse1, 80f, 12f, 1.5f, (p, go) => { p.particleHitPoint = go.transform; p.TurretHoldTime = 0.2f; });
		// The slug has speed 0 and lives 0.3 s, and maximumTargets is 3. Its box is centred 9
		// ahead with length 18, so it covers from the origin to 18 forward, which is the railgun's
		// range.
		Shot<RailSlug>(WeaponType.Railgun1, 120f, 0f, 0.3f, (p, go) =>
		{
			p.particleHitPoint = go.transform; p.startingScale = Vector3.one; p.maximumTargets = 3; p.fadeTime = 0.3f;
			B.Add<BoxCollider>(go, c => { c.isTrigger = true; c.center = new Vector3(0f, 0f, 9f); c.size = new Vector3(0.3f, 0.3f, 18f); });
		});
		// The rocket also has speed 0; it is the one projectile whose rigidbody is not kinematic,
		// and its engine and hit points are its own transform.
		Shot<RocketProjectile>(WeaponType.Missile1, 60f, 0f, 4f, (p, go) =>
		{
			p.particleHitPoint = p.enginePosition = go.transform; p.extraTargetDamage = 40f; p.explosionRadius = 2f;
			p.startUpTime = 0.15f; p.engineTime = 0.25f; p.forwardForce = 40f; p.ejectionForce = 4f; p.RotationTorque = 0.5f;
		});

		// Resources: a pickup with a rigidbody the tractor beam pulls, clickable on the resource layer.
		foreach (var ore in LevelOre)
			Engine.Prefab("Resource/" + ore.type, () =>
			{
				// Each builder captures its own ore, since a foreach variable is fresh on every
				// iteration, so builders that run later still see the right resource. The prefab
				// path is Resource/ plus the enum name, for example Resource/iron.
				var go = B.Obj(ore.type.ToString()); go.layer = Layer("Resource");
				B.Add<SphereCollider>(go, c => c.radius = 0.4f);
				// The same rigidbody is also stored on the Resource as rb.
				var rb = B.Add<Rigidbody>(go, r => { r.useGravity = false; r.drag = 2f; });
				B.Add<Resource>(go, r =>
				{
					r.typeOfResource = ore.type; r.Value = ore.value; r.spaceRequired = ore.space; r.rb = rb; r.despawnTime = 0.5f;
					r.collectingAnimation = collectAnimation.Shrink; r.animationEndScale = Vector3.zero; r.isGemResource = ore.gem;
				});
				return go;
			});

		// Asteroids and scrap caches that the level's spawner places.
		GameObject Roid(bool scrap) => Engine.Prefab(null, () =>
		{
			// Asteroids and scrap caches share one builder, and scrap changes only the name and
			// isScrapRoid. Both sit on the Asteroid layer, which the Player layer ignores and
			// which mining beams target through roidLayer.
			var go = B.Obj(scrap ? "ScrapCache" : "Asteroid"); go.layer = Layer("Asteroid");
			B.Add<SphereCollider>(go, c => c.radius = 1f);
			// The rigidbody is kinematic, so neither forces nor collisions move the rock.
			B.Add<Rigidbody>(go, r => { r.isKinematic = true; r.useGravity = false; });
			B.Add<FracturedObject>(go);
			B.Add<Asteroid>(go, a =>
			{
				a.isScrapRoid = scrap; a.health = 100f; a.resourceQuantity = 200; a.minimumExplosionForce = 1f; a.maximumExplosionForce = 3f;
				a.RotationMinimumRange = -Vector3.one; a.RotationMaximumRange = Vector3.one; a.rotateDistanceFromPlayer = 30f; a.despawnTime = 3f;
				B.Add<MeshRenderer>(a.lavaEffect = B.Obj("lava", go));
				a.deathParticle = B.Obj("deathParticle", go, false);
			});
			return go;
		});
		asteroidAsset = Roid(false); scrapAsset = Roid(true);

		// Sub-system buttons: the button on the root is the one the player presses.
		foreach (SubSystemType t in Enum.GetValues(typeof(SubSystemType)))
		{
			// Each SubSystemType member maps to a class named SS plus the member's name, in the
			// assembly that holds SubSystemButton. A member with no such class is skipped and gets
			// no Subsystem/ prefab.
			var type = typeof(SubSystemButton).Assembly.GetType("SS" + t);
			if (type == null) continue;
			Engine.Prefab("Subsystem/" + t, () =>
			{
				var go = B.Obj(t.ToString());
				go.AddComponent<RectTransform>();
				var button = B.Add<Button>(go);
				// The class found above must derive from SubSystemButton, or this cast throws when
				// the prefab is built.
				var ss = (SubSystemButton)go.AddComponent(type);
				// Every sub-system starts with one charge.
				ss.subSystemType = t; ss.abilityButton = button; ss.charges = ss.startingCharges = 1;
				B.Fill(ss);
				return go;
			});
		}

		// Deployable turrets: a static pulse laser that lives for the sub-system's time.
		for (int level = 1; level <= 3; level++)
		{
			// l copies level for the builder. A for loop shares one variable across iterations, so
			// a builder run after the loop would otherwise see 4.
			int l = level;
			// The path ends with the DeployableWeapon name for l; a value with no named member
			// prints as its number.
			Engine.Prefab("Subsystem/DeployableTurret/" + (DeployableWeapon)l, () =>
			{
				var go = B.Obj("Deployable" + l);
				var gun = B.Obj("turret", go);
				B.Add<LaserTurret>(gun, t =>
				{
					t.isStaticTurret = true; t.weaponType = t.projectileToFire = WeaponType.Laser1; t.basicWeaponType = BasicWeaponType.DeployablePulseLaser;
					// Range grows with level: 13, 14 and 15.
					t.range = 12f + l; t.coolDown = 0.7f; t.projectileCount = 3; t.turretDamage = 10f; t.laserSoundClips = clips; t.FireAnimationName = "Fire";
					t.firingPositions = t.muzzleEffectPositions = new[] { Barrel(gun) };
				});
				// deployedWeapon is the LaserTurret just added to the turret child.
				B.Add<DeployableTurret>(go, d => { d.deployedWeapon = gun.GetComponent<LaserTurret>(); d.level = l; d.birthEffectString = "TurretBirth"; d.deathEffectString = "TurretDeath"; });
				return go;
			});
		}

		// Mines by level, and the mothership strike's launcher.
		mineAssets = new GameObject[3];
		for (int level = 1; level <= 3; level++)
		{
			// l is copied from level for the same reason as in the turret loop, and it also picks
			// the slot l - 1.
			int l = level;
			mineAssets[l - 1] = Engine.Prefab(null, () =>
			{
				var go = B.Obj("Mine" + l); go.layer = Layer("Mine");
				B.Add<SphereCollider>(go, c => { c.radius = 0.6f; c.isTrigger = true; });
				// Mine damage scales with level (150, 300, 450), and only the Enemy layer is in
				// its hit mask, which matches the collision matrix above.
				B.Add<DeployableMine>(go, m => { m.damage = 150f * l; m.effectRange = 3f; m.hitEffect = Mask("Enemy"); m.soundDelay = 0.1f; m.audioClips = clips; m.deathEffectString = "MineExplosion"; });
				return go;
			});
		}
		// missileUp rises to 20 above the launcher over 0.5 s, and missileDown starts from that
		// same height. Both effect objects are children whose transforms serve as the effect
		// positions.
		strikeLauncherAsset = Engine.Prefab(null, () =>
		{
			var go = B.Obj("StrikeLauncher");
			B.Add<MothershipStrikeLauncherHandler>(go, h =>
			{
				h.missileUpTimer = 0.5f; h.missileUpTarget = new Vector3(0f, 20f, 0f); h.dotTimer = 0.5f; h.missileDownStart = new Vector3(0f, 20f, 0f); h.missileDownTimer = 0.3f;
				h.missileSplashRange = 3f; h.enemyMask = Mask("Enemy"); h.rocketTrailEffectString = "RocketTrail"; h.explosionEffectString = "StrikeExplosion";
				h.missileUpEffectPosition = (h.missileUp = B.Obj("missileUp", go, false)).transform;
				h.missileDownEffectPosition = (h.missileDown = B.Obj("missileDown", go, false)).transform;
			});
			return go;
		});

		// Enemy prefabs are registered last.
		RegisterEnemyPrefabs();
	}

	/// <summary>The fields a mining beam holds: its beam, sound, damage cap and the fuel it burns for its damage.</summary>
	static void MiningBeam(MiningLaser t, GameObject go, float damage, Transform tip)
	{
		// This is called from inside the Turret init, so its turretDamage overrides the shared 10.
		t.turretDamage = damage; t.maxDamage = 100f; t.roidLayer = Mask("Asteroid"); t.firingPoint = tip; t.fireAnimationString = "Fire"; t.audioTime = 0.5f;
		// Maps damage to fuel. Both keys have zero tangents, so the curve eases in and out rather
		// than running straight: it gives 25 at 50 and 50 at the cap of 100 that maxDamage sets.
		t.fuelCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(100f, 50f));
		t.startWidth = 0.2f; t.endWidth = 0.05f;
	}
}
