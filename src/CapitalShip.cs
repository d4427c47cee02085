/*
 * Runs an enemy ship with two independent weapon sets that fire only while its SimpleAI reports
 * the player in range, and that strafes sideways during that time. Awake builds one projectile
 * pool per weapon. Update copies the range flag, advances the second weapon's timer and calls
 * FireProjectile or FireProjectile2 when their intervals pass. FixedUpdate applies the strafing
 * force. Each weapon cycles through its own fire positions, can aim at the ship, and can use a
 * separate delay per position before its next shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CapitalShip : BaseEnemy {
	
	private SimpleAI aiscript;
	
	[Tooltip("The prefab of the projectile to load")]
	public GameObject projectile;
	[HideInInspector]
	public List<BaseEnemyProjectile> projectiles = new List<BaseEnemyProjectile>();
	
	[Header("Strafing Shit")]
	public float strafeForce;
	[HideInInspector]
	public bool isInRange;
	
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
	//Weapon 2 Settings******************
	//***********************************
	[Header("Weapon Set 2")]
	public float W2TimeBetweenShots = 0.3f;
	public float[] W2MultiShotTimers;
	public Transform[] W2FirePositions;
	public Animator[] W2FireAnimation;
	public string W2FireParticleTag;
	private EffectsItem W2FireEffect;
	public int W2FireParticleCount;
	public bool W2aimAtPlayer = true;
	public int W2ProjectileQuantity;
	public GameObject W2Projectile;
	public List<BaseEnemyProjectile> W2projectiles = new List<BaseEnemyProjectile>();
	private float W2ShotTimer;
	private int W2currentFirePosition;
	
	
	//***********************************
	//Weapon 2 Sound Effect Settings*************
	//***********************************
	[Header("Weapon 2Sound Effect Settings")]
	public AudioSource W2fireSound;
	[Range(0f, 1f)] public float W2volumeRangeMin;
	[Range(0f, 1f)] public float W2volumeRangeMax;
	[Range(0f, 1f)] public float W2pitchRangeMin;
	[Range(0f, 1f)] public float W2pitchRangeMax;
	
	//***********************************
	//Orientated projectiles*************
	//***********************************
	[Header("Fire Aiming")]
	public bool aimAtPlayer = true;
	
	private Transform firePos;
	private Transform firePos2;
	
	public override void DoDamage(BaseProjectile proj, float damage, DamageType typeOfDamage) {
		health -= (damage*DamageMultiplier((int)typeOfDamage));
	}
	
	
	/// <summary>
	/// Resets the second weapon's timer and fire position each time the object is enabled, before
	/// the base class does its own reset.
	/// </summary>
	public override void OnEnable() {
		W2ShotTimer = 0f;
		W2currentFirePosition = 0;
		isInRange = false;
		
		base.OnEnable();
	}
	
	void Awake() {
		
		base.Awake();
		
		GameObject obj;
		for (int i = 0; i < projectileQuantity; i ++) {
			obj = Instantiate(projectile);
			obj.SetActive(false);
			projectiles.Add(obj.GetComponent<BaseEnemyProjectile>());
		}
		
		for (int i = 0; i < W2ProjectileQuantity; i ++) {
			// The second pool falls back to the main projectile prefab when W2Projectile is unset.
			obj = Instantiate(W2Projectile != null ? W2Projectile : projectile);
			obj.SetActive(false);
			W2projectiles.Add(obj.GetComponent<BaseEnemyProjectile>());
		}
		
		rb = gameObject.GetComponent<Rigidbody>();
		aiscript = GetComponent<SimpleAI>();
		
		if (fireSound != null) {
			fireSound.Stop();
		}
		
	}
	
	void Start() {
		
		base.Start();
		
		// The effect is looked up only when a tag is given.
		if (W2FireEffect == null && W2FireParticleTag != string.Empty) {
			W2FireEffect = EffectsController.effectscontroller.GetParticleByID(W2FireParticleTag);
		}
		
	}
	
	
	void EnableThis() {
		gameObject.SetActive(true);
	}
	
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		
		if (!isSpawning) {
			// Range is read from SimpleAI only after spawning ends. While spawning, the ship
			// neither fires nor updates its movement animation.
			isInRange = aiscript.isInRange;
			
			//Weapon 2 Update
			if (W2ShotTimer < W2TimeBetweenShots) {
				// The timer stops adding once it is at or past W2TimeBetweenShots, so time spent
				// out of range does not pile up. A shot fires on the first in-range frame once the
				// timer is past the interval.
				W2ShotTimer += Time.deltaTime;
			}
			
			
			if (isInRange && !isDead) {
				
				if (shotTimer > timeBetweenShots) {
					FireProjectile();
				}
				
				if (W2ShotTimer > W2TimeBetweenShots) {
					FireProjectile2();
				}
				
				SetMovementAnimationSpeed();
				
			} else {
				
				// Out of range, hidden movement meshes are shown again.
				if (!movementMeshesEnabled && !isDead) {
					EnableMovementMeshes();
				}
				
				if (!isDead) {
					SetMovementAnimationSpeed();
				}
			}
		}
	}
	
	void FixedUpdate() {
		
		if (isInRange) {
			
			// Pushes along the ship's right axis, with the level's enemyStrafeDirection setting
			// the side and scale.
			rb.AddForce(transformCache.right*LevelController.levelcontroller.enemyStrafeDirection*strafeForce);
		}
		
	}
	
	private void FireProjectile() {
		// Only the first inactive pooled projectile is used. When all are active, shotTimer is not
		// reset, so the shot is tried again next frame.
		if (CombatController.combatcontroller.CanEnemyFire() && !IsDead() && isInRange) {
			
			for (int i = 0; i < projectiles.Count; i++) {
				if (!projectiles[i].isActive()) {
					BaseEnemyProjectile projectile = projectiles[i];
					
					if (fireSound != null) {
						fireSound.pitch = UnityEngine.Random.Range(pitchRangeMin, pitchRangeMax);
						fireSound.volume = UnityEngine.Random.Range(volumeRangeMin, volumeRangeMax);
						fireSound.Play();
					}
					
					if (firePositions.Length > 0) {
						
						firePos = nextFirePosition();
						
						if (fireAnimation.Length > 0) {
							currentFireAnimator().SetTrigger("Fire");
						}
						
						projectile.transform.position = firePos.position;
					} else {
						projectile.transform.position = transformCache.position;
					}
					
					if (aimAtPlayer) {
						
						projectile.Fire(SetStaticShipObject.shipTransformCache.position);
						
					} else {
						if (firePositions.Length > 0) {
							projectile.FireForward(firePos.forward);
						} else {
							projectile.FireForward(transformCache.forward);
						}
						
					}
					
					if (fireParticleGlobal != null) {
						fireParticleGlobal.Emit(projectile.transform.position, projectile.transform.forward, fireParticleCount);
					}
					
					if (multiShotTimers.Length > 0) {
						// Each position can have its own delay, so with multiShotTimers of {0.2,
						// 1.0} the gaps alternate short and long. The array is indexed by
						// currentFirePosition, so it needs an entry for each position index.
						timeBetweenShots = multiShotTimers[currentFirePosition];
					}
					
					shotTimer = 0f;
					return;
				}
			}
		}
	}
	
	private void FireProjectile2() {
		// Mirrors FireProjectile for weapon set 2, with its own pool, positions, sound, effect and
		// timers.
		if (CombatController.combatcontroller.CanEnemyFire() && !IsDead() && isInRange) {
			
			for (int i = 0; i < W2projectiles.Count; i++) {
				if (!W2projectiles[i].isActive()) {
					BaseEnemyProjectile projectile = W2projectiles[i];
					
					if (W2fireSound != null) {
						W2fireSound.pitch = UnityEngine.Random.Range(W2pitchRangeMin, W2pitchRangeMax);
						W2fireSound.volume = UnityEngine.Random.Range(W2volumeRangeMin, W2volumeRangeMax);
						W2fireSound.Play();
					}
					
					if (W2FirePositions.Length > 0) {
						
						firePos2 = nextFirePosition2();
						
						if (W2FireAnimation.Length > 0) {
							currentFireAnimator2().SetTrigger("Fire");
						}
						
						projectile.transform.position = firePos2.position;
					} else {
						projectile.transform.position = transformCache.position;
					}
					
					if (W2aimAtPlayer) {
						
						projectile.Fire(SetStaticShipObject.shipTransformCache.position);
						
					} else {
						if (W2FirePositions.Length > 0) {
							projectile.FireForward(firePos2.forward);
						} else {
							projectile.FireForward(transformCache.forward);
						}
						
					}
					
					if (W2FireEffect != null) {
						W2FireEffect.Emit(projectile.transform.position, projectile.transform.forward, W2FireParticleCount);
					}
					
					// The array is indexed by the chosen fire position, so it needs at least as
					// many entries as W2FirePositions, and at least one entry when there are no
					// positions.
					if (W2MultiShotTimers.Length > 0) {
						W2TimeBetweenShots = W2MultiShotTimers[W2currentFirePosition];
					}
					
					W2ShotTimer = 0f;
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Advances and wraps the index before returning it. With three positions, the first call after
	/// enabling returns index 1, then 2, then 0. With one position it always returns 0.
	/// </summary>
	protected Transform nextFirePosition2() {
		if (W2currentFirePosition + 1 > W2FirePositions.Length - 1) {
			W2currentFirePosition = 0;
		} else {
			W2currentFirePosition++;
		}
		
		return W2FirePositions[W2currentFirePosition];
	}
	
	/// <summary>
	/// Returns the animator at the index nextFirePosition2 last chose, so W2FireAnimation entries
	/// pair with W2FirePositions by index.
	/// </summary>
	protected Animator currentFireAnimator2() {
		return W2FireAnimation[W2currentFirePosition];
	}
	
}
