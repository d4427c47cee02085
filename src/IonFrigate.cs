/*
 * Enemy ship with a timed beam weapon. While not firing, it checks whether to flee; otherwise it
 * closes on the player ship with the A* agent. Once in range with a clear line, it stops and turns
 * to face the ship. When it is aimed and the shot timer allows, FireProjectile opens a firing
 * window. In that window it turns at a per-second rate and, after damageStartTime, raycasts
 * forward each frame to damage the player. Flee state, timers and ranges come from BaseEnemy, and
 * ResetAI squares the ranges on each enable.
 */
using UnityEngine;
using Pathfinding;



public class IonFrigate : BaseEnemy
{

	AIPath aiscript;


    public float followDistance;
    public bool isInRange;
    public ParticleSystem fireEffect;
    [Header("Ion Cannon Weapon")]
    public Animator ionAnimator;
    public float damage;
    public bool firing;
    public float damageDistance;
    public float firingTime;
    public float damageStartTime;
    public LayerMask playerLayer;

    /// <summary>
    /// Seconds since the current beam started; the beam ends once this passes firingTime.
    /// </summary>
    float firingTimer;

    public string hitEffectTag;
    protected EffectsItem hitEffect;

    public int hitEffectEmit;

    public float maxLookAtRotationFiring;

    public string beamChargeEffectTag;
    protected EffectsItem beamChargeEffect;

    public string beamFireEffectTag;
    protected EffectsItem beamFireEffect;

    public Transform beamEffectTransform;

    public AudioSource fireSound;
    [Range(0f, 1f)]
    public float volumeRangeMin;
    [Range(0f, 1f)]
    public float volumeRangeMax;
    [Range(0f, 1f)]
    public float pitchRangeMin;
    [Range(0f, 1f)]
    public float pitchRangeMax;

    /// <summary>
    /// Collects fractional beam damage across frames until it exceeds one whole point.
    /// </summary>
    float damageCache;
    Transform firePos;

    public override void DoDamage(BaseProjectile proj, float damage, DamageType typeOfDamage)
    {
        // proj is unused. The damage is scaled by DamageMultiplier, indexed by the damage type's
        // enum value.
        health -= damage * DamageMultiplier((int)typeOfDamage);

    }

    public override void OnEnable()
    {
        isInRange = false;
        // Each activation clears the animator trigger and the beam timer, and ResetAI then
        // recomputes the squared ranges.
        ionAnimator.SetTrigger("Clear");
        firingTimer = 0;
        base.OnEnable();
        ResetAI();
    }

    public override void Start()
    {
        base.Start();
        // The effect lookups run once, in Start, and only for tags that are not null.
        if (hitEffectTag != null)
        {
            hitEffect = EffectsController.effectscontroller.GetParticleByID(hitEffectTag);
        }

        if (beamChargeEffectTag != null)
        {
            beamChargeEffect = EffectsController.effectscontroller.GetParticleByID(beamChargeEffectTag);
        }

        if (beamFireEffectTag != null)
        {
            beamFireEffect = EffectsController.effectscontroller.GetParticleByID(beamFireEffectTag);
        }
    }


    void Awake()
    {
        base.Awake();
        rb = gameObject.GetComponent<Rigidbody>();
        if (fireSound != null)
        {
            fireSound.Stop();
        }

        aiAgent = GetComponent<AIPathAgent>();
		// Without a target the agent gets a new empty GameObject, named after this frigate, to
		// steer toward.
		if (aiAgent.target == null) {
			aiAgent.target = new GameObject().transform;
			aiAgent.target.name = name + " target";
		}
    }

	void EnableThis()
    {

		gameObject.SetActive(true);
    }



    private void ResetAI()
    {
        hasFleed = false;
        isFleeing = false;
        // Squared so that later checks can compare against sqrMagnitude. A firingRange of 20
        // becomes 400.
        sqrFleeDistance = Mathf.Pow(fleeDistance, 2f);
        sqrFiringRange = Mathf.Pow(firingRange, 2f);
    }

