/*
 * Plays the game through TestGame to check enemy behaviour end to end: pool spawning, pickups on
 * death, chasing, fleeing, ramming, the wave launcher key, capital and ion ships, the generator
 * boss and the story boss Yama. Each test first calls Level, which calls TestGame.Start, picks a
 * sector and clicks StartGame. The test then drives the game with TestGame.Do commands ("click",
 * "key", "wait", "tick") and polls with TestGame.Until, whose result the asserts treat as true
 * once the condition held within the given seconds. State is read from the game's static
 * controllers and caches, so the properties at the top are looked up afresh on each use.
 */
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests
{
	static Transform Ship => SetStaticShipObject.shipTransformCache;
	static List<BaseEnemy> Enemies => EnemyController.control.EnemyRawList();
	static Resource[] Pickups => Object.FindObjectsOfType<Resource>();
	/// <summary>
	/// Hull plus shield, so a hit counts whichever of the two it lands on.
	/// </summary>
	static float Health => ShipController.control.gameHealth + ShipController.control.gameShield;

	/// <summary>Starts the sector's level; unarmed, the ship has no turrets and waits out of the mothership's reach.</summary>
	static void Level(string tag = "L1", bool armed = false)
	{
		TestGame.Start();
		ShipController.control.currentLevel = tag;
		if (!armed) foreach (var hp in ShipController.control.hardPoints) hp.currentWeaponType = WeaponType.Nothing;
		TestGame.Do("click Canvas StartGame");
		TestGame.Do("wait 1.5");
		if (!armed) Ship.position = new Vector3(0f, 0f, -90f);
	}

	/// <summary>Launches the capital ship's wave and returns its ship.</summary>
	static CapitalShip Capital()
	{
		// The L1 level data gets 6000 collected resources so that the Alpha4 launcher key can
		// bring the capital wave; the launcher test shows that Alpha3 brings nothing at the
		// starting amount.
		ShipController.control.FindLevelDataByTag("L1").resourcesCollected = 6000;
		TestGame.Do("key Alpha4");
		Assert.True(TestGame.Until(() => Enemies.Any(e => e is CapitalShip), 5f));
		return (CapitalShip)Enemies.First(e => e is CapitalShip);
	}

	/// <summary>
	/// The damage is large enough that the tests treat one call as a kill.
	/// </summary>
	static void Kill(BaseEnemy e) => e.DoDamage(null, 100000f, DamageType.Normal);

	[Fact]
	public void AWaveSpawnsFromThePoolAndTheTurretsKillItIntoPickups()
	{
		Level(armed: true);
		TestGame.Do("wait 8");
		// Eight seconds in, the first wave's warning must name two scouts, and both pooled scouts
		// must be spawning.
		Assert.Equal("2 Scouts", Object.FindObjectOfType<GuiController>().waveWarningText.text);
		var pool = EnemyPoolController.poolControl.scoutShip;
		// Each scout's drop is recorded before the fight so the pickups can be matched to
		// whichever one dies.
		var drops = pool.ToDictionary(e => e, e => e.resourcesToDrop);
		Assert.Equal(2, pool.Count(e => e.isSpawning));

		Assert.True(TestGame.Until(() => pool.Any(e => e.isDead), 30f));
		var dead = pool.Single(e => e.isDead);
		var at = dead.transform.position;
		// Pickups lying within 1 unit of the death point on the x-z plane, with height ignored,
		// must add up to that scout's recorded drop.
		Assert.Equal(drops[dead], Pickups.Where(p => new Vector2(p.transform.position.x - at.x, p.transform.position.z - at.z).magnitude < 1f).Sum(p => p.Value));
		Assert.Equal(1, CombatController.combatcontroller.currentEnemiesKilled[(int)EnemyTypes.ScoutShip]);
		// With one of its two scouts dead, the wave's live count must read 1.
		Assert.Equal(1f, ThreatSpawn.spawncontrol.waves[0].currentEnemies);
		TestGame.Do("wait 2");
		// Two seconds later the dead scout is back in the pool: inactive and gone from the enemy
		// list.
		Assert.False(dead.gameObject.activeSelf);
		Assert.DoesNotContain(dead, Enemies);
	}

	[Fact]
	public void AnUnarmedShipIsChasedAndShotDownToItsHull()
	{
		Level();
		Assert.True(TestGame.Until(() => Enemies.Count == 2, 12f));
		TestGame.Do("wait 30");
		// After 30 s every enemy must be within 20 units of the ship, the shield must be gone and
		// the hull must be below its full ShipHealth().
		Assert.All(Enemies, e => Assert.InRange((e.transform.position - Ship.position).magnitude, 0f, 20f));
		Assert.Equal(0f, ShipController.control.gameShield);
		Assert.True(ShipController.control.gameHealth < ShipController.control.ShipHealth());
	}

	[Fact]
	public void AKilledEnemyDropsOnePickupForEachWhole20000()
	{
		Level();
		Assert.True(TestGame.Until(() => Enemies.Count > 0, 12f));
		var scout = Enemies[0];
		// A drop of 45000 must come out, two ticks after the kill, as three scrap pickups of 15000
		// each, so the whole amount is split evenly.
		scout.resourcesToDrop = 45000;
		Kill(scout);
		TestGame.Do("tick 2");
		var pickups = Pickups.Where(p => p.typeOfResource == ResourceType.scrap).ToArray();
		Assert.Equal(3, pickups.Length);
		Assert.All(pickups, p => Assert.Equal(15000, p.Value));
	}

	[Fact]
	public void ARandomlyTexturedEnemyShowsAQuadrantOfItsTextureEachTimeThePoolReusesIt()
	{
		Level();
		var scout = EnemyPoolController.poolControl.scoutShip[0];
		var filter = new GameObject("Hull").AddComponent<MeshFilter>();
		// A two-vertex mesh with uvs (0,0) and (1,1): their difference of (1,1) must shrink to
		// (0.5,0.5) when a quarter of the texture is shown.
		filter.sharedMesh = new Mesh { uv = new[] { Vector2.zero, Vector2.one } };
		scout.meshes = new[] { filter };
		scout.randomiseTexture = true;
		// There are two activation cycles: if the second one rescaled uvs that were already
		// scaled, the difference would drop to (0.25,0.25) and the assert would fail.
		for (int i = 0; i < 2; i++)
		{
			scout.gameObject.SetActive(true);
			scout.gameObject.SetActive(false);
			var uv = filter.mesh.uv;
			Assert.Equal(new Vector2(0.5f, 0.5f), uv[1] - uv[0]);
		}
	}

	[Fact]
	public void AnEnemyFleesAtLowHealthAndIsRepositionedWhenTooFar()
	{
		Level();
		Assert.True(TestGame.Until(() => Enemies.Count > 0, 12f));
		var scout = Enemies[0];
		// Fleeing is checked on the path agent's target rather than on the scout's current
		// position.
		var target = scout.GetComponent<AIPathAgent>().target;
		Assert.True(TestGame.Until(() => (scout.transform.position - Ship.position).magnitude < 14f, 20f));
		// Health is set to 20% of startHealth; two ticks later the target must lie more than 10
		// units farther from the ship than the scout does.
		scout.health = scout.startHealth * 0.2f;
		TestGame.Do("tick 2");
		Assert.True((target.position - Ship.position).magnitude > (scout.transform.position - Ship.position).magnitude + 10f);

		// With the scout placed 100 units out along x, it must be back within 15 to 55 units of
		// the ship after two ticks.
		scout.transform.position = Ship.position + new Vector3(100f, 0f, 0f);
		TestGame.Do("tick 2");
		Assert.InRange((scout.transform.position - Ship.position).magnitude, 15f, 55f);
	}

	[Fact]
	public void RammingDamagesAnEnemyOnlyAboveTheMinimumSpeed()
	{
		Level();
		Assert.True(TestGame.Until(() => Enemies.Count == 2, 12f));
		var rb = Ship.GetComponent<Rigidbody>();
		float Ram(BaseEnemy e, float speed)
		{
			float health = e.health;
			// The enemy is placed 1.9 units straight ahead along z, so the ship's +z velocity
			// drives it into the enemy.
			e.transform.position = Ship.position + new Vector3(0f, 0f, 1.9f);
			rb.velocity = new Vector3(0f, 0f, speed);
			TestGame.Do("tick 3");
			return health - e.health;
		}
		// Each ram uses a different scout, so damage from the first ram cannot affect the second;
		// a speed of 0.5 must deal no damage and a speed of 5 must deal some.
		Assert.Equal(0f, Ram(Enemies[0], 0.5f));
		Assert.True(Ram(Enemies[1], 5f) > 0f);
	}

	[Fact]
	public void TheWaveLauncherKeyForcesAWaveOnceTheThreatPassesItsMinimum()
	{
		Level();
		// At the level's starting resources, this key must launch no ion frigate.
		TestGame.Do("key Alpha3");
		TestGame.Do("wait 2");
		Assert.DoesNotContain(Enemies, e => e is IonFrigate);

		ShipController.control.FindLevelDataByTag("L1").resourcesCollected = 2000;
		TestGame.Do("key Alpha3");
		TestGame.Do("tick");
		// With 2000 resources collected, the threat must read 150 one tick after the key.
		Assert.Equal(150f, LevelController.levelcontroller.currentThreatLevel);
		Assert.True(TestGame.Until(() => Enemies.Any(e => e is IonFrigate), 3f));
	}

	[Fact]
	public void ARewardingWaveThatTopsUpLiveEnemiesGivesTheNewcomersTheirShareOfItsReward()
	{
		Level();
		Assert.True(TestGame.Until(() => Enemies.Count == 2, 12f));
		// At the top threat the scouts' wave is 3 strong and worth 3000: the one newcomer carries a third.
		ThreatSpawn.spawncontrol.threatBonus = 1000f;
		TestGame.Do("key Alpha1");
		TestGame.Do("tick");
		// Only the newcomer is still spawning; the range of 999 to 1000 leaves room for rounding
		// of its share.
		var newcomer = EnemyPoolController.poolControl.scoutShip.Single(e => e.isSpawning);
		Assert.InRange(newcomer.resourcesToDrop, 999, 1000);
	}

	[Fact]
	public void SimpleAIShipsFireOnlyWhileTheyHaveAClearLineToTheShip()
	{
		Level();
		var capital = Capital();
		Assert.True(TestGame.Until(() => capital.isInRange, 20f));
		// Being in range is not enough on its own: a projectile must also become active within 3
		// s.
		Assert.True(TestGame.Until(() => capital.projectiles.Any(p => p.isActive()), 3f));

		// A sphere of radius 2 on the Asteroid layer, set halfway between the capital and the
		// ship, must break the line and clear isInRange within two ticks.
		var wall = new GameObject("Rock") { layer = LayerMask.NameToLayer("Asteroid") };
		wall.transform.position = (capital.transform.position + Ship.position) / 2f;
		wall.AddComponent<SphereCollider>().radius = 2f;
		TestGame.Do("tick 2");
		Assert.False(capital.isInRange);
	}

	[Fact]
	public void ACapitalShipThatDoesNotAimFiresBothWeaponsStraightAhead()
	{
		Level();
		var capital = Capital();
		// Both weapons stop aiming; the capital sits 10 units behind the ship facing +z, so
		// straight ahead still points at the ship.
		capital.aimAtPlayer = capital.W2aimAtPlayer = false;
		capital.transform.position = Ship.position + new Vector3(0f, 0f, -10f);
		capital.transform.rotation = Quaternion.LookRotation(Vector3.forward);
		foreach (var weapon in new[] { capital.projectiles, capital.W2projectiles })
		{
			BaseEnemyProjectile shot = null;
			Assert.True(TestGame.Until(() => (shot = weapon.FirstOrDefault(p => p.isActive())) != null, 6f));
			// A dot product above 0.95 keeps each shot within about 18 degrees of the capital's
			// forward direction.
			Assert.True(Vector3.Dot(shot.transform.forward, capital.transform.forward) > 0.95f);
		}
	}

	[Fact]
	public void AnIonFrigateBeamBurnsTheShipItFaces()
	{
		Level();
		// Uses the same threat setup as the launcher test to bring in the ion frigate.
		ShipController.control.FindLevelDataByTag("L1").resourcesCollected = 2000;
		TestGame.Do("key Alpha3");
		Assert.True(TestGame.Until(() => Enemies.Any(e => e is IonFrigate), 5f));
		var ion = (IonFrigate)Enemies.First(e => e is IonFrigate);
		Assert.True(TestGame.Until(() => ion.firing, 20f));
		float before = Health;
		TestGame.Do("wait 2");
		// Two seconds of the beam must take more than 50 from hull plus shield.
		Assert.True(Health < before - 50f);
	}

	[Fact]
	public void TheGeneratorBossArrivesFightsAndItsDeathEndsTheLevel()
	{
		Level();
		// Clicking this button must put combat into boss mode within two ticks.
		TestGame.Do("click Canvas AddFiftyThousandResourcesToLevelController");
		TestGame.Do("tick 2");
		Assert.True(CombatController.combatcontroller.bossMode);
		Assert.True(Host.Find("Canvas/BossWarning").activeSelf);
		TestGame.Do("wait 3.5");
		Assert.True(Host.Find("Canvas/BossScreen").activeSelf);
		Assert.Equal("4", Host.Find("Canvas/BossScreen/bossText").GetComponent<UnityEngine.UI.Text>().text);
		TestGame.Do("wait 5");
		var boss = Object.FindObjectOfType<BossScript>();
		Assert.NotNull(boss);

		var seen = new HashSet<BossScript.BossState>();
		float hull = Health;
		// The condition always returns false, so Until runs the full 90 s and serves only to
		// record each state the boss passes through.
		TestGame.Until(() => { seen.Add(boss.curState); return false; }, 90f);
		Assert.Superset(new HashSet<BossScript.BossState> { BossScript.BossState.AimedAttack, BossScript.BossState.DashAttack, BossScript.BossState.SprayAndPray, BossScript.BossState.Spawn }, seen);
		// By the end of that run, a DummyTarget must be among the enemies.
		Assert.Contains(Enemies, e => e is DummyTarget);
		Assert.True(Health < hull);

		boss.health = 0f;
		TestGame.Do("wait 2.5");
		// Assert.False relies on UnityEngine.Object's bool conversion, which gives false once the
		// object has been destroyed.
		Assert.False(boss);
		TestGame.Do("wait 3.5");
		Assert.True(Host.Find("Canvas/BossDeathScreen").activeSelf);
	}

	/// <summary>Clicks through the chapter the story tells, as the story screen's click does.</summary>
	static void Tell()
	{
		// The cap of 50 clicks ends the loop even if a story never finishes.
		for (int i = 0; i < 50 && StoryGuiController.storyGui.HasActiveStory(); i++)
		{
			StoryController.controller.ScreenClicked();
			TestGame.Do("tick");
		}
	}

	/// <summary>Sector 3 after its intro: the ship comes within reach of the story boss's lair, which wakes it.</summary>
	static Yama Wake(Vector3 shipAt)
	{
		Level("L3");
		Tell();
		var yama = Object.FindObjectOfType<Yama>();
		Ship.position = shipAt;
		// The ship must wake the boss within 1 s of being moved; the extra tick and Tell then
		// click through any story that waking starts.
		Assert.True(TestGame.Until(() => yama.startAttack, 1f));
		TestGame.Do("tick");
		Tell();
		return yama;
	}

	[Fact]
	public void TheStoryBossStartsOnItsFlagShowsItsBarAndItsDeathSetsItsFlag()
	{
		Level("L3");
		Tell();
		var yama = Object.FindObjectOfType<Yama>();
		var start = yama.transform.position;
		var bar = Object.FindObjectOfType<GuiController>().objectiveSliders[0];
		TestGame.Do("wait 1");
		// Before the ship comes close, the boss must stay idle and unmoved.
		Assert.False(yama.startAttack);
		Assert.Equal(start, yama.transform.position);
		// Placing the ship 15 units behind the origin along z puts it within reach of the lair.
		Ship.position = new Vector3(0f, 0f, -15f);
		TestGame.Do("tick 2");
		Assert.True(yama.startAttack);
		Assert.True(bar.gameObject.activeSelf);
		Assert.Equal("Yama, God of Death", bar.text.text);
		Tell();
		TestGame.Do("wait 2");
		// Two seconds after the story ends, the boss must be closer to the ship than its starting
		// point was.
		Assert.True((yama.transform.position - Ship.position).magnitude < (start - Ship.position).magnitude);

		yama.DoDamage(null, 300f, DamageType.Normal);
		TestGame.Do("tick 2");
		// 300 damage must leave the bar at 0.75; the 3000 that follows must set the bossDead flag
		// and hide the bar.
		Assert.Equal(0.75f, bar.objectiveSlider.value);
		yama.DoDamage(null, 3000f, DamageType.Normal);
		TestGame.Do("tick 2");
		Assert.True(StoryController.controller.findFlagByTag("bossDead").set);
		Assert.False(bar.gameObject.activeSelf);
		TestGame.Do("wait 2.5");
		Assert.False(yama);
		// The boss's death must drop exactly three scrap pickups of 15000 each.
		Assert.Equal(new[] { 15000, 15000, 15000 }, Pickups.Where(p => p.typeOfResource == ResourceType.scrap).Select(p => p.Value));
	}

	[Fact]
	public void TheStoryBossStunsTeleportsBesideTheShipAndBurnsIt()
	{
		var yama = Wake(new Vector3(0f, 0f, 20f));
		// A chance of 1 takes randomness out of whether the stun fires.
		yama.GetComponentInChildren<BossStunWeapon>().stunFireChance = 1f;
		Assert.True(TestGame.Until(() => ShipController.control.IsStunned(), 30f));
		// Once the ship is stunned, the boss must come within 6.5 units of it within 3 s.
		Assert.True(TestGame.Until(() => (yama.transform.position - Ship.position).magnitude < 6.5f, 3f));
		var flame = yama.GetComponentInChildren<BossFlameThrower>();
		Assert.True(TestGame.Until(() => flame.hasStartedFire, 3f));
		// Straight ahead at 9, only the middle one of the flame's five rays reaches the ship: at 200 a second, 2/3 a frame.
		flame.damagePerSecond = 200f;
		Ship.position = yama.transform.position + yama.transform.forward * 9f;
		float before = Health;
		TestGame.Do("wait 0.5");
		Assert.True(Health < before);
	}

	[Fact]
	public void TheStoryBossPushesACloseShipAndRamsItOnTheFuelDock()
	{
		var yama = Wake(new Vector3(0f, 0f, 20f));
		// A chance of 1 makes the pulse trigger; with the boss 5 units ahead along +z, the ship's
		// z velocity must drop below -1.
		yama.GetComponentInChildren<BossFlamePulse>().activationChance = 1f;
		yama.transform.position = Ship.position + new Vector3(0f, 0f, 5f);
		var rb = Ship.GetComponent<Rigidbody>();
		Assert.True(TestGame.Until(() => rb.velocity.z < -1f, 5f));

		// The ship and the boss are 40 apart along z at x = 12; the boss's body must reach a z
		// velocity below -5, toward the ship.
		Ship.position = new Vector3(12f, 0f, 0f);
		yama.transform.position = new Vector3(12f, 0f, 40f);
		var yamaBody = yama.GetComponent<Rigidbody>();
		Assert.True(TestGame.Until(() => yamaBody.velocity.z < -5f, 6f));
	}

	[Fact]
	public void ADeadStoryBossWaitingForItsDieFlagLeavesAloneTheBarItGaveBack()
	{
		Level("L3");
		Tell();
		var first = Object.FindObjectOfType<Yama>();
		// The copy is given dieOnFlagSet "beaconLit", and the original is destroyed so that only
		// the copy reacts to the ship.
		var yama = Object.Instantiate(first.gameObject).GetComponent<Yama>();
		yama.dieOnFlagSet = "beaconLit";
		Object.Destroy(first.gameObject);
		TestGame.Do("tick");
		Ship.position = new Vector3(0f, 0f, -15f);
		Assert.True(TestGame.Until(() => yama.startAttack, 1f));
		Tell();
		yama.DoDamage(null, 3000f, DamageType.Normal);
		TestGame.Do("tick 2");
		// After the kill, the test claims a free bar itself and sets it to 0.5; two ticks later
		// the bar must still be taken, shown and at 0.5, so the dead copy has neither hidden nor
		// reset it.
		var bar = GuiController.report.GetFreeObjectiveSlider();
		bar.ReportPercentage(0.5f);
		TestGame.Do("tick 2");
		Assert.True(bar.isTaken && bar.gameObject.activeSelf);
		Assert.Equal(0.5f, bar.objectiveSlider.value);
	}

	[Fact]
	public void ABossGunWithOneProjectileFiresItAgainButNotThroughARock()
	{
		Level();
		// A copy of the scout's DummyTarget projectile, kept inactive, is the gun's only
		// projectile.
		var shot = Object.Instantiate(EnemyPoolController.poolControl.scoutShip[0].GetComponent<DummyTarget>().projectile);
		shot.SetActive(false);
		var gun = new GameObject("Gun").AddComponent<BossBasicWeapon>();
		gun.projectileObject = shot; gun.Range = 20f; gun.firingArc = 30f; gun.blockedBy = LayerMask.GetMask("Asteroid");
		// The gun stands 10 units ahead of the ship along z and faces back, so the ship lies dead
		// ahead, inside range 20 and arc 30.
		gun.transform.position = Ship.position + new Vector3(0f, 0f, 10f);
		gun.transform.rotation = Quaternion.LookRotation(Vector3.back);
		TestGame.Do("tick");
		var projectile = shot.GetComponent<BaseEnemyProjectile>();
		int Shots()
		{
			int n = 0;
			// Each poll fires and counts changes from inactive to active, so a count above one
			// means the single projectile was fired again after it went back.
			TestGame.Until(() => { bool was = projectile.isActive(); gun.Fire(); if (!was && projectile.isActive()) n++; return false; }, 3f);
			return n;
		}
		Assert.True(Shots() > 1);

		var rock = new GameObject("Rock") { layer = LayerMask.NameToLayer("Asteroid") };
		// A rock of radius 2 placed 5 units out, halfway to the gun and on the Asteroid layer
		// named in blockedBy, must stop every shot.
		rock.transform.position = Ship.position + new Vector3(0f, 0f, 5f);
		rock.AddComponent<SphereCollider>().radius = 2f;
		Assert.Equal(0, Shots());
	}
}
