/*
 * Drives a pooled enemy from spawn to death: it grows and spins in, then registers with
 * EnemyController, counts its shot timer, checks its health and moves back near the ship when it
 * gets too far away. OnEnable resets all per-life state so a pooled object can be reused, and
 * Spawn places and activates it. Once health reaches zero, Despawn does the bookkeeping and drops
 * resources, Update hides the visuals and plays the death effects, and the private Destroy method
 * runs after deathTimer. Subclasses supply DoDamage and use the shared helpers for fleeing, target
 * prediction, destinations, damage multipliers and cycling fire points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public abstract class BaseEnemy : MonoBehaviour
{
	public bool ignoreMovementAI;
	public bool propItem;

	protected bool particlesEnabled = true;
	protected bool movementMeshesEnabled = true;

	//Basic Shooter Meshes and Animations
	[Header("Look and Feel")]
	public bool randomiseTexture;
	public MeshFilter[] meshes;
	/// <summary>
	/// Keeps each filter's UVs from the first time they were randomised, so later randomisation
	/// starts from them and not from an already shrunk set.
	/// </summary>
	private Dictionary<MeshFilter, Vector2[]> baseUVs = new Dictionary<MeshFilter, Vector2[]>();
	public float CameraInfluence;
	public GameObject icon;

	[Header("Meshes & Animators")]
	public MeshRenderer[] modelMeshes;
	public GameObject[] movementMeshes;
	public Animator[] movementAnimations;
	public Collider collider;
	
	//Enemy Stats
	[Header("Stats")]
	public float startHealth;

	public float health;

	[HideInInspector]
	public float shield;
	public float startShield;

	public EnemyTypes typeOfEnemy;

	[Tooltip("Enter in anything other than 100% damage")]
	public EnemyWeakness[] damageMultipliers;

	/// <summary>
	/// After the first OnEnable this holds the squared distance, for example 50 becomes 2500, so
	/// Update can compare it with sqrMagnitude and not take a square root.
	/// </summary>
	public float despawnDistance;
	/// <summary>
	/// Makes sure the distance is squared only once, even though OnEnable runs on every reuse from
	/// the pool.
	/// </summary>
	private bool despawndistset;

	//Enemy Spawning
	[Header("Spawn Animation")]
	public float spawnTime;
	protected float spawnTimer;
	public Vector3 originalScale;
	public Vector3 spawnScale;

	//Enemy Despawning
	[Header("Death Animation")]
	public float deathTimer;
	[HideInInspector]
	public bool isDead;
	protected bool hasDoneDeathAnimation;
	protected bool hasDeductedItself;
	public AudioSource deathSound;
	public float resourceChance;
	public int resourcesToDrop;

	[Header("Death Effects")]
	public string deathEffectTag;
	public int deathEffectEmit;
	protected EffectsItem deathEffect;
    public string debrisEffectString;
    private EffectsItem debrisEffect;

    //Player damager settings
    [Header("Weapon Targetting")]
	public int baseTurretTargetting;
	public float baseturretDamage;

	[Header("Debugging Only Weapon Targetting")]
	public int turretTargetting;
	public float turretDamage;

	//Projectile settings
	[Header("Projectile")]
	public float timeBetweenShots = 2f;
	protected int currentFirePosition;
	public float[] multiShotTimers;
	public Transform[] firePositions;
	public Transform[] fireParticlePositions;
	public Animator[] fireAnimation;
	public string fireParticleTag;
	protected EffectsItem fireParticleGlobal;
	public int fireParticleCount;
	public int projectileQuantity;

	//Enemy timer counter
	[HideInInspector]
	public float shotTimer;

	//Gameobject and transform cache
	[HideInInspector]
	public Transform transformCache;
	[HideInInspector]
	public GameObject goCache;
	protected Rigidbody rb;

	//Enemy AI
	[HideInInspector]
	public bool isSpawning;
	[HideInInspector]
	public ThreatWave threatWave;
	/// <summary>
	/// Holds one multiplier per DamageType, indexed by the enum's integer value; entries without a
	/// configured weakness stay 0.
	/// </summary>
	protected float[] damageWeakness;

	//Fleeing settings
	protected bool hasFleed;
	protected bool isFleeing;
	protected float sqrFleeDistance;
	protected AIPathAgent aiAgent;
	[Header("AI Target Prediction")]
	public bool usePrediction;

	[Tooltip("How far to predict the distance ahead of the target. Lower values indicate less distance should be predicated")]
	public float targetDistPrediction = 20f;
	[Tooltip("Multiplier for predicting the look ahead distance")]
	public float targetDistPredictionMult = 20f;

	[Header("AI Fleeing")]
	public float fleePercentage;
	public float fleeDistance = 12f;

	[Header("AI Stats")]
	public float firingRange;
	protected float sqrFiringRange;
	public LayerMask blockingLayer;
	public LayerMask shipLayer;
	protected Ray rayCache;

	[Header("AI In Range Values")]
	public float rotationEpsilon = 0.5f;
	[Tooltip("The maximum number of angles the agent can rotate in a single tick")]
	public float maxLookAtRotationDelta = 1f;
	protected Quaternion rotationTarget;
	Vector3 targetPosition;
	float distance;
	float speedt;
	float futurePrediction;
	Vector3 prevTargetPosition;

	//animation
	private int hashName = Animator.StringToHash("Speed");
	private float startRotation;
	private float spawnRotation;

	public abstract void DoDamage(BaseProjectile proj, float damage, DamageType typeOfDamage);

	/// <summary>
	/// Resets per-life state whenever the object is activated, which also happens inside Spawn.
	/// Health is rescaled only when a LevelController exists; otherwise it keeps its earlier value.
	/// </summary>
	public virtual void OnEnable()
	{
		if (goCache == null)
		{
			goCache = gameObject;
		}
		spawnTimer = 0f;
		isDead = false;
		if (LevelController.levelcontroller != null)
		{
			health = startHealth * LevelController.levelcontroller.enemyHealthMultiplier;
		}
		shield = startShield;
		hasDeductedItself = false;
		transform.rotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up);
		startRotation = transform.rotation.eulerAngles.y;
		// The integer overload returns 5 to 9; this sets how fast the enemy spins while it spawns.
		spawnRotation = UnityEngine.Random.Range(5, 10);
		// Targetting and damage may be changed during a life, so each life starts again from the
		// base values.
		turretTargetting = baseTurretTargetting;
		turretDamage = baseturretDamage;
		transformCache = transform;
		hasDoneDeathAnimation = false;
		currentFirePosition = 0;
		foreach (MeshRenderer mesh in modelMeshes)
		{
			if (mesh != null)
			{
				mesh.enabled = true;
			}
		}
		EnableMovementMeshes();
		if (collider != null)
		{
			collider.enabled = true;
		}
		if (deathSound != null)
		{
			deathSound.Stop();
		}

		if (!despawndistset)
		{
			despawnDistance = Mathf.Pow(despawnDistance, 2);
			despawndistset = true;
		}
		rb = GetComponent<Rigidbody>();

		if (randomiseTexture)
		{
			// Casting a value in [0, 3.99) to int gives 0 to 3, which picks one of four quadrants
			// of the texture.
			float rand = UnityEngine.Random.Range(0f, 3.99f);
			int val = (int)rand;
			float horzOverride = 0f;
			float vertOverride = 0f;
			switch (val)
			{
				case 0:
					break;
				case 1:
					vertOverride = 0.5f;
					break;
				case 2:
					horzOverride = 0.5f;
					break;
				case 3:
					horzOverride = 0.5f;
					vertOverride = 0.5f;
					break;
				default:
					break;
			}
			foreach (MeshFilter mesh in meshes)
			{
				// Reading mesh.mesh gives this filter its own mesh copy, so other users of the
				// mesh asset are not changed. Its first UVs are kept, so each reuse from the pool
				// starts from them again.
				if (!baseUVs.ContainsKey(mesh))
				{
					baseUVs[mesh] = mesh.mesh.uv;
				}
				Vector2[] uvs = (Vector2[])baseUVs[mesh].Clone();
				for (int i = 0; i < uvs.Length; i++)
				{
					// Halves each UV and shifts it into the chosen quadrant; with case 3, (0,0)
					// maps to (0.5,0.5) and (1,1) stays at (1,1).
					uvs[i] = new Vector2((uvs[i].x * 0.5f) + horzOverride, (uvs[i].y * 0.5f) + vertOverride);
				}
				mesh.mesh.uv = uvs;
			}
		}
	}

	/// <summary>
	/// Looks up the shared effect objects by tag once; later Start calls skip any effect that is
	/// already set.
	/// </summary>
	public virtual void Start()
	{
		if (deathEffect == null)
		{
			deathEffect = EffectsController.effectscontroller.GetParticleByID(deathEffectTag);
		}

        
        if(debrisEffect == null)
        {
            debrisEffect = EffectsController.effectscontroller.GetParticleByID(debrisEffectString);
        }

        if (fireParticleGlobal == null && fireParticleTag != string.Empty)
		{
			fireParticleGlobal = EffectsController.effectscontroller.GetParticleByID(fireParticleTag);
		}
	}

	/// <summary>
	/// The Invoke in Update calls this by name after deathTimer. A prop item is removed from
	/// WeaponControl and destroyed; any other enemy is only deactivated, so the pool can reuse it.
	/// </summary>
	void Destroy()
	{
		if (propItem)
        {
			WeaponControl.weaponcontrol.DeRegisterEnemy(this);

			Destroy(gameObject);
        }

		gameObject.SetActive(false);
		// Drops any pending invokes, so a scheduled Destroy cannot fire on a later life of this
		// object.
		CancelInvoke();
	}

	private void OnDisable()
	{
	}

	public bool IsDead()
	{
		return isDead;
	}

	/// <summary>
	/// Builds the damageWeakness table. Each configured weakness's typeOfDamage must cast to an
	/// index below the number of DamageType names.
	/// </summary>
	public virtual void Awake()
	{
		damageWeakness = new float[Enum.GetNames(typeof(DamageType)).Length];
		Array.Clear(damageWeakness, 0, damageWeakness.Length);
		foreach (EnemyWeakness weakness in damageMultipliers)
		{
			damageWeakness[(int)weakness.typeOfDamage] = weakness.damageBonus;
		}
	}

	public virtual void Update()
	{
		if (isSpawning)
		{
			// Lerp clamps t at 1, so the scale settles at originalScale. The spin angle is
			// startRotation plus spawnRotation times 75 degrees per second; with spawnRotation 5
			// it turns 375 degrees in the first second.
			spawnTimer += Time.deltaTime;
			transform.localScale = Vector3.Lerp(spawnScale, originalScale, (spawnTimer / spawnTime));
			rb.rotation = Quaternion.AngleAxis(startRotation + (spawnRotation * spawnTimer * 75), Vector3.up);

			if (spawnTimer > spawnTime)
			{
				isSpawning = false;
				// Registration happens only at the end of the spawn animation, so the controller
				// does not see the enemy until it has fully grown in.
				EnemyController.control.Register(this);
			}
		}

		if (!isSpawning)
		{
			if (shotTimer < timeBetweenShots)
			{
				shotTimer += Time.deltaTime;
			}

			if (health <= 0)
			{
				isDead = true;
			}

			// hasDeductedItself makes the death bookkeeping and the delayed Destroy happen once
			// per life, even though isDead stays true on later frames.
			if (isDead && !hasDeductedItself)
			{
				Despawn();
				Invoke("Destroy", deathTimer);
			}
			if (!ignoreMovementAI)
            {
				if ((SetStaticShipObject.shipTransformCache.position - transformCache.position).sqrMagnitude > despawnDistance)
				{
					Reposition();
				}
			}
			
		}
		// Sits outside the !isSpawning block and is guarded by its own flag, so the death visuals
		// and sound play once per life.
		if (isDead && !hasDoneDeathAnimation)
		{
			DisableMeshes();
			DisableMovementMeshes();
			if (icon != null)
			{
				icon.SetActive(false);
			}
			if (collider != null)
			{
				collider.enabled = false;
			}
			if (deathEffect != null)
			{
				deathEffect.Emit(transformCache.position, transformCache.forward, deathEffectEmit);
			}
			hasDoneDeathAnimation = true;
			if (deathSound != null)
			{
				deathSound.Play();
			}
		}
	}
	
	void Reposition()
	{
		transformCache.position = ThreatSpawn.spawncontrol.RequestNewPosition();
	}

	/// <summary>
	/// Records the death with CombatController, takes one off the wave's count (or off ThreatSpawn
	/// when no wave is set; prop items skip this step), deregisters from EnemyController, emits
	/// debris and drops resources.
	/// </summary>
	void Despawn()
	{
		CombatController.combatcontroller.RegisterEnemyDeath(typeOfEnemy);
		if (!propItem)
		{
			if (threatWave != null)
			{
				if (threatWave.currentEnemies > 0f)
				{
					threatWave.currentEnemies--;
				}
			}
			else
			{
				ThreatSpawn.spawncontrol.deductEnemy(typeOfEnemy);
			}
		}
		hasDeductedItself = true;
		EnemyController.control.DeRegister(this);

        if(debrisEffect != null)
        {
            debrisEffect.Emit(this.transform.position, this.transform.forward, 1);
        }
        DropResources();
    }

	/// <summary>
	/// Splits resourcesToDrop into one piece per 20000 plus one more, using integer division. With
	/// 45000 this gives 3 pieces of 15000 each, and with 10000 one piece of 10000, each scaled by
	/// the level's scrap multiplier.
	/// </summary>
	protected void DropResources()
	{
		if (resourcesToDrop > 0)
		{
			int numberToSpawn = resourcesToDrop/20000;
			numberToSpawn++;
			for (int i = 0; i < numberToSpawn; i++)
			{
				Resource resource = ResourcePool.resourcepool.GetResource(ResourceType.scrap);
				resource.Spawn(new Vector3(transformCache.position.x + UnityEngine.Random.Range(-0.3f, 0.3f), 1f, transformCache.position.z + UnityEngine.Random.Range(-0.3f, 0.3f)));
				resource.Value = Convert.ToInt32((resourcesToDrop/numberToSpawn) * LevelController.levelcontroller.scrapResourceMultiplier);
			}
			// Zeroing the amount makes any later call in this life drop nothing.
			resourcesToDrop = 0;
		}
	}

	/// <summary>
	/// Zeroing y keeps the rotation a pure yaw on the horizontal plane, facing the ship.
	/// </summary>
	protected Quaternion RotationTarget()
	{
		Vector3 posCache = SetStaticShipObject.shipTransformCache.position - transformCache.position;
		posCache.y = 0f;
		return Quaternion.LookRotation(posCache);
	}

	/// <summary>
	/// Sets isFleeing once when the health fraction falls below fleePercentage; with startHealth
	/// 100 and fleePercentage 0.25, health 20 gives 0.2, which triggers it.
	/// </summary>
	protected void CheckFlee()
	{
		if (!hasFleed)
		{
			if (health / startHealth < fleePercentage)
			{
				isFleeing = true;
				hasFleed = true;
			}
		}
	}

	/// <summary>
	/// Stops fleeing once the ship is farther away than sqrFleeDistance. Until then it turns the
	/// agent on and keeps aiming fleeDistance units further along the line from the ship through
	/// the enemy.
	/// </summary>
	protected void Flee()
	{
		if ((transformCache.position - SetStaticShipObject.shipTransformCache.position).sqrMagnitude > sqrFleeDistance)
		{
			isFleeing = false;
		}
		else
		{
			if (!aiAgent.enabled)
			{
				aiAgent.enabled = true;
			}
			SetDestination(transformCache.position + (transformCache.position - SetStaticShipObject.shipTransformCache.position).normalized * fleeDistance);
		}
	}

	/// <summary>
	/// Predicts where the ship will be by scaling how far the ship moved since the last call. If
	/// the agent's speed, capped at 6, is at most distance / targetDistPrediction, the factor is
	/// targetDistPrediction. Otherwise it is distance / speed * targetDistPredictionMult; with
	/// distance 40, targetDistPrediction 20 and speed 4, that is 40 / 4 * 20 = 200.
	/// </summary>
	protected Vector3 TrackTarget()
	{
		distance = (SetStaticShipObject.shipTransformCache.position - transform.position).magnitude;
		speedt = Mathf.Clamp(aiAgent.Velocity().magnitude, 0, 6f);
		futurePrediction = 0f;
		if (speedt <= distance / targetDistPrediction)
		{
			futurePrediction = targetDistPrediction;
		}
		else
		{
			futurePrediction = distance / speedt * targetDistPredictionMult;
		}
		// The previous result is kept between calls, so the prediction depends on how often this
		// method is called.
		prevTargetPosition = targetPosition;
		targetPosition = SetStaticShipObject.shipTransformCache.position;
		return targetPosition + (targetPosition - prevTargetPosition) * futurePrediction;
	}

	/// <summary>
	/// Writes the agent target only when it has changed and CombatController allows tracking. The
	/// return value is true whether or not it was written.
	/// </summary>
	protected bool SetDestination(Vector3 target)
	{
		if (aiAgent.target.position != target)
		{
			if (CombatController.combatcontroller.CanEnemyTrack())
			{
				aiAgent.target.position = target;
			}
		}
		return true;
	}

	protected void DisableMeshes()
	{
		foreach (MeshRenderer mesh in modelMeshes)
		{
			mesh.enabled = false;
		}
	}

	protected void DisableMovementMeshes()
	{
		foreach (GameObject mmesh in movementMeshes)
		{
			mmesh.SetActive(false);
		}
		movementMeshesEnabled = false;
	}

	protected void EnableMovementMeshes()
	{
		foreach (GameObject mmesh in movementMeshes)
		{
			mmesh.SetActive(true);
		}
		movementMeshesEnabled = true;
	}

	protected void SetMovementAnimationSpeed()
	{
		// Passes the rigidbody speed to every animator that is initialized, so the movement
		// animation follows the actual speed.
		float spd = rb.velocity.magnitude;
		foreach (Animator anim in movementAnimations)
		{
			if (anim.isInitialized)
			{
				anim.SetFloat(hashName, spd);
			}
		}
	}

	public Rigidbody rigidbody()
	{
		return rb;
	}

	/// <summary>
	/// Activating the object runs OnEnable before isSpawning is set. threatWave is cleared here, so
	/// a wave assigned after Spawn is the one Despawn counts against.
	/// </summary>
	public void Spawn(Vector3 position)
	{
		transform.position = position;
		gameObject.SetActive(true);
		isSpawning = true;
		transform.localScale = spawnScale;
		threatWave = null;
		if (icon != null)
		{
			icon.SetActive(true);
		}
		transform.localScale = spawnScale;
	}

	/// <summary>
	/// Treats an unset multiplier (0) as 1. A configured bonus of 1.5 returns 1.5, and one of 0
	/// means the same as no entry.
	/// </summary>
	protected float DamageMultiplier(int val)
	{
		if (damageWeakness[val] == 1f || damageWeakness[val] == 0f)
		{
			return 1f;
		}
		return damageWeakness[val];
	}

	/// <summary>
	/// Advances first and then returns, wrapping at the end of the array; with three fire points,
	/// successive calls give 1, 2, 0, 1.
	/// </summary>
	protected Transform nextFirePosition()
	{
		if (currentFirePosition + 1 > firePositions.Length - 1)
		{
			currentFirePosition = 0;
		}
		else
		{
			currentFirePosition++;
		}
		return firePositions[currentFirePosition];
	}

	/// <summary>
	/// Uses the index last set by nextFirePosition, so the particle and animator arrays must be at
	/// least as long as firePositions.
	/// </summary>
	protected Transform currentFireParticlePosition()
	{
		return fireParticlePositions[currentFirePosition];
	}

	protected Animator currentFireAnimator()
	{
		return fireAnimation[currentFirePosition];
	}

	BaseProjectile bpcache;

	/// <summary>
	/// Finds the projectile on the colliding object or, failing that, on a parent, and lets it
	/// report a hit on this enemy.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "PlayerProjectile" && !isDead)
		{
			bpcache = col.gameObject.GetComponent<BaseProjectile>();
			if (bpcache != null)
			{
				bpcache.ValidHit(this);
			}
			else
			{
				bpcache = col.gameObject.GetComponentInParent<BaseProjectile>();
				bpcache.ValidHit(this);
			}
		}
	}
}
