/*
 * These xUnit tests drive Level1 through TestGame's command host. They check the ship's turrets,
 * the mining laser and drone, the asteroid field and each sub-system. Every test first calls Fly
 * to boot a fresh game, fit the ship and enter the level with waves blocked. It then places rocks
 * with Roid and pool enemies with Enemy, advances time with wait, tick and pointer commands, and
 * asserts on static singletons such as ShipController.control and
 * CombatController.combatcontroller. Those singletons are shared, so each test depends on its own
 * Fly and on the assembly running tests one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	static ShipController Ship => ShipController.control;
	/// <summary>
	/// Looked up on every read, so it gives the ship's position at that moment.
	/// </summary>
	static Vector3 ShipAt => Host.Find("Ship").transform.position;
	/// <summary>
	/// Each call searches the scene again and returns a new array, so an earlier result can be
	/// compared with a later one, as the field and ore checks do.
	/// </summary>
	static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

	/// <summary>Enters Level1 fitted as asked, with the waves held back and the asteroid field moved off the ship's side.</summary>
	static void Fly(System.Action fit = null)
	{
		// Start makes a new temporary save folder on each call, so no save from an earlier test is
		// loaded.
		TestGame.Start();
		// Reseeds after the boot so the level's random draws start from the same state whatever
		// the boot consumed.
		Random.InitState(7);
		// Clears hardpoint 0 before fit runs, so only a weapon the caller sets there will fire.
		Ship.hardPoints[0].currentWeaponType = WeaponType.Nothing;
		fit?.Invoke();
		TestGame.Do("click Canvas StartGame");
		// Up to 200 ticks until any asteroid exists, taken as the sign that the level is loaded;
		// the next assert fails if it never is.
		for (int i = 0; i < 200 && All<Asteroid>().Length == 0; i++) TestGame.Do("tick");
		Assert.Equal("Level1", Engine.activeScene);
		// With waves blocked, the only enemies are those a test spawns with Enemy.
		ThreatSpawn.spawncontrol.blockSpawn = true;
		foreach (var a in All<Asteroid>()) a.transform.position += new Vector3(300f, 0f, 0f);
		TestGame.Do("wait 1");
	}

	/// <summary>Fits these sub-systems at the locations in turn, with every sub-system researched to level 1.</summary>
	static void Fit(params SubSystemType[] types)
	{
		// The i-th argument goes to location i; locations past the end keep whatever they held.
		for (int i = 0; i < types.Length; i++) Ship.subSystemData[i].subSystemType = types[i];
		// Every level is set to 1, fitted or not, so a caller wanting one unresearched resets it
		// to 0 afterwards, as the death pulse and cloak tests do.
		Ship.deathPulseLevel = Ship.shotGunLevel = Ship.mineLevel = Ship.BlackHoleGeneratorLevel = Ship.deployableTurretLevel = 1;
		Ship.MothershipStrikeLevel = Ship.PointDefenseLevel = Ship.cloakLevel = Ship.RepairLevel = Ship.BatteryLevel = 1;
	}

	static Asteroid Roid(float x, float z, float health, int skip = 0)
	{
		// Skip lets one test take different rocks, e.g. skip 2 and skip 4 give the third and fifth
		// non-scrap rocks; First throws if there are fewer than skip + 1.
		var roid = All<Asteroid>().Where(a => !a.isScrapRoid).Skip(skip).First();
		roid.transform.position = new Vector3(x, 0f, z);
		// Both values are set so an untouched rock shows health equal to startHealth.
		roid.health = roid.startHealth = health;
		return roid;
	}

	/// <summary>An enemy from the level's pool, spawned as a wave spawns it.</summary>
	static BaseEnemy Enemy(float x, float z, EnemyTypes type = EnemyTypes.ScoutShip)
	{
		var e = EnemyPoolController.poolControl.inactiveEnemy(type);
		e.Spawn(new Vector3(x, 0f, z));
		return e;
	}

	[Theory]
	[InlineData(WeaponType.Laser1)]
	[InlineData(WeaponType.MassAccel1)]
	[InlineData(WeaponType.PlasmaPulse1)]
	[InlineData(WeaponType.Railgun1)]
	[InlineData(WeaponType.Missile1)]
	[InlineData(WeaponType.IonCannon1)]
	public void EachTurretKindKillsAnEnemyInRangeAndItsShotsGoBackToThePool(WeaponType weapon)
	{
		Fly(() => Ship.hardPoints[0].currentWeaponType = weapon);
		// Spawned 42 units down z, with no rock in the way after Fly.
		var e = Enemy(0f, -42f);
		TestGame.Do("wait 6");
		Assert.True(e.IsDead());
		Assert.Equal(1, Ship.enemiesKilled);
		TestGame.Do("wait 2");
		// Two seconds after the kill, no projectile is left in the scene.
		Assert.Empty(All<BaseProjectile>());
		// The ion cannon is left out of the pool check.
		if (weapon != WeaponType.IonCannon1) Assert.NotNull(ProjectilePool.pool.GetProjectile(weapon));
	}

	[Fact]
	public void TurretsHoldFireBehindAnAsteroidWhileCloakedAndWithoutFuel()
	{
		Fly(() => Ship.hardPoints[0].currentWeaponType = WeaponType.Laser1);
		// A 1000-health rock at z = -36, scaled by 4, sits between the ship and the enemy at -42
		// to block the line of fire.
		var roid = Roid(0f, -36f, 1000f);
		roid.transform.localScale = Vector3.one * 4f;
		var e = Enemy(0f, -42f);
		TestGame.Do("wait 3");
		Assert.Equal(e.startHealth, e.health);

		// The rock is moved away so that in this step only the cloak can be what holds fire.
		roid.transform.position += new Vector3(300f, 0f, 0f);
		CombatController.combatcontroller.SetCloakedStatus(true);
		TestGame.Do("wait 3");
		Assert.Equal(e.startHealth, e.health);

		CombatController.combatcontroller.SetCloakedStatus(false);
		// One unit of fuel, so this step checks fire is held on almost no fuel.
		Ship.gameFuel = 1f;
		TestGame.Do("wait 3");
		Assert.Equal(e.startHealth, e.health);

		Ship.gameFuel = 5000f;
		TestGame.Do("wait 3");
		Assert.True(e.IsDead());
	}

	[Fact]
	public void TheMothershipsTurretsDefendIt()
	{
		Fly();
		// Hardpoint 0 is empty, so only the mothership's own turrets can kill this enemy 10 units
		// up z.
		var e = Enemy(0f, 10f);
		TestGame.Do("wait 3");
		Assert.True(e.IsDead());
		Assert.Equal(1, Ship.enemiesKilled);
	}

	[Fact]
	public void TheAsteroidFieldKeepsItsRocksApart()
	{
		Fly();
		var spawner = Object.FindObjectOfType<AsteroidSpawner>();
		var field = All<Asteroid>();
		// Within minSpawnDistance each rock finds only itself, at distance 0.
		Assert.All(field, a => Assert.Single(field, b => Vector3.Distance(a.transform.position, b.transform.position) < spawner.minSpawnDistance));
		spawner.minSpawnDistance = 6f;
		spawner.GenerateAsteroids();
		// Only rocks made by this second call are checked, against the new 6-unit spacing.
		var more = All<Asteroid>().Except(field).ToArray();
		Assert.All(more, a => Assert.Single(more, b => Vector3.Distance(a.transform.position, b.transform.position) < 6f));
	}

	[Fact]
	public void HoldingThePointerOnAnAsteroidMinesItAndTheBeamsPullTheOreIntoCargo()
	{
		Fly();
		var roid = Roid(0f, -24f, 40f);
		var laser = All<MiningLaser>().Single();
		TestGame.Do("pointer 0 -24");
		TestGame.Do("wait 0.5");
		Assert.True(laser.IsActivelyFiring);
		// 0.5 s of mining leaves 25 to 35 of the 40 health, so 5 to 15 damage.
		Assert.InRange(roid.health, 25f, 35f);
		TestGame.Do("wait 2");
		Assert.False(roid.GetComponent<Collider>().enabled);
		var ore = All<Resource>();
		Assert.NotEmpty(ore);
		TestGame.Do("release");
		TestGame.Do("wait 1");
		Assert.False(laser.IsActivelyFiring);
		// Broken ore is not cargo until collected, so the hold is still empty.
		Assert.Equal(0f, Ship.gameCargo);
		foreach (var r in ore)
		{
			// A one-tick press on each piece of ore starts the beams pulling it in.
			TestGame.Do("pointer " + r.transform.position.x + " " + r.transform.position.z);
			TestGame.Do("tick");
			TestGame.Do("release");
		}
		TestGame.Do("wait 5");
		Assert.Empty(All<Resource>());
		// Cargo and resources each equal the sums over the collected ore.
		Assert.Equal(ore.Sum(r => r.spaceRequired), Ship.gameCargo);
		Assert.Equal(ore.Sum(r => r.Value), Ship.gameResources);
	}

	[Fact]
	public void AFullHoldTakesNoMoreOre()
	{
		Fly();
		// One unit of room left in the hold.
		Ship.gameCargo = Ship.ShipCargo() - 1f;
		Roid(0f, -24f, 1f);
		TestGame.Do("pointer 0 -24");
		TestGame.Do("wait 1");
		TestGame.Do("release");
		var ore = All<Resource>().Length;
		TestGame.Do("wait 12");
		Assert.Equal(Ship.ShipCargo(), Ship.gameCargo);
		// Only one piece of ore was taken; the rest stays in space.
		Assert.Equal(ore - 1, All<Resource>().Length);
		Assert.True(Host.Find("Canvas/HUD/cargoFull").activeSelf);
	}

	[Fact]
	public void ADroneMinesTheNearestAsteroidAndStaysWithinReachOfTheShip()
	{
		Fly(() => Ship.hardPoints[5].currentWeaponType = WeaponType.MiningDrone1);
		var drone = All<MiningDrone>().Single();
		// It stops at a rock's surface, where its beam reaches, and keeps firing once it faces the rock dead on,
		// so it breaks the nearest rock and then the next.
		var first = Roid(-6f, -29f, 200f, 2);
		var second = Roid(-9f, -31f, 40f, 4);
		// Up to 40 s for both rocks to break.
		Assert.True(TestGame.Until(() => second.health <= 0f, 40f));
		Assert.True(first.health <= 0f);

		var near = Roid(-4f, -25f, 1000f);
		var far = All<Asteroid>().First(a => a != near && !a.isScrapRoid);
		far.transform.position = new Vector3(4f, 0f, -19f);
		TestGame.Do("wait 4");
		Assert.Same(near, drone.attacking);
		Assert.True(near.health < 1000f);
		// The other rock is not touched while the drone works on the near one.
		Assert.Equal(far.startHealth, far.health);

		far.transform.position += new Vector3(300f, 0f, 0f);
		// The pointer is held away from the rocks for 6 s before release.
		TestGame.Do("pointer 40 -30");
		TestGame.Do("wait 6");
		TestGame.Do("release");
		TestGame.Do("wait 8");
		var mined = near.health;
		TestGame.Do("wait 1");
		// Health unchanged over a further second shows the drone has stopped mining.
		Assert.Equal(mined, near.health);
		Assert.Null(drone.attacking);
		Assert.InRange(Vector3.Distance(drone.transform.position, ShipAt), 0f, 4f);
	}

	[Fact]
	public void ADroneWithoutARigidbodyStillTurnsAndMovesToItsTarget()
	{
		Fly();
		// The target is 10 units along x from where the drone is placed.
		var target = B.Obj("DroneTarget").transform;
		target.position = new Vector3(30f, 0f, -30f);
		var drone = B.Add<DroneMovement>(B.Obj("BareDrone"), m => m.target = target);
		drone.transform.position = new Vector3(20f, 0f, -30f);
		TestGame.Do("wait 3");
		// Past x = 25 means it covered more than half the gap in 3 s.
		Assert.True(drone.transform.position.x > 25f);
	}

	/// <summary>
	/// Appends "(Clone)" to the button name; the reply text starts with "clicked" or ends with "not
	/// interactable", or reads "no object …" when no such button exists.
	/// </summary>
	static string Press(string button, string method = "Activate") => TestGame.Do("click " + button + "(Clone) " + method);

	[Fact]
	public void DeathPulseShotgunMineAndBlackHoleEachSpendTheirChargeAndFuelAndHurtEnemies()
	{
		// The pulse is researched and fitted in the level's hub, after the ship's pulse weapon has started.
		Fly(() => { Fit(SubSystemType.Nothing, SubSystemType.Shotgun, SubSystemType.Mine, SubSystemType.BlackHoleGenerator); Ship.deathPulseLevel = 0; });
		Ship.Resources = 100000;
		// Location1 was fitted with Nothing and the pulse left unresearched, so the pulse is
		// researched and fitted through the hub here.
		TestGame.Do("click Canvas/hubButton Click");
		HubTests.Tab("OpenUpgrades");
		HubTests.Research("pulse1");
		TestGame.Do("click Hub OpenHardpoints");
		TestGame.Do("wait 1");
		TestGame.Do("click Hub/HardpointScreen/Location1 EditSubSystem");
		TestGame.Do("click Hub/panelWindow/panelSubsystemSelect/DeathPulse SelectType");
		TestGame.Do("click Hub/panelWindow/panelSubsystemSelect SelectSubSystem");
		TestGame.Do("click Hub Launch");
		var fuel = Ship.gameFuel;
		var e = Enemy(3f, -27f);
		TestGame.Do("tick");
		Assert.StartsWith("clicked", Press("DeathPulse", "ActivateDeathPulse"));
		// One press costs between 1000 and 1010 fuel.
		Assert.InRange(fuel - Ship.gameFuel, 1000f, 1010f);
		TestGame.Do("tick");
		// The charge is spent, so a second press a tick later is refused.
		Assert.EndsWith("not interactable", Press("DeathPulse", "ActivateDeathPulse"));
		TestGame.Do("wait 1");
		Assert.True(e.IsDead());

		e = Enemy(0f, -25f);
		TestGame.Do("tick");
		Press("Shotgun");
		Assert.True(e.health <= 0f);

		Press("Mine");
		TestGame.Do("wait 1");
		var mine = Host.Find("Mine1(Clone)");
		Assert.NotNull(mine);
		e = Enemy(ShipAt.x, ShipAt.z);
		TestGame.Do("wait 1.5");
		// Unity's == reports a destroyed object as null, which Assert.Null would not see, so the
		// mine is gone once it hits.
		Assert.True(mine == null);
		Assert.True(e.IsDead());

		// Pulse, shotgun and mine account for three kills.
		Assert.Equal(3, Ship.enemiesKilled);
		e = Enemy(0f, -23f);
		Press("BlackHoleGenerator");
		TestGame.Do("wait 1");
		// Within a second the hole has pulled the enemy to within 4 units of the ship.
		Assert.InRange(Vector3.Distance(e.transform.position, ShipAt), 0f, 4f);
		TestGame.Do("wait 1");
		Assert.True(e.IsDead());
		Assert.Equal(4, Ship.enemiesKilled);
	}

	[Fact]
	public void ABlackHoleLetsGoOfItsEnemiesWhenItEnds()
	{
		Fly(() => Fit(SubSystemType.BlackHoleGenerator));
		var e = Enemy(0f, -25f);
		// Held still, it is still inside when the hole ends.
		e.health = 5000f;
		e.rigidbody().isKinematic = true;
		Press("BlackHoleGenerator");
		TestGame.Do("wait 8");
		e.rigidbody().isKinematic = false;
		e.transform.position = ShipAt + new Vector3(40f, 0f, 0f);
		// A new hole 40 units to -x of the ship, with the enemy 40 units to +x of it.
		CombatController.combatcontroller.blackHoleGeneratorWeapon.blackholeweapon.Activate(ShipAt - new Vector3(40f, 0f, 0f));
		TestGame.Do("wait 1");
		// Still beyond +20 after a second, so the new hole has not pulled it in.
		Assert.True(e.transform.position.x > ShipAt.x + 20f);
	}

	[Fact]
	public void ADeployedTurretFightsForItsTime()
	{
		Fly(() => Fit(SubSystemType.DeployableTurret));
		Press("DeployableTurret");
		TestGame.Do("tick");
		Assert.NotNull(Host.Find("Deployable1(Clone)"));
		var e = Enemy(0f, -42f);
		TestGame.Do("wait 4");
		Assert.True(e.IsDead());
		// The turret is gone about 41 s after it was deployed.
		TestGame.Do("wait 37");
		Assert.Null(Host.Find("Deployable1(Clone)"));
	}

	[Fact]
	public void CloakAndPointDefenseKeepAnEnemysShotsOffTheShipAndTheStrikeHitsAroundIt()
	{
		Fly(() => Fit(SubSystemType.Cloak, SubSystemType.PointDefense, SubSystemType.MothershipStrike));
		Enemy(0f, -42f);
		TestGame.Do("wait 5");
		// Unshielded for 5 s, the enemy's shots lower the shield.
		Assert.True(Ship.gameShield < Ship.ShipShield());

		Press("Cloak");
		Assert.False(CombatController.combatcontroller.CanEnemyFire());
		TestGame.Do("wait 1");
		Ship.gameShield = Ship.ShipShield();
		// The shield is refilled and the cloak keeps it full until 4.5 s after the press.
		TestGame.Do("wait 3.5");
		Assert.Equal(Ship.ShipShield(), Ship.gameShield);
		TestGame.Do("wait 1");
		// By 5.5 s after the press enemies may fire again.
		Assert.True(CombatController.combatcontroller.CanEnemyFire());

		Press("PointDefense");
		TestGame.Do("wait 1");
		Ship.gameShield = Ship.ShipShield();
		TestGame.Do("wait 5");
		Assert.Equal(Ship.ShipShield(), Ship.gameShield);
		// More than one kill effect emitted shows point defence shot down the enemy's fire.
		Assert.True(Host.Find("EffectsController/PointDefenseKill").GetComponent<ParticleSystem>().emittedTotal > 1);

		// The missiles come down around where the ship was, from 1.3 s on; an enemy arrives there just before.
		var fuel = Ship.gameFuel;
		Press("MothershipStrike", "ActivateStrike");
		// The strike costs 400 to 401 fuel.
		Assert.InRange(fuel - Ship.gameFuel, 400f, 401f);
		TestGame.Do("wait 1.2");
		var near = Enemy(ShipAt.x + 1f, ShipAt.z + 1f);
		TestGame.Do("wait 3");
		Assert.True(near.IsDead());
	}

	[Fact]
	public void RepairAndBatteryRestoreAndAPressWithoutTheSubSystemChargeOrFuelIsRefused()
	{
		Fly(() => { Fit(SubSystemType.Repair, SubSystemType.Battery, SubSystemType.MothershipStrike, SubSystemType.Cloak); Ship.cloakLevel = 0; });
		// With cloakLevel 0 the cloak button is not created at all.
		Assert.Equal("no object Cloak(Clone)", Press("Cloak"));

		Ship.gameFuel = 300f;
		TestGame.Do("tick");
		Press("MothershipStrike", "ActivateStrike");
		TestGame.Do("wait 0.5");
		// 300 fuel is too little: no launcher appears.
		Assert.Empty(All<MothershipStrikeLauncherHandler>());
		Ship.gameFuel = 5000f;
		Assert.StartsWith("clicked", Press("MothershipStrike", "ActivateStrike"));
		Assert.InRange(5000f - Ship.gameFuel, 400f, 401f);
		TestGame.Do("tick");
		Assert.EndsWith("not interactable", Press("MothershipStrike", "ActivateStrike"));

		Ship.gameFuel = 0f;
		Ship.gameHealth = 500f;
		TestGame.Do("tick");
		// Zero fuel makes the repair button not interactable.
		Assert.EndsWith("not interactable", Press("Repair"));
		Ship.gameFuel = 2000f;
		TestGame.Do("tick");
		Press("Repair");
		// Repair raises health from 500 to between 650 and 652.
		Assert.InRange(Ship.gameHealth, 650f, 652f);
		var fuel = Ship.gameFuel;
		Press("Battery");
		// The battery costs 1 fuel and adds 20% of ShipFuel(); if ShipFuel() were 5000, fuel would
		// rise by 999.
		Assert.Equal(fuel - 1f + 0.2f * Ship.ShipFuel(), Ship.gameFuel, 0.01f);
	}
}
