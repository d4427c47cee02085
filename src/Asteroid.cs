using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//this script controls the functionality of the destructable asteroids
//when it has reached 0 hp the roid is broken apart and several resources are spawned in its place
public class Asteroid : MonoBehaviour
{

    //the maximum number of resources the objects should give when destroyed
    public int resourceQuantity;
    //how much damage needs to be applied to the roid before it dies
    public float health;
    //what will the base health value of the object be, used to calculate the percentage lost
    [HideInInspector]
    public float startHealth;
    //the object to disable when the roid dies
    public GameObject modelToDisableOnDeath;
    //the fracture script on the roid, run the explode function on this to break the roid into its many pieces
    public FracturedObject fractureScript;
    //the random force range the many items will fly through the air
    public float minimumExplosionForce;
    public float maximumExplosionForce;
    //for asteroid tracking
    [HideInInspector]
    public bool isEasyAsteroid = false;
    public AudioClip miningAudioClip;
    private GameObject selfCache;
    private Collider selfCollider;
    public Collider[] colliderBoxes;
    public GameObject deathParticle;
    public bool isScrapRoid = false;
    public GameObject icon;
    public Transform transformcache;
    public GameObject lavaEffect;

    public bool hasExplosionScript = true;
    private Material lavamat;
    //---random rotation parameters
    public Vector3 RotationMinimumRange;
    public Vector3 RotationMaximumRange;
    [Header("RandomRotation")]
    public bool RotateObject = true;


   
    private Vector3 rotation;
    public float rotateDistanceFromPlayer;
    private float sqrDistanceFromPlayer;


    private Vector3 distCache;
    private float magCache;

    //the rigidbody attached to the asteroid
    private Rigidbody rb;

    //has the asteroid died
    private bool isdead = false;

    [Header("Camera Shake settings")]
    //the power of the shaking camera when roid explodes
    public float shakePower;

    private float lootboxRoll;

    private List<MiningLaser> turrets;

    public float despawnTime = 5f;


    /// <summary>
    /// Caches components and fixes the starting health that damage is measured against. startHealth
    /// must stay non-zero, since Update divides by it.
    /// </summary>
    void Start()
    {
        turrets = new List<MiningLaser>();

        if(hasExplosionScript)
        {
            fractureScript = GetComponent<FracturedObject>();
        }

   

        selfCollider = GetComponent<Collider>();

        selfCache = gameObject;

        startHealth = health;

        startHealth = health;


        // Renderer.material gives this asteroid its own material instance, so setting _Damage here
        // tints only this asteroid.
        lavamat = lavaEffect.GetComponent<MeshRenderer>().material;
        lavamat.SetFloat("_Damage", 0f);

        rb = GetComponent<Rigidbody>();
        transformcache = transform;

        // A rotation step picked once per asteroid and applied every frame it is within range of
        // the ship.
        rotation = new Vector3(Random.Range(RotationMinimumRange.x, RotationMaximumRange.x), Random.Range(RotationMinimumRange.y, RotationMaximumRange.y), Random.Range(RotationMinimumRange.z, RotationMaximumRange.z));

        // Squared once so Update can compare against sqrMagnitude without a square root, e.g. 20
        // units becomes 400.
        sqrDistanceFromPlayer = Mathf.Pow(rotateDistanceFromPlayer,2);
    }

    void Update()
    {
        //apply the damage of every registered mining laser
        if (turrets.Count > 0 && !isdead)
        {
            foreach (MiningLaser m in turrets)
            {
                health -= m.turretDamage * Time.deltaTime;
            }
            // The shader damage value runs from 0 at full health to 1 at none, e.g. 25 of 100
            // health left gives 0.75. It can pass 1 on the killing frame.
            lavamat.SetFloat("_Damage", 1f - health / startHealth);

            // Only health strictly below zero kills, so exactly 0 survives a frame. isdead then
            // closes this block, so Explode and SpawnResources run once.
            if (health < 0)
            {
                Explode();
                SpawnResources();
                isdead = true;
            }
        }

        //calculate distance from the ship
        if (SetStaticShipObject.shipTransformCache != null)
        {
            distCache = SetStaticShipObject.shipTransformCache.position-transformcache.position;
        }
        magCache = distCache.sqrMagnitude;
        if (magCache < sqrDistanceFromPlayer)
        {
                transformcache.Rotate(rotation);

            if (modelToDisableOnDeath && (!isdead))
            { modelToDisableOnDeath.SetActive(true); }
        }
        else
        {
            //hide the object so the player doesn't notice the pop in 
            if (modelToDisableOnDeath && !isdead && modelToDisableOnDeath.activeInHierarchy)
                modelToDisableOnDeath.SetActive(false);

        }
    }
    /// <summary>
    /// Breaks the asteroid apart, stops it from being hit, updates lootbox and easy-asteroid counts
    /// and schedules its removal. Any value later in this method runs before Despawn.
    /// </summary>
    public void Explode()
    {
      
        //if there is a fracture script available then run its explode function
        //otherwise just hide the model
        if (hasExplosionScript)
        {
            // A random offset of up to 0.1 on each axis keeps the blast point from sitting exactly
            // at the centre.
            fractureScript.Explode(transform.position+new Vector3(Random.Range(0,0.1f),Random.Range(0,0.1f), Random.Range(0,0.1f)), Random.Range(minimumExplosionForce, maximumExplosionForce));
        }
        else
        {
            modelToDisableOnDeath.SetActive(false);
        }
        //destroy the icon
        Destroy(icon);
        // Colliders are switched off so the wreck no longer collides with anything while the
        // pieces fly.
        selfCache.layer = LayerMask.NameToLayer("Default");
        if (selfCollider != null) {
            selfCollider.enabled = false;
        }
        if (colliderBoxes.Length > 0)
        {
            for (int q = 0; q < colliderBoxes.Length; q++)
            {
                colliderBoxes[q].enabled = false;
            }
        }
        if (deathParticle != null)
        {
            deathParticle.SetActive(true);
        }
        if (isEasyAsteroid)
        {
            ShipController.control.gameEasyAsteroids++;
        }
        //destroy the gameobject
        Invoke("Despawn", despawnTime);

        //update lootbox progress
        if (isScrapRoid)
        {
            LootboxController.instance.AddSalvageOpened();
        }
        else
        {
            LootboxController.instance.AddAsteroidExploded();
        }
        EZCameraShake.CameraShaker.Instance.Shake(EZCameraShake.CameraShakePresets.Explosion);
    }

