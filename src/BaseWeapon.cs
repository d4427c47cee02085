/*
 * Shared base for turret weapons. On Start it registers the weapon with WeaponControl, caches its
 * transform and loads lootbox multipliers for its weapon type. Each frame Update counts the fire
 * cooldown down and drops the current target once it becomes invalid. Subclasses set curTarget and
 * busy in Target, and call base.Start and base.Update from their own Start and Update. They gate
 * each shot with ReadyToFire and follow it with ResetCoolDown, which spends fuel and restarts the
 * timer.
 */
using UnityEngine;

public abstract class BaseWeapon : MonoBehaviour {
	public bool isStaticTurret;
	
	/// <summary>
	/// Seconds until the next shot. Update clamps it at exactly 0, which is the value that
	/// ReadyToFire and the loss checks compare against.
	/// </summary>
	protected float timeToNextFire;
	
	[Header("Firing Stats")]
	public float coolDown;
	public float range;
	public float randomCooldownRange;
	public float fuelUsage;
	public int projectileCount;
	
	private float targetAge;
	public bool busy;
	
	[HideInInspector]
	public BaseEnemy curTarget;
	protected Vector3 vecTarget;
	[HideInInspector]
	public Transform cacheTransform;
	
	[Header("Weapon Properties")]
	public BasicWeaponType basicWeaponType;
	public WeaponType weaponType;
	public float turretDamage;
	public bool ignoreShipCollider;
	
	/// <summary>
	/// These multipliers start at 1 and are replaced in SetBonusValues. bonusCooldown divides the
	/// cooldown; subclasses apply bonusRange and bonusDamage themselves.
	/// </summary>
	protected float bonusRange = 1.0f;
	protected float bonusDamage = 1.0f;
	protected float bonusCooldown = 1.0f;
	
	// Boolean to check if we should re-enable this turret or not if it's targeting something.
	protected bool continuousFire = false;
	
	public int ProjectileCount {
		get {
			return projectileCount;
		}
	}
	
	public float Range {
		get {
			return range;
		}
	}
	
	public float TargetAge{
		get{
			return targetAge;
		}
	}
	
	public bool Busy{
		get{
			return busy;
		}
	}
	
	// Turrets need to make sure that they're set as busy if they've lost their target
	private bool noLongerAttack = false;
	
	public abstract void Target (BaseEnemy enem);
	
	/// <summary>
	/// Subclass Start methods call this first, so the bonus multipliers are loaded before they
	/// scale range or fuel usage.
	/// </summary>
	protected virtual void Start() {
		WeaponControl.weaponcontrol.AddWeapon(this);
		cacheTransform = transform;
		
		SetBonusValues();
	}
	
	/// <summary>
	/// Maps the weapon's basic type to its three lootbox bonuses; any type not listed keeps all
	/// three at 1. For IonBeam and Railgun the bonusRange slot holds a power-usage bonus, which
	/// IonTurret and MassTurret use to divide fuelUsage.
	/// </summary>
	protected void SetBonusValues() {
		switch (basicWeaponType){
			case BasicWeaponType.PulseLaser:
				bonusDamage = LootboxController.instance.GetBonusValue(LootboxBonusType.PulseLaserDamageIncrease);
				bonusRange = LootboxController.instance.GetBonusValue(LootboxBonusType.PulseLaserRangeIncrease);
				bonusCooldown = LootboxController.instance.GetBonusValue(LootboxBonusType.PulseLaserReloadSpeedIncrease);
				break;
			case BasicWeaponType.IonBeam:
				bonusDamage = LootboxController.instance.GetBonusValue(LootboxBonusType.IonBeamDamage);
				bonusRange = LootboxController.instance.GetBonusValue(LootboxBonusType.IonBeamPowerUsageDecrease);
				bonusCooldown = LootboxController.instance.GetBonusValue(LootboxBonusType.IonBeamCooldownSpeed);
				break;
			case BasicWeaponType.MassAcc:
				bonusDamage = LootboxController.instance.GetBonusValue(LootboxBonusType.MassAccDamageIncrease);
				bonusRange = LootboxController.instance.GetBonusValue(LootboxBonusType.MassAccRangeIncrease);
				bonusCooldown = LootboxController.instance.GetBonusValue(LootboxBonusType.MassAccReloadSpeedIncrease);
				break;
			case BasicWeaponType.Missile:
				bonusDamage = LootboxController.instance.GetBonusValue(LootboxBonusType.MissileDamageIncrease);
				bonusRange = LootboxController.instance.GetBonusValue(LootboxBonusType.MissileRangeIncrease);
				bonusCooldown = LootboxController.instance.GetBonusValue(LootboxBonusType.MissileReloadSpeed);
				break;
			case BasicWeaponType.Plasma:
				bonusDamage = LootboxController.instance.GetBonusValue(LootboxBonusType.PlasmaCasterDamage);
				bonusRange = LootboxController.instance.GetBonusValue(LootboxBonusType.PlasmaCasterRange);
				bonusCooldown = LootboxController.instance.GetBonusValue(LootboxBonusType.PlasmaCasterReloadSpeed);
				break;
			case BasicWeaponType.Railgun:
				bonusDamage = LootboxController.instance.GetBonusValue(LootboxBonusType.RailgunDamage);
				bonusRange = LootboxController.instance.GetBonusValue(LootboxBonusType.RailgunPowerUsageDecrease);
				bonusCooldown = LootboxController.instance.GetBonusValue(LootboxBonusType.RailgunReloadSpeed);
				break;
			case BasicWeaponType.DeployablePulseLaser:
				bonusDamage = LootboxController.instance.GetBonusValue(LootboxBonusType.DeployablePulseLaserDamage);
				bonusRange = LootboxController.instance.GetBonusValue(LootboxBonusType.DeployablePulseLaserRange);
				bonusCooldown = LootboxController.instance.GetBonusValue(LootboxBonusType.DeployablePulseLaserCooldownSpeed);
				break;
		}
	}
	
