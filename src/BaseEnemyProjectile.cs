/*
 * Runs enemy projectiles that are reused by activating and deactivating them rather than creating
 * one per shot. A subclass Fire method activates an idle object, and OnEnable resets the per-shot
 * state. Update ages the projectile out after timeToLive and arms its collider only near the
 * player ship. OnTriggerEnter sets hitPlayer, and each subclass Update acts on that flag once,
 * guarded by processHit. Trail and hit particles are fetched from EffectsController by tag in
 * Start.
 */
using UnityEngine;

public abstract class BaseEnemyProjectile : MonoBehaviour
{
    [Header("Look and Feel")]
    public Transform effectEmitLocation;
    public string effectEmitTag;
    protected EffectsItem effectParticle;
    protected EffectsItem hitParticle;
    public string hitEffectTag;
    public int hitEffectEmit;

    /// <summary>
    /// Throttles the trail. At 0 it emits every frame. At N it emits every (N+1)th frame, because
    /// the counter must exceed N before it emits and resets: 3 emits on frames 4, 8 and 12.
    /// </summary>
    public int emitHitEffectEveryFrames;

    [Header("Sound Effect Settings")]
    public AudioSource soundLoop;
    [Range(0f, 1f)]
    public float volumeRangeMin;
    [Range(0f, 1f)]
    public float volumeRangeMax;
    [Range(0f, 1f)]
    public float pitchRangeMin;
    [Range(0f, 1f)]
    public float pitchRangeMax;


    [Header("Gameplay")]
    public int damage;

    public float speed;
    public bool tracking;

    protected Transform transformCache;
    protected Collider co;

    /// <summary>
    /// Square of startCheckColliderHitDistance, set in OnEnable, so Update can compare it with a
    /// squared distance and needs no square root.
    /// </summary>
    float checkColliderSquare;

    public int quantiyHit;

    public float LifeTime;
    public bool pointDefenseCanKill;

    public abstract void Fire(Vector3 target);
    public abstract void FireForward(Vector3 forward);
    public abstract void Fire(GameObject target);
    public abstract void Fire(Vector3 target, Vector3 start, Quaternion rotation);


    [Header("Backend")]
    public float startCheckColliderHitDistance = 1f;
    public float timeToLive = 10f;


    /// <summary>
    /// Stops trail emission here, and stops movement and hit handling in the subclasses.
    /// </summary>
    protected bool hitPlayer = true;

    protected GameObject gameObjectCache;

    protected bool validHit = false;
    /// <summary>
    /// Subclasses set this once they have applied a hit, so damage lands only once per shot.
    /// </summary>
    protected bool processHit = false;
    int emitframecounter = 0;


    void Awake()
    {
        gameObjectCache = gameObject;
    }
    public virtual void Start()
    {
        // Start runs once per object and not on each activation, so these lookups carry over when
        // the projectile is reused.
        if (hitParticle == null && hitEffectTag != string.Empty){
            hitParticle = EffectsController.effectscontroller.GetParticleByID(hitEffectTag);
        }

        if (effectParticle == null && effectEmitTag != string.Empty)
        {
            effectParticle = EffectsController.effectscontroller.GetParticleByID(effectEmitTag);
        }
    }



    public bool isActive()
    {
        if (gameObject.activeSelf)
            return true;
        return false;
    }



    /// <summary>
    /// Stops the loop and deactivates rather than destroying, so a later Fire call, which only acts
    /// on inactive objects, can reuse this projectile.
    /// </summary>
    public virtual void Destroy()
    {
        if (soundLoop != null)
        {
            soundLoop.Stop();
        }


        gameObject.SetActive(false);
    }

    public void Delete()
    {
        // Destroys the object for good 0.2 s later, through Invoke by method name.
        Invoke("ActualDestroy", .2f);
    }
    void ActualDestroy()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Runs on every activation. Each shot therefore starts at age zero with no hit recorded, a
    /// collider that stays off until Update finds the ship close, and a fresh random pitch and
    /// volume.
    /// </summary>
    public virtual void OnEnable()
    {
        quantiyHit = 0;
        gameObjectCache = gameObject;
        transformCache = transform;
        co = GetComponent<Collider>();
        // The collider must exist, because the GetComponent result is used without a check.
        co.enabled = false;
        hitPlayer = false;
        processHit = false;
        LifeTime = 0f;
        // A distance of 1 gives 1, and 3 gives 9.
        checkColliderSquare = Mathf.Pow(startCheckColliderHitDistance, 2f);

        if (soundLoop != null)
        {
            soundLoop.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
            soundLoop.volume = Random.Range(volumeRangeMin, volumeRangeMax);
            soundLoop.Play();
        }

    }

    public virtual void Update()
    {
        LifeTime += Time.deltaTime;
        if (LifeTime > timeToLive)
        {
            // Past timeToLive the projectile deactivates, but the rest of this frame still runs.
            gameObjectCache.SetActive(false);
            if (soundLoop != null)
            {
                soundLoop.Stop();
            }

        }
        else if (effectParticle != null && !hitPlayer)
        {
            if (emitHitEffectEveryFrames > 0)
            {
                emitframecounter++;
                if (emitframecounter > emitHitEffectEveryFrames)
                {
                    effectParticle.Emit(effectEmitLocation.position, effectEmitLocation.forward, 1);
                    emitframecounter = 0;
                }
            }
            else
            {
                effectParticle.Emit(effectEmitLocation.position, effectEmitLocation.forward, 1);
            }
        }


        // The collider stays on only while the ship is within startCheckColliderHitDistance and no
        // hit has happened. With a distance of 1, a ship 0.8 away gives 0.64 < 1 and arms it, and
        // a ship 1.2 away gives 1.44 and disarms it.
        if (Vector3.SqrMagnitude(SetStaticShipObject.shipTransformCache.position - transformCache.position) < checkColliderSquare && !hitPlayer)
        {
            if (!co.enabled)
            {
                co.enabled = true; // I find it more efficient to turn of collider after going a certain distance from player.  Removes an raycaster vs collider check as well as a collider check.
            }
        }
        else
        {
            if (co.enabled)
            {
                co.enabled = false;
            }
        }
    }

    /// <summary>
    /// Only records the hit. Damage and effects follow in the subclass Update on its next frame.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        
        if (col.CompareTag("Player"))
        {
            hitPlayer = true;

            // Stop the sound when the projectle hits the player
            if (soundLoop != null)
            {
                soundLoop.Stop();
            }

        }
    }


}