    public override void Update()
    {

        base.Update();
        if (isSpawning)
        {

            // While spawning, no AI, turning or firing runs.
            return;
        }

        if (firing && !isDead)
        {
            if (CombatController.combatcontroller.CanEnemyTrack())
            {
                rotationTarget = RotationTarget();
                if (Quaternion.Angle(transform.rotation, rotationTarget) > rotationEpsilon && CombatController.combatcontroller.CanEnemyTrack())
                {
                    // While firing, the turn is maxLookAtRotationFiring degrees per second, scaled
                    // by deltaTime, unlike the per-frame maxLookAtRotationDelta used while aiming.
                    rb.rotation = Quaternion.RotateTowards(rb.rotation, rotationTarget, maxLookAtRotationFiring * Time.deltaTime);
                }
            }

            firingTimer += Time.deltaTime;
            if (firingTimer > firingTime)
            {
                firing = false;
                // The beam ends here, and the frame returns before any damage.
                return;
            }


            RaycastHit hit;
            // Damage starts only after damageStartTime. With 1 s in a 3 s beam, the first second
            // does no damage.
            if (damageStartTime < firingTimer)
            {
                // Only a hit on playerLayer within damageDistance straight ahead counts. hitEffect
                // is used unchecked, so hitEffectTag must resolve.
                if (Physics.Raycast(transformCache.position, transformCache.forward, out hit, damageDistance, playerLayer))
                {
                    hitEffect.Emit(hit.point, transformCache.forward, hitEffectEmit);
                    // Damage 60 per second at 60 fps adds 1 per frame. The first frame reaches
                    // 1.0, which does not pass the check; the second reaches 2.0, deducts 2 and
                    // resets the cache to 0.
                    damageCache += damage * Time.deltaTime;
                    if (damageCache > 1f)
                    {
                        CombatController.combatcontroller.deductHealth((int)damageCache, hit.point);
                        damageCache = 0;
                    }
                }
            }
        }
        else
        {

            // Recomputed on each non-firing frame; only the aiming step below sets it true.
            isInRange = false;
            // 1). First check if we should run away.
            CheckFlee();
            if (isFleeing)
            {
                Flee(); // Use A* to run away from player
            }
            else
            {

                // Not fleeing, attack player (if can detect it) or stay still (unsure about this)


                // 2). Can I hit my target if I stop? Stop if so!
                rayCache.origin = transformCache.position;
                rayCache.direction = SetStaticShipObject.shipTransformCache.position - transformCache.position;
                // Stops when the ship is within firingRange and no blockingLayer collider lies on
                // the ray toward it within firingRange.
                if ((transformCache.position - SetStaticShipObject.shipTransformCache.position).sqrMagnitude < sqrFiringRange && !Physics.Raycast(rayCache, firingRange, blockingLayer))
                {
                    // Stop moving (not using A* pathfinding).
                    if (aiAgent.enabled)
                    {
                        aiAgent.enabled = false;
                    }

                    // Look at player.
                    rotationTarget = RotationTarget();
                    if (Quaternion.Angle(transform.rotation, rotationTarget) > rotationEpsilon && CombatController.combatcontroller.CanEnemyTrack())
                    {
                        // Turns at most maxLookAtRotationDelta degrees per frame, without
                        // deltaTime. isInRange becomes true once the angle is within
                        // rotationEpsilon, or at once when CombatController disallows tracking.
                        rb.rotation = Quaternion.RotateTowards(rb.rotation, rotationTarget, maxLookAtRotationDelta);
                    }
                    else
                    {
                        isInRange = true;
                    }
                }
                // 3). Can't hit target: Track it until I can hit it.
                else
                {

                    // Move towards player (using A*).

                    if (!aiAgent.enabled)
                    {
                        
                        aiAgent.enabled = true;


                    }

					if (usePrediction){
						// usePrediction picks between TrackTarget's aim point and the ship's
						// current position as the A* destination.
						SetDestination(TrackTarget());
					} else {
						SetDestination(SetStaticShipObject.shipTransformCache.position);
					}
                }

            }

            // 4).  If I can hit the target then hit it (but not repeatedly).
            if (!isDead)
            {

                // Needs an elapsed shot timer, no beam already running and an aim settled this
                // frame.
                if (shotTimer > timeBetweenShots && !firing && isInRange)
                {

                    FireProjectile();
                }

                // Set Animation Movement Speed Blend Tree Based
                SetMovementAnimationSpeed();

                // Reset Utility Animations.
                ionAnimator.SetTrigger("Clear");
            }
            else
            {

                // Immediately reset Utility animations because it means that this object has died since Update last
                ionAnimator.SetTrigger("Clear");
            }
        }

    }

    void fireBeamChargeEffect()
    {
        if (beamChargeEffect)
        {
            // Emits one charge particle at beamEffectTransform, only when the lookup in Start
            // found the effect.
            beamChargeEffect.Emit(beamEffectTransform.position, beamEffectTransform.forward, 1);
        }
    }

    void fireBeamFireEffect()
    {
        if (beamFireEffect)
        {
            beamFireEffect.Emit(beamEffectTransform.position, beamEffectTransform.forward, 1);
        }
    }


    private void FireProjectile()
    {
        // Rechecks CanEnemyFire, death and range. On success it starts the beam timer from zero,
        // triggers the Fire animation and zeroes shotTimer at the start of the beam.
        if (CombatController.combatcontroller.CanEnemyFire() == true && !IsDead() && isInRange)
        {
            firingTimer = 0;
            ionAnimator.SetTrigger("Fire");
            if (fireSound != null)
            {
                fireSound.pitch = UnityEngine.Random.Range(pitchRangeMin, pitchRangeMax);
                fireSound.volume = UnityEngine.Random.Range(volumeRangeMin, volumeRangeMax);
                fireSound.Play();
            }
            shotTimer = 0;
            firing = true;
        }
    }


}
