/*
 * An enemy that turns toward the ship held in SetStaticShipObject and fires pooled projectiles at
 * it once it is close enough with nothing blocking; otherwise it steers toward the ship with its
 * pathfinding agent, or flees. Awake builds the projectile pool and the agent's target, and
 * OnEnable resets the per-life state. Each Update works out range, facing and line of sight and
 * sets isInRange. That flag then gates FireProjectile in the same frame and the sideways strafe
 * force in FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class DummyTarget : BaseEnemy
{	
	
    /// <summary>
    /// The prefab must carry a BaseEnemyProjectile component; Awake makes projectileQuantity
    /// root-level copies of it for the pool.
    /// </summary>
    [Header("Projectile")]
    [Tooltip("The prefab of the projectile to load")]
    public GameObject projectile;

    [Header("Strafing Shit")]
    public float strafeForce;

    /// <summary>
    /// Cleared at the start of every non-spawning Update and set again only when the ship is in
    /// range, unblocked and faced (or tracking is disallowed), so it reflects the current frame
    /// alone.
    /// </summary>
    [HideInInspector]
    public bool isInRange;
    /// <summary>
    /// Layers tested along the ray to the ship when fireThroughEnemy is false; a hit there sets
    /// clearSight to false.
    /// </summary>
    public LayerMask enemyLayerMask;

    [Header("Sound Effect Settings")]
    public AudioSource fireSound;
    public AudioClip[] fireSoundClips;

    [Range(0f, 1f)]
    public float volumeRangeMin;
    [Range(0f, 1f)]
    public float volumeRangeMax;

    [Range(0f, 1f)]
    public float pitchRangeMin;
    [Range(0f, 1f)]
    public float pitchRangeMax;

    Transform firePos;

    [Header("Fire Aiming")]
    public bool aimAtPlayer = true;
    public bool fireThroughEnemy = true;
    bool clearSight = true;

    [HideInInspector]
    public List<BaseEnemyProjectile> projectiles = new List<BaseEnemyProjectile>();

    /// <summary>
    /// The multiplier is looked up by the damage type's integer value, so 10 damage at a multiplier
    /// of 1.5 removes 15 health.
    /// </summary>
    public override void DoDamage(BaseProjectile proj, float damage, DamageType typeOfDamage)
    {
        health -= damage * DamageMultiplier((int)typeOfDamage);
    }

    /// <summary>
    /// Range and flee state are reset before base.OnEnable runs, so a re-enabled enemy starts out
    /// of range with its squared distances recomputed from the current settings.
    /// </summary>
    public override void OnEnable()
    {
        isInRange = false;
        ResetAI();
        base.OnEnable();
    }

    void Awake()
    {
        base.Awake();

        health = startHealth;
        
        // Projectiles are created up front and deactivated so FireProjectile can recycle them
        // without instantiating during combat; the pool never grows after this.
        for (int i = 0; i < projectileQuantity; i++)
        {
            GameObject temp = Instantiate(projectile);
            temp.SetActive(false);
            projectiles.Add(temp.GetComponent<BaseEnemyProjectile>());
        }
        rb = gameObject.GetComponent<Rigidbody>();
        if (fireSound != null)
        {
            fireSound.Stop();
        }

        aiAgent = GetComponent<Pathfinding.AIPathAgent>();
        if (aiAgent.target == null)
        {
            GameObject temp = new GameObject();
            temp.name = name + " target";
            aiAgent.target = temp.transform;
        }

        // Enemies that ignore movement AI, or are props, register with EnemyController at once,
        // clear isSpawning so Update's combat logic runs, and park the agent target on their own
        // position; both branches do the same.
        if (ignoreMovementAI)
        {
            EnemyController.control.Register(this);
            isSpawning = false;
            aiAgent.target.transform.position = transform.position;
        }
        else if (propItem)
        {
            EnemyController.control.Register(this);
            isSpawning = false;
            aiAgent.target.transform.position = transform.position;
        }
    }

    void EnableThis()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Caches squared flee and firing distances so per-frame checks compare sqrMagnitude without a
    /// square root; a firingRange of 20 gives sqrFiringRange 400.
    /// </summary>
    void ResetAI()
    {
        hasFleed = false;
        isFleeing = false;
        sqrFleeDistance = Mathf.Pow(fleeDistance, 2f);
        sqrFiringRange = Mathf.Pow(firingRange, 2f);
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if (!isSpawning)
        {
            isInRange = false;
            CheckFlee();
            if (isFleeing && !ignoreMovementAI)
            {
                Flee();
            }

            else
            {
                // One ray from this enemy toward the ship serves both the blocking test and the
                // enemy-in-the-way test.
                rayCache.origin = transformCache.position;
                rayCache.direction = SetStaticShipObject.shipTransformCache.position - transformCache.position;

                // Both tests must pass: at 15 units with firingRange 20, 225 < 400 succeeds,
                // provided no blockingLayer hit lies within 20 units.
                if ((transformCache.position - SetStaticShipObject.shipTransformCache.position).sqrMagnitude < sqrFiringRange && !Physics.Raycast(rayCache, firingRange, blockingLayer))
                {
                    if (aiAgent.enabled)
                    {
                        aiAgent.enabled = false;
                    }

                    rotationTarget = RotationTarget();
                    // Turns at most maxLookAtRotationDelta degrees per second; only within
                    // rotationEpsilon, or when tracking is disallowed, does the enemy count as in
                    // range, so it never fires mid-turn.
                    if (Quaternion.Angle(transformCache.rotation, rotationTarget) > rotationEpsilon && CombatController.combatcontroller.CanEnemyTrack())
                    {
                        rb.rotation = Quaternion.RotateTowards(rb.rotation, rotationTarget, maxLookAtRotationDelta * Time.deltaTime);
                    }
                    else
                    {
                        isInRange = true;
                        // clearSight changes only here and never blocks firing; it only reverses
                        // the strafe in FixedUpdate, and otherwise stays true.
                        if (!fireThroughEnemy)
                        {
                            if (Physics.Raycast(rayCache, firingRange, enemyLayerMask))
                            {
                                clearSight = false;
                            }
                            else
                            {
                                clearSight = true;
                            }
                        }
                    }
                }
                else if (!ignoreMovementAI)
                {
                    // Out of range or blocked: while tracking is disallowed the agent is stopped;
                    // otherwise it is re-enabled and sent to a predicted or current ship position.
                    if (!CombatController.combatcontroller.CanEnemyTrack())
                    {
                        if (aiAgent.enabled)
                        {
                            aiAgent.enabled = false;
                        }
                    }

                    else

                    {
                        if (!aiAgent.enabled)
                        {
                            aiAgent.enabled = true;
                        }
                        if (usePrediction)
                        {
                            SetDestination(TrackTarget());
                        }
                        else
                        {
                            SetDestination(SetStaticShipObject.shipTransformCache.position);
                        }
                    }
                }
            }

            // FireProjectile resets shotTimer only after a real shot, so an exhausted pool is
            // retried on later frames.
            if (isInRange && !isDead)
            {
                if (shotTimer > timeBetweenShots)
                {
                    FireProjectile();
                }
                SetMovementAnimationSpeed();
            }
            if (!movementMeshesEnabled && !isDead)
            {
                EnableMovementMeshes();
            }
            if (!isDead)
            {
                SetMovementAnimationSpeed();
            }

            if (propItem && isDead)
            {
                foreach (BaseEnemyProjectile p in projectiles)
                {
                    if (p != null)
                    {
                        p.Delete();
                    }
                }
                projectiles.Clear();
            }

            
        }
    }

    /// <summary>
    /// Example: with enemyStrafeDirection 1 and strafeForce 10, the push is +10 along local right
    /// with clear sight and −10 when another enemy blocks the shot.
    /// </summary>
    void FixedUpdate()
    {
        if (isInRange && CombatController.combatcontroller.CanEnemyTrack())
        {
            rb.AddForce(transformCache.right * (clearSight ? LevelController.levelcontroller.enemyStrafeDirection : LevelController.levelcontroller.enemyStrafeDirection * -1.0f) * strafeForce);
        }
    }

    

    /// <summary>
    /// Repeats the fire, death and range gates, then takes the first inactive pooled projectile;
    /// the break limits each call to one shot, and with no idle projectile nothing changes.
    /// </summary>
    void FireProjectile()
    {
        if (CombatController.combatcontroller.CanEnemyFire() && !IsDead() && isInRange)
        { 
            for (int i = 0; i < projectiles.Count; i++)
            {
                if (!projectiles[i].isActive())
                {
                    BaseEnemyProjectile proj = projectiles[i];
                    if (fireSound != null)
                    {
                        fireSound.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
                        fireSound.volume = Random.Range(volumeRangeMin, volumeRangeMax);
                        fireSound.clip = fireSoundClips[Random.Range(0, fireSoundClips.Length)];
                        fireSound.Play();
                    }
                        
                        if (firePositions.Length > 0)
                        {
                            firePos = nextFirePosition();

                            if (fireAnimation.Length > 0)
                            {
                                currentFireAnimator().SetTrigger("Fire");
                            }

                            proj.transform.position = firePos.position;
                        }
                        else
                        {
                            proj.transform.position = transformCache.position;
                        }
                        
                        if (aimAtPlayer)
                        {
                            proj.Fire(SetStaticShipObject.shipTransformCache.position);
                        }
                        else if (firePositions.Length > 0)
                        {
                            proj.FireForward(firePos.forward);
                        }
                        else
                        {
                            proj.FireForward(transformCache.forward);
                        }

                        if (fireParticleGlobal != null)
                        {
                            if (fireParticlePositions.Length > 0)
                            {
                                fireParticleGlobal.EmitFromTransform(currentFireParticlePosition(), fireParticleCount);
                            }
                            else
                            {
                                fireParticleGlobal.Emit(transformCache.position, proj.transform.forward, fireParticleCount);
                            }
                        }

                    // With multiShotTimers set, the next gap is the entry at currentFirePosition,
                    // so consecutive shots can use different delays.
                    if (multiShotTimers.Length > 0)
                    {
                        timeBetweenShots = multiShotTimers[currentFirePosition];
                    }
                    shotTimer = 0f;
                    break;
                }
            }
        }
    }
}