	public WeaponType TypeOfWeapon() {
		return weaponType;
	}
	
	protected virtual void Update() {
		noLongerAttack = false;
		
		if (timeToNextFire > 0) {
			timeToNextFire -= Time.deltaTime;
			
			if (timeToNextFire < 0) {
				timeToNextFire = 0;
			}
		}

		if (curTarget != null) {
			
			// While continuousFire is set, these checks run every frame, not only when the
			// cooldown has reached zero.
			if (timeToNextFire == 0 || continuousFire) {
			
				// A missing transform or a dead target only drops the target. The other cases also
				// add 1 to the target's turretTargetting and this turret's damage to its
				// turretDamage, as ClearTarget does.
				if (curTarget.transformCache == null) {
					noLongerAttack = true;
				} else if (curTarget.IsDead()) {
					noLongerAttack = true;
				} else if (CombatController.combatcontroller.PlayerDied()) {
					noLongerAttack = true;
					curTarget.turretTargetting += 1;
					curTarget.turretDamage += turretDamage;
				} else if (ShipController.control.IsStunned() && !isStaticTurret) {
					noLongerAttack = true;
					curTarget.turretTargetting += 1;
					curTarget.turretDamage += turretDamage;
				} else if ((curTarget.transform.position-cacheTransform.position).sqrMagnitude > Mathf.Pow(Range, 2) ) {
					noLongerAttack = true;
					curTarget.turretTargetting += 1;
					curTarget.turretDamage += turretDamage;
				} else if ( Physics.Raycast(cacheTransform.position, curTarget.transformCache.position-cacheTransform.position, range, (int)ShipController.control.asteroidMask)) {
					noLongerAttack = true;
					curTarget.turretTargetting += 1;
					curTarget.turretDamage += turretDamage;
				}
			}
		} else {
			noLongerAttack = true;
		}

		// supposing we lost our target, force a change to an enemy that's still alive!
		if (noLongerAttack) {
			busy = false;
			curTarget = null;
		}
	}
	
	/// <summary>
	/// The counter updates run only if a target was held.
	/// </summary>
	public void ClearTarget () {
		busy = false;
		if (curTarget != null) {
			curTarget.turretTargetting++;
			curTarget.turretDamage += turretDamage;
			curTarget = null;
		}
	}

	/// <summary>
	/// True only when the cooldown is exactly 0, a target is held, CanPlayerFire allows it, and
	/// either the turret is static or fuel would stay above zero after the shot. With 5 fuel and
	/// fuelUsage 5 the result is false.
	/// </summary>
	protected bool ReadyToFire() {
		if (timeToNextFire == 0 && curTarget != null ) {
			if ((ShipController.control.gameFuel - fuelUsage) > 0 || isStaticTurret){
				if (CombatController.combatcontroller.CanPlayerFire()) {
					return true;
				}
			}
		}
			return false;
	}
	
	/// <summary>
	/// Call once per shot, after firing. Non-static turrets pay fuelUsage here. The new delay is
	/// coolDown divided by bonusCooldown, plus a random extra of up to randomCooldownRange, so
	/// coolDown 2 with bonusCooldown 1.25 gives 1.6 seconds plus that extra.
	/// </summary>
	protected void ResetCoolDown() {
		if (!isStaticTurret) {
			CombatController.combatcontroller.deductFuel (fuelUsage);
		}
		timeToNextFire = (coolDown / bonusCooldown +(Random.value) * randomCooldownRange);
	}
}
