/*
 * Runs a boss through timed states: it lands, then keeps picking a random attack state, runs it
 * until its duration ends, and plays a death sequence once health is gone. Update holds the whole
 * state machine. currentStateTimer counts up against currentStateTime, and when it passes that
 * time the old state's exit actions run and the switch enters a new state. SprayAndPray and
 * AimedAttack then fire each frame from projectile pools built in Start, and SpawnMobs schedules
 * pooled enemies through the SpawnEnemy coroutine. DoDamage and OnCollisionEnter both check
 * curState, so the boss takes no damage while dashing or spawning.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BossScript : BaseEnemy {
	
	/// <summary>
	/// Update's random draw uses these integer values, so landing must stay first and rest last.
	/// </summary>
	public enum BossState {
		landing = 0, Idle = 1, AimedAttack = 2, DashAttack = 3, Charge = 4, SprayAndPray = 5, Spawn = 6, rest = 7
	}
	
	public float currentStateTimer;
	public float currentStateTime;
	public float landingTime;
	public float idleTime;
	public float AimedAttackTime;
	public float DashAttackTime;
	public float SprayandPrayTime;
	public float restTime;
	public float spawningTime;
	public float aimedAttackTime;
	
	[HideInInspector]
	public BossSpawn reportDeathTo;
	
	public Animator bossAnimator;
	
	//***********************************
	//Spawn Routine Variables***********
	//***********************************
	[Header("Spawn Routine Amounts")]
	public float minSpawnRadius;
	public float maxSpawnRadius;
	public EnemyTypes[] SpawnEnemies;
	public int[] SpawnEnemyQuantity; 
	public float[] timeBetweenEnemies;
	
	
	//***********************************
	//Spray and Pray Variables***********
	//***********************************
	[Header("Spray and Pray Variables")]
	public GameObject projectile;
	[HideInInspector] public List<BaseEnemyProjectile> projectiles = new List<BaseEnemyProjectile>();
	public float phase1CoolDown;
	public float phase2CoolDown;
	public bool phase1;
	public bool phase2;
	private float firingTimer;
	public AudioSource sprayChargeUp;
	public ParticleSystem sprayFireParticle;
	public Transform sprayFirePoint;
	
	
	//***********************************
	//Sound Effect Settings*************
	//***********************************
	[Header("Sound Effect Settings")]
	public AudioSource fireSound;
	[Range(0f, 1f)] public float volumeRangeMin;
	[Range(0f, 1f)] public float volumeRangeMax;
	[Range(0f, 1f)] public float pitchRangeMin;
	[Range(0f, 1f)] public float pitchRangeMax;
	
	
	//***********************************
	//Dash Attack Variables*************
	//***********************************
	[Header("Dash Attack")]
	public float dashDamage;
	
	
	
	//***********************************
	//Aimed Attack**********************
	//***********************************
	[Header("Aimed Attack")]
	public GameObject aimedAttackProjectile;
	public float aimedQuantityOfShots;
	public float aimedTimeBetweenShots;
	public List<BaseEnemyProjectile> aimedAttackProjectiles = new List<BaseEnemyProjectile>();
	private float aimedTimer;
	public AudioSource aimedAttackStart;
	public AudioSource aimedFireSound;
	public bool aimedAttackTrigger;
	[Range(0f, 1f)] public float aimedVolumeRangeMin;
	[Range(0f, 1f)] public float aimedVolumeRangeMax;
	[Range(0f, 1f)] public float aimedPitchRangeMin;
	[Range(0f, 1f)] public float aimedPitchRangeMax;
	
	
	
	public bool triggerDeath;
	public BossState curState;
	public bool debugMode;
	
	
	//***********************************
	//Boss Health Bar********************
	//***********************************
	
	[Header("Boss Health Bar")]
	public GameObject bossHealthBar;
	
	void Start() {
		
		curState = BossState.landing;
		
		currentStateTimer = 0f;
		currentStateTime = landingTime;
		
		GameObject obj;
		// Pools are filled only here. Firing reuses the first inactive projectile and skips the
		// shot when none is free.
		for (int i = 0; i < projectileQuantity; i ++) {
			obj = Instantiate(projectile);
			obj.SetActive(false);
			projectiles.Add(obj.GetComponent<BaseEnemyProjectile>());
		}
		
		// This compares an int with a float, so an aimedQuantityOfShots of 3.5 creates four
		// projectiles (indices 0 through 3).
		for (int i = 0; i < aimedQuantityOfShots; i ++) {
			obj = Instantiate(aimedAttackProjectile);
			obj.SetActive(false);
			aimedAttackProjectiles.Add(obj.GetComponent<BaseEnemyProjectile>());
		}
		
		health = startHealth;
		
		if(deathEffect == null) {
			deathEffect = EffectsController.effectscontroller.GetParticleByID(deathEffectTag);
		}
		
		bossHealthBar.SetActive(true);
		
	}
	
	
	void Update() {
		
		currentStateTimer += Time.deltaTime;
		
		if (health > 0f) {
			if (currentStateTimer > currentStateTime) {
				
				currentStateTimer = 0f;
				// Zeroing the duration means a state that sets no new one (Charge, or landing in
				// debug mode) is evaluated again on the very next frame.
				currentStateTime = 0f;
				
				if (!debugMode) {
					
					if (curState == BossState.landing) {
						
						// The boss stops counting as spawning and registers with EnemyController
						// only when landing ends.
						isSpawning = false;
						
						EnemyController.control.Register(this);
						
					}
					
					if (curState == BossState.AimedAttack) {
						
						// Leaving AimedAttack resets the parent rotation that aiming had turned.
						transformCache.parent.rotation = Quaternion.Euler(0f, 0f, 0f);
						
					}
					
				}
				
				// Outside debug mode, SprayAndPray is always followed by rest. Rest has no case in
				// the switch and ends only through a new random draw.
				if (curState == BossState.SprayAndPray && !debugMode) {
					
					
					curState = BossState.rest;
					currentStateTime = restTime;
					
				} else {
					
					int nextState = 0;
					
					if (!debugMode) {
						
						bool getState = false;
						
						while (!getState) {
							
							// The enum has 8 values, so Range(1, 6.99) floored gives 1 to 6,
							// meaning Idle through Spawn; landing and rest are never drawn. For
							// example, 4.7 floors to 4, which is Charge. The loop draws again
							// until the result differs from curState.
							nextState = Convert.ToInt32(Mathf.Floor(UnityEngine.Random.Range(1f, Enum.GetValues(typeof(BossState)).Length-1f-0.01f)));
							
							if (((BossState)nextState) != curState) {
								getState = true;
							}
							
						}
						
					} else {
						
						// In debug mode the current state is entered again instead of drawing a
						// new one.
						nextState = (int)curState;
						
					}
					
					switch ((BossState)nextState) {
						
						case BossState.Idle:
							
							bossAnimator.SetTrigger("Idle");
							
							currentStateTime = idleTime;
							
							bossAnimator.SetBool("IdleState",true);
							
							curState = BossState.Idle;
							
							break;
						
						// Charge sets no duration and leaves curState unchanged, so the next frame
						// draws again.
						case BossState.Charge:
							
							
							break;
						
						case BossState.Spawn:
							
							bossAnimator.SetTrigger("Spawn");
							
							curState = BossState.Spawn;
							
							// SpawnMobs only schedules coroutines, so enemies appear over the
							// following seconds while the boss is immune.
							SpawnMobs();
							
							currentStateTime = spawningTime;
							
							break;
						
						case BossState.SprayAndPray:
							
							bossAnimator.SetTrigger("Spray");
							
							sprayChargeUp.Play();
							
							firingTimer = 0f;
							
							currentStateTime = SprayandPrayTime;
							
							curState = BossState.SprayAndPray;
							
							break;
						
						case BossState.DashAttack:
							
							bossAnimator.SetTrigger("DashAttack");
							
							currentStateTime = DashAttackTime;
							
							curState = BossState.DashAttack;
							
							break;
						
						case BossState.AimedAttack:
							
							aimedAttackStart.Play();
							
							aimedTimer = 0f;
							
							currentStateTime = AimedAttackTime;
							
							bossAnimator.SetTrigger("Aiming");
							
							curState = BossState.AimedAttack;
							
							break;
						
					}
					
				}
				
			}
			
			if (curState == BossState.SprayAndPray) {
				
				// phase1 wins over phase2, and if both are false nothing fires. firingTimer was
				// zeroed on entry, so the first shot waits one full cooldown.
				if (phase1) {
					
					firingTimer += Time.deltaTime;
					
					if (firingTimer > phase1CoolDown) {
						
						firingTimer = 0f;
						
						FireProjectile();
						
					}
					
				} else if (phase2) {
					
					firingTimer += Time.deltaTime;
					
					if (firingTimer > phase2CoolDown) {
						
						firingTimer = 0f;
						
						FireProjectile();
						
					}
					
				}
				
			}
			
			if (curState == BossState.AimedAttack) {
				
				
				rotationTarget = BossRotationTarget();
				
				// The parent turns at most maxLookAtRotationDelta degrees per second and stops
				// once it is within rotationEpsilon of the target.
				if (Quaternion.Angle (transformCache.parent.rotation, rotationTarget) > rotationEpsilon) {
					transformCache.parent.rotation = Quaternion.RotateTowards (transformCache.parent.rotation, rotationTarget, maxLookAtRotationDelta * Time.deltaTime);
				}
				
				
				aimedTimer += Time.deltaTime;
				
				// With aimedTimeBetweenShots at 0.5, a shot leaves about every half second, so
				// AimedAttackTime bounds the shot count. A shot is lost when no pooled projectile
				// is free.
				if (aimedTimer > aimedTimeBetweenShots) {
					
					aimedTimer = 0f;
					
					FireAimedProjectile();
					
				}
				
			}
			
		} else {
			// The death bookkeeping runs only once, guarded by isDead.
			if (!isDead) {
				isDead = true;
				
				EnemyController.control.DeRegister(this);
				EnemyController.control.DeRegister(this);
				
				bossAnimator.SetTrigger("Death");
				
				deathSound.Play();
			}
			
			// Nothing in this class sets triggerDeath. Once it is true, the boss reports its kill,
			// hides its meshes, emits the death effect and destroys its parent object, and this
			// object with it.
			if (triggerDeath) {
				
				
				reportDeathTo.ReportBossKilled();
				bossAnimator.Stop();
				
				DisableMeshes();
				DisableMovementMeshes();
				
				deathEffect.Emit(transformCache.position, transformCache.forward, 0);
				
				transform.parent.gameObject.SetActive(false);
				Destroy(transform.parent.gameObject);
				
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Flattens the boss-to-ship vector onto the horizontal plane and negates it, so the forward
	/// axis of the returned rotation points away from the ship.
	/// </summary>
	protected Quaternion BossRotationTarget()
	{
		Vector3 pointDiff = SetStaticShipObject.shipTransformCache.position - transformCache.parent.position;
		pointDiff.y = 0;
		pointDiff = -pointDiff;
		return Quaternion.LookRotation(pointDiff);
	}
	
	
	/// <summary>
	/// SpawnEnemies, SpawnEnemyQuantity and timeBetweenEnemies are parallel arrays indexed by enemy
	/// type. Each type's delay starts at 1 second and grows by its timeBetweenEnemies entry for
	/// each enemy obtained, so 3 enemies with 0.5 appear at 1, 1.5 and 2 seconds. A null from the
	/// pool skips that enemy without adding to the delay.
	/// </summary>
	private void SpawnMobs() {
		
		float timer;
		
		for (int i = 0; i < SpawnEnemies.Length; i++) {
			
			timer = 1f;
			
			for (int j = 0; j < SpawnEnemyQuantity[i]; j++) {
				
				BaseEnemy nextEnemy = EnemyPoolController.poolControl.inactiveEnemy(SpawnEnemies[i]);
				
				if (nextEnemy != null) {
					
					// The flag is set before the delayed Spawn call, so it holds for the whole
					// wait.
					nextEnemy.isSpawning = true;
					
					StartCoroutine(SpawnEnemy(timer, transformCache.position + StarMaths.randomPointInsideCircleMinDistance(minSpawnRadius, maxSpawnRadius), nextEnemy));
					
					timer += timeBetweenEnemies[i];
					
				}
				
			}
			
		}
		
	}
	
	
	private IEnumerator SpawnEnemy(float wait, Vector3 position, BaseEnemy spawnee) {
		
		yield return new WaitForSeconds(wait);
		
		spawnee.Spawn(position);
		
	}
	
	public override void DoDamage(BaseProjectile proj, float damage, DamageType typeOfDamage) {
		
		// No damage is taken during DashAttack or Spawn. Convert.ToInt32 rounds to nearest with
		// ties to even, so damage 10 with multiplier 1.25 removes 12, and 0.4 removes nothing.
		if (curState != BossState.DashAttack && curState != BossState.Spawn) {
			
			health -= Convert.ToInt32((damage*DamageMultiplier((int)typeOfDamage)));
			
		}
		
	}
	
	/// <summary>
	/// Takes the first inactive projectile from the aimed pool, places it at the boss and fires it
	/// at the ship's current position. If all are active, nothing fires.
	/// </summary>
	private void FireAimedProjectile() {
		
		for (int i = 0; i < aimedAttackProjectiles.Count; i++) {
			
			if (!aimedAttackProjectiles[i].isActive()) {
				
				BaseEnemyProjectile projectile = aimedAttackProjectiles[i];
				
				if (aimedFireSound != null) {
					aimedFireSound.pitch = UnityEngine.Random.Range(aimedPitchRangeMin, aimedPitchRangeMax);
					aimedFireSound.volume = UnityEngine.Random.Range(aimedVolumeRangeMin, aimedVolumeRangeMax);
					aimedFireSound.Play();
				}
				
				projectile.transform.position = transformCache.position;
				
				projectile.Fire(SetStaticShipObject.shipTransformCache.position);
				
				return;
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Follows the same pool pattern as the aimed shot, but fires from sprayFirePoint along its
	/// forward direction and emits one muzzle particle.
	/// </summary>
	private void FireProjectile() {
		
		for (int i = 0; i < projectiles.Count; i++) {
			
			if (!projectiles[i].isActive()) {
				
				BaseEnemyProjectile projectile = projectiles[i];
				
				if (fireSound != null) {
					fireSound.pitch = UnityEngine.Random.Range(pitchRangeMin, pitchRangeMax);
					fireSound.volume = UnityEngine.Random.Range(volumeRangeMin, volumeRangeMax);
					fireSound.Play();
				}
				
				sprayFireParticle.Emit(1);
				
				projectile.transform.position = sprayFirePoint.position;
				
				projectile.FireForward(sprayFirePoint.forward);
				
				return;
				
			}
			
		}
		
	}
	
	void OnCollisionEnter(Collision collision) {
		
		if (collision.collider.CompareTag("Player")) {
			
			if (curState == BossState.DashAttack) {
				
				// Contact damage applies only during DashAttack, at the first contact point, with
				// dashDamage rounded to an integer.
				CombatController.combatcontroller.deductHealth(Convert.ToInt32(dashDamage), collision.contacts[0].point);
			}
			
		}
		
	}
	
}
