using UnityEngine;

public abstract class BaseProjectile : MonoBehaviour
{
    [Header("Projectile Properties")]
    public BasicProjectileType projectileType;      //base type of projectile
    public DamageType typeOfDamage;
    public DamageType TypeOfDamage
    {
        get
        {
            return typeOfDamage;
        }
    }
    protected bool tracking;                //is there a target chosen
    protected BaseEnemy enemy;
    public float damage;                    //how does it do damage
    public float speed;                     //how fast can it go
    public float LifeTime;                  //how long should it last before it explodes
    protected GameObject curTarget;
    protected Vector3 vecTarget;
    protected int quantiyHit;               //how many times it has hit
    protected Transform transformCache;      //here so I don't need to call the function each time
    protected bool validHit;

    protected EffectsItem hitEffect;
    [Header("Hit Particle")]
    public string hitEffectTag;
    public int hitEffectEmit;
    public GameObject hitParticles;
    protected GameObject hitparticle;

    private void Awake()
    {
        if (hitparticle == null && hitParticles != null)
        { hitparticle = Instantiate(hitParticles); }
            transformCache = transform;
    }

    public float despawnTimer = 1;                      //give it a few seconds to disappear

    [Header("Projectile Game Stats")]
    public bool fullDamageBoss = true;
    public float bossDamage = 1;                        //multiply damage against enemy ships by this amount
    protected float validHitDistance = .2f;              //cancels the projectile if to close by, so huge ships and missiles don't explode to early
    protected float bonusDamage = 1;                     //upgrade damage, use multipliers not whole numbers
    protected float bonusRange = 1;                      //upgrade range, use multipliers not whole numbers
    protected float timeToLive = 10;                     //how long to despawn

    public virtual void Start()
    {
        if (hitparticle != null)
        { hitparticle.SetActive(false); }
        if (hitEffect == null)
        {
            hitEffect = EffectsController.effectscontroller.GetParticleByID(hitEffectTag);
        }
    }

    public bool isActive()
    {
        if (gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }

    //explode or despawn, this is called after a couple seconds, checking for validity is one thing but destorying it after it hits before is important
    public virtual void Destroy()
    {
        gameObject.SetActive(false);
    }

    //only have 1 version of valideHit, 2 different test so just do it once, for particles, enemy check only
    public abstract void ValidHit(BaseEnemy enemy);
    public abstract void ValidHit();

    //primarily called, various ways of doing it, eventually it fires something
    public virtual void Fire(Vector3 target) { }
    public virtual void Fire(GameObject target) { }
    public virtual void Fire(GameObject target, Vector3 start, Quaternion rotation) { }
    public virtual void Fire(Vector3 target, Vector3 start, Quaternion rotation) { }

    public virtual void OnEnable()
    {
        quantiyHit = 0;
        validHit = false;
        if (hitparticle != null)
        { hitparticle.SetActive(false); }
    }

    public void SetBonus(float damage, float range)
    {
        bonusDamage = damage;
        bonusRange = range;
    }
}
