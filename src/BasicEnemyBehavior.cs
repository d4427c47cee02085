/*
 * Drives a standard enemy's attack. A fixed pool of projectiles is created up front. Each frame
 * the range flag is copied from the SimpleAI component. Once the inherited shot timer passes the
 * interval, a free pooled projectile is placed at a fire point and launched. Movement animation
 * speed is refreshed every frame while the enemy is alive and not spawning.
 */
using UnityEngine;
using Pathfinding;
using System.Collections.Generic;

public class BasicEnemyBehavior : BaseEnemy
{
	SimpleAI aiscript;
	public GameObject projectile;
	public List<BaseEnemyProjectile> projectiles = new List<BaseEnemyProjectile>();
	public ParticleSystem fireParticle;

	public float followDistance;
	public bool isInRange;
	public AudioSource fireSound;

	Transform firePos;
	[Header("Fire Aiming")]
	public bool aimAtPlayer = true;

	override public void DoDamage (BaseProjectile proj, float damage, DamageType typeOfDamage)
	{
		// Damage is scaled by the multiplier for the damage type's integer value; death is not
		// decided here.
		health -= damage * DamageMultiplier((int)typeOfDamage);
	}

	override public void OnEnable ()
	{
		// Cleared before the base enable so a reused enemy does not start out in range; the next
		// Update copies the real value from SimpleAI.
		isInRange = false;
		base.OnEnable ();

	}

	void Awake ()
	{
		base.Awake ();
		GameObject obj;
		// Pool of projectileQuantity projectiles, all created inactive; FireProjectile only reuses
		// these and never creates more.
		for (int i = 0; i < projectileQuantity; i++) {
			obj = Instantiate (projectile);

			obj.SetActive (false);
			projectiles.Add (obj.GetComponent<BaseEnemyProjectile> ());
		}

		rb = gameObject.GetComponent<Rigidbody> ();
		aiscript = GetComponent<SimpleAI> ();

		if (fireSound != null) {
			fireSound.Stop ();
		}
	}

	void EnableThis ()
	{
		gameObject.SetActive (true);
	}

	override public void Update ()
	{
		base.Update ();

		if (!isSpawning) { // Do attack opponents if not spawning
			isInRange = aiscript.isInRange;
			if (isInRange && !isDead) { // Check fire range
				// If every pooled projectile is still active, FireProjectile fires nothing and
				// leaves shotTimer unreset, so the shot is retried next frame.
				if (shotTimer > timeBetweenShots) {
					FireProjectile ();
				}



				SetMovementAnimationSpeed ();
			} else {
				if (!movementMeshesEnabled && !isDead) {
					EnableMovementMeshes ();
				}
				if (!isDead) {
					SetMovementAnimationSpeed ();	
				}

			}
		}
	}

	void FireProjectile ()
	{
		if (CombatController.combatcontroller.CanEnemyFire () && !IsDead () && isInRange) {
			
			for (int i = 0; i < projectiles.Count; i++) {
				if (!projectiles [i].isActive ()) {
					BaseEnemyProjectile end = projectiles [i];
					if (fireParticle != null) {
						fireParticle.Play ();
					}

					if (fireSound != null) {
						fireSound.Play ();
					}

					// With fire positions, the projectile starts at the next fire point and that
					// point's animator gets the Fire trigger; otherwise it starts at the enemy's
					// own position.
					if (firePositions.Length > 0) {
						firePos = nextFirePosition ();
						if (fireAnimation.Length > 0) {
							currentFireAnimator ().SetTrigger ("Fire");
						}
						end.transform.position = firePos.position;
					} else {
						end.transform.position = transformCache.position;
					}
					if (aimAtPlayer) {
						end.Fire (SetStaticShipObject.shipTransformCache.position);
					} else {
						if (firePositions.Length > 0) {
							end.FireForward (firePos.forward);
						} else {
							end.FireForward (transformCache.forward);
						}
					}

					if (fireParticleGlobal != null) {
						fireParticleGlobal.Emit (end.transform.position, end.transform.forward, fireParticleCount);
					}

					// The interval for the next shot is read at currentFirePosition, so the gap
					// between shots can differ per fire point.
					if (multiShotTimers.Length > 0) {
						timeBetweenShots = multiShotTimers [currentFirePosition];
					}

					shotTimer = 0;
					break;
				}
			}
		}
	}
}
