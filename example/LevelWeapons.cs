// A level's weapons, mining and sub-systems: the projectile and resource pools, the asteroid field, the drones' idle
// positions, the sub-system buttons' layouts, the effects they and the enemies emit, and the sub-system weapons
// CombatController fires.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// One EffectsItem is built for each tag. Other strings used below, such as "MineDrop" and the
	/// two point-defense effects, must match an entry here.
	/// </summary>
	static readonly string[] EffectTags = { "MissileLaunch", "IonHit", "TurretBirth", "TurretDeath", "MineDrop", "MineExplosion", "RocketTrail", "StrikeExplosion", "PointDefenseDestroy", "PointDefenseKill",
		"EnemyExplosion", "EnemyHit", "BossTeleport" };

	/// <summary>
	/// Runs after LevelContents, so the LevelController, EffectsController and CombatController
	/// found here already exist, as do the mothership and canvas statics.
	/// </summary>
	static partial void LevelWeapons(string scene, GameObject ship)
	{
		// One clip array is shared by every effect and by the cloak.
		var clips = new[] { new AudioClip("fx", 0.5f) };
		var level = Object.FindObjectOfType<LevelController>();
		level.asteroids = new[] { new LevelAsteroid { asteroidPrefab = asteroidAsset }, new LevelAsteroid { asteroidPrefab = scrapAsset, isScrapRoid = true } };
		// Copies each LevelOre entry field by field into a LevelResource: its pool becomes
		// spawnQuantity and its value becomes resourceValue.
		level.resources = LevelOre.Select(r => new LevelResource { resourceType = r.type, spawnQuantity = r.pool, resourceValue = r.value, isScrapResource = r.scrap, isGemResource = r.gem }).ToArray();
		level.maxAsteroids = 16; level.maxScrapCaches = 3; level.minimumSpawnDistance = 6f; level.maximumSpawnDistance = 40f;
		level.minimumDistanceResourceMultiplier = 1f; level.maximumDistanceResourceMultiplier = 2f; level.gemDropChance = 0.1f; level.lootboxSpawnChance = 0.02f;

		B.Add<ProjectilePool>(B.Obj("ProjectilePool"));
		B.Add<ResourcePool>(B.Obj("ResourcePool"));
		B.Add<AsteroidSpawner>(B.Obj("AsteroidSpawner"), a => a.minSpawnDistance = 2.5f);
		var idle = B.Obj("DroneIdlePositions", ship);
		// Makes four children of the ship, idle0 to idle3, at local x -1.5, 1.5, -3 and 3, each at
		// local z -2.
		B.Add<DroneIdlePositions>(idle, d => d.IdlePositions = new[] { -1.5f, 1.5f, -3f, 3f }.Select((x, i) =>
		{ var t = B.Obj("idle" + i, idle).transform; t.localPosition = new Vector3(x, 0f, -2f); return t; }).ToArray());

		// The mothership's own turrets, one at each corner.
		foreach (var (x, z) in new[] { (-4f, -4f), (4f, -4f), (-4f, 4f), (4f, 4f) })
			B.Child<MothershipTurret>(mothership, "MothershipTurret", t =>
			{
				// Set locally under the mothership, so the corners follow it.
				t.transform.localPosition = new Vector3(x, 0f, z);
				t.isStaticTurret = true; t.weaponType = WeaponType.MotherShipLaser; t.range = 15f; t.coolDown = 0.6f; t.projectileCount = 3; t.turretDamage = 20f; t.ignoreShipCollider = true;
			});

		// The effects the weapons, sub-systems and enemies emit by tag.
		var fx = Object.FindObjectOfType<EffectsController>().gameObject;
		// Since C# 5, each foreach pass has its own tag variable, so each item's lambda keeps its
		// own tag.
		foreach (var tag in EffectTags)
		{
			var go = B.Obj(tag, fx);
			B.Add<ParticleSystem>(go);
			B.Add<EffectsItem>(go, e => { e.particleTag = tag; e.audioClips = clips; e.DeactivateTime = 2f; });
		}

		// The sub-system weapons: on the ship, except the strike launcher, the point defense drone and the black hole.
		var cc = Object.FindObjectOfType<CombatController>();
		cc.deathPulseWeapon = B.Child<DeathPulse>(ship, "DeathPulse", d => { d.startSize = 1f; d.endSize = 8f; d.maxTime = 1f; d.enemyLayer = Mask("Enemy"); d.particleEmitAmount = 50; });
		cc.deployableTurretWeapon = B.Child<DeployableTurretWeapon>(ship, "DeployableTurret");
		var shotgun = B.Obj("Shotgun", ship);
		// Scales with level l. For l = 3: Damage 240, lifetime 0.8 s and a burst of 60 particles.
		ParticleSystem Blast(int l)
		{
			var go = B.Obj("level" + l, shotgun);
			B.Add<ShotgunWeaponCollider>(go, s => { s.Damage = 80f * l; s.forceToApply = 5f; });
			return B.Add<ParticleSystem>(go, p =>
			{
				p.loop = false; p.duration = 0.3f; p.startSpeed = 12f; p.startLifetime = 0.5f + 0.1f * l; p.burstCount = 20 * l;
				p.collision.enabled = true; p.collision.collidesWith = Mask("Enemy"); p.shape.angle = 30f; p.shape.radius = 0.5f;
			});
		}
		// The three levels are separate children of the shotgun object, one per Blast call.
		cc.shotgunWeapon = B.Add<ShotgunWeapon>(shotgun, s => { s.level1 = Blast(1); s.level2 = Blast(2); s.level3 = Blast(3); });
		cc.cloakWeapon = B.Child<Cloak>(ship, "Cloak", c => { c.enableClips = c.disableClips = clips; });
		// Reads the first three entries of mineAssets, in order, as levels one to three.
		cc.mineWeapon = B.Child<MineWeapon>(ship, "MineLayer", m => { m.mineLevelOne = mineAssets[0]; m.mineLevelTwo = mineAssets[1]; m.mineLevelThree = mineAssets[2]; m.birthEffectString = "MineDrop"; });
		var strike = B.Obj("MothershipStrike", mothership);
		cc.mothershipStrikeWeapon = B.Add<MothershipStrikeWeapon>(strike, m => { m.launcher = strikeLauncherAsset; m.launcherLocation = strike.transform; m.radius = 2f; m.fireRadius = 3f; });
		// Has no parent, so it does not move with the ship; spherePos is its own transform.
		var defense = B.Obj("PointDefense", null, false);
		cc.pointDefenseWeapon = B.Add<PointDefenseWeapon>(defense, p => { p.enemyProjectileMask = Mask("EnemyProjectile"); p.spherePos = defense.transform; p.destroyEffect = "PointDefenseDestroy"; p.projectileKillEffect = "PointDefenseKill"; });
		var hole = B.Obj("BlackHole", null, false);
		// A radius of 10 matches pullDistance below.
		B.Add<SphereCollider>(hole, c => { c.radius = 10f; c.isTrigger = true; });
		// Falls from 1 at 0 to 0.2 at 1. The same curve shapes both the pull force and the damage.
		var fall = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.2f));
		var blackhole = B.Add<BlackholeWeapon>(hole, b => { b.pullDistance = 10f; b.pullForce = 1f; b.pullforceCurve = fall; b.damageCurve = fall; b.damageDistance = 4f; b.maxDamagePerSecond = 150f; });
		cc.blackHoleGeneratorWeapon = B.Child<BlackholeLauncher>(ship, "BlackHoleLauncher", l => l.blackholeweapon = blackhole);

		// The sub-system buttons: one panel of four slots for each layout; the loader shows the chosen one.
		var panels = B.Obj("Subsystems", canvas);
		// Makes one panel for each SubsystemLayout value, each filled with one placeholder per
		// SubSystemLocation value. The array from Enum.GetValues has the enum's own element type,
		// so the cast holds.
		B.Add<SubsystemLoader>(panels, s => s.layouts = ((SubsystemLayout[])System.Enum.GetValues(typeof(SubsystemLayout))).Select(layout =>
		{
			var panel = B.Obj(layout.ToString(), panels);
			foreach (SubSystemLocation loc in System.Enum.GetValues(typeof(SubSystemLocation))) B.Child<SubSystemPlaceHolder>(panel, loc.ToString(), p => p.location = loc);
			// Each layout's data holds only its own panel, named after the layout.
			return new SubsystemLoader.SubSystemLayoutData { name = layout.ToString(), layout = layout, layoutObjects = new[] { panel } };
		}).ToArray());
	}
}