    /// <summary>
    /// Drops an optional gem, an optional lootbox, then as many level resources as resourceQuantity
    /// allows.
    /// </summary>
    private void SpawnResources()
    {
        LevelResource[] levelResources;

        if (isScrapRoid)
        {
            levelResources = LevelController.levelcontroller.sortedScrapResources();
        }
        else
        {
            levelResources = LevelController.levelcontroller.sortedResources();
        }


        bool resourcesSpawned = false;

        //check for gem spawns
        if (LevelController.levelcontroller.gemResources().Length > 0 && !isScrapRoid)
        {
            float rn = UnityEngine.Random.value;
            if (rn <= LevelController.levelcontroller.gemDropChance)
            {
                LevelResource[] gems = LevelController.levelcontroller.gemResources();

                // Random.Range with floats can return its maximum, so the max is pulled just under
                // gems.Length and the cast gives an index from 0 to Length-1.
                spawnResource(gems[(int)(UnityEngine.Random.Range(0f, gems.Length - 0.0001f))].resourceType, transformcache.position + StarMaths.randomPointInsideCircleMinDistance(1f, 0.5f), 0.2f);
            }
        }

        //spawn a lootbox
        lootboxRoll = Random.value;
        if (lootboxRoll <= LevelController.levelcontroller.lootboxSpawnChance)
        {
            //spawn a resource pickup
            GameObject resourceObject = (GameObject)Resources.Load("Resource/Lootbox", typeof(GameObject));
            resourceObject = Instantiate(resourceObject);
            //place where the asteroid is spawned
            resourceObject.transform.position = transformcache.position;
            LootboxPickup pickupscript = resourceObject.GetComponent<LootboxPickup>();
            pickupscript.isLevelLootbox = false;
            resourceObject.SetActive(true);
        }


        // Greedy walk over levelResources: the same entry repeats while the remainder stays above
        // zero, then moves on. With quantity 10 and values 4 then 1: 4, 4, 1 spawn and 1 is left,
        // because the strict > 0 never lets it reach zero.
        int i = 0;
        if (levelResources.Length > 0)
        {
            while (!resourcesSpawned)
            {
                if (resourceQuantity - levelResources[i].resourceValue > 0)
                {
                    if (spawnResource(levelResources[i].resourceType, transformcache.position + StarMaths.randomPointInsideCircleMinDistance(1f, 0.5f), 0.2f))
                    {
                        resourceQuantity = resourceQuantity - levelResources[i].resourceValue;
                    }
                    else
                    {
                        // The loop ends only after the last entry stops spawning.
                        if (i + 1 > levelResources.Length - 1)
                        {
                            resourcesSpawned = true;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
                else
                {
                    if (i + 1 > levelResources.Length - 1)
                    {
                        resourcesSpawned = true;
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }
    }

    public void Despawn()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns false when the pool has no free resource of this type. Height is forced to 1 and the
    /// resource appears after WaitTime.
    /// </summary>
    private bool spawnResource(ResourceType rt, Vector3 position, float WaitTime)
    {
        bool success = false;
        Resource r = ResourcePool.resourcepool.GetResource(rt);
        if (r != null)
        {
            r.isSpawning = true;
            if (RotateObject == true)
                r.transform.LookAt(SetStaticShipObject.shipTransformCache);
            success = true;
            // The coroutine runs on this asteroid, so WaitTime must stay below despawnTime or
            // destroying the object stops it before Spawn.
            StartCoroutine(spawnResourceRoutine(WaitTime, r, new Vector3(position.x, 1f, position.z)));
        }
        return success;
    }

    private IEnumerator spawnResourceRoutine(float Wait, Resource r, Vector3 pos)
    {
        yield return new WaitForSeconds(Wait);
        r.Spawn(pos);
     
    }

    /// <summary>
    /// Duplicates are ignored so one laser never deals its damage twice a frame.
    /// </summary>
    public void RegisterWeapon(MiningLaser tr)
    {
        if (!turrets.Contains(tr))
            turrets.Add(tr);
    }

    public void DeRegisterWeapon(MiningLaser tr)
    {
        if (turrets.Contains(tr))
            turrets.Remove(tr);
    }
}
