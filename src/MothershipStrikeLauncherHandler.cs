/*
 * Plays out one strike in timed phases chained by Invoke. First a missile climbs from the
 * launcher, then a dot travels to the target, then a second missile drops onto the target. At the
 * end, every enemy collider within the splash range takes heavy damage, and the launcher destroys
 * itself. The strike marker stays visible from Fire until impact, and Update emits a trail behind
 * whichever missile is showing.
 */
using UnityEngine;

public class MothershipStrikeLauncherHandler : MonoBehaviour {
    private Transform transformcache;
    private Vector3 target;
    public GameObject missileUp;
    public Transform missileUpEffectPosition;
    public GameObject dot;
    public GameObject missileDown;
    public Transform missileDownEffectPosition;
    public GameObject strikeTarget;
    bool launched;
    public float missileUpTimer;
    public Vector3 missileUpTarget;
    public Vector3 missileDownStart;
    public float dotTimer;
    public float missileDownTimer;
    public float missileSplashRange;
    public float damage;
    public LayerMask enemyMask;

    public string rocketTrailEffectString;
    public string explosionEffectString;
    private EffectsItem explosionEffect;
    private EffectsItem rocketTrailEffect;
	
	// Use this for initialization
	void Start () {
        transformcache = transform;
        explosionEffect = EffectsController.effectscontroller.GetParticleByID(explosionEffectString);
        rocketTrailEffect = EffectsController.effectscontroller.GetParticleByID(rocketTrailEffectString);
        // Damage is the base strike damage times the lootbox bonus, read once per launcher.
        damage = ShipController.control.MothershipStrikeDamage() * LootboxController.instance.GetBonusValue(LootboxBonusType.MothershipStrikeMissileDamage);
	}

    void Update() {
        if (missileDown.activeInHierarchy) { rocketTrailEffect.Emit(missileDownEffectPosition.position, missileDownEffectPosition.forward, 1); }
        if (missileUp.activeInHierarchy) { rocketTrailEffect.Emit(missileUpEffectPosition.position, missileUpEffectPosition.forward, 1); }
    }

    public void Fire(Vector3 pos) {
        // Fire is called right after instantiation, before Start has run, so the transform cache
        // is filled here when needed.
        if (transformcache == null) {
            transformcache = transform;
        }

        launched = true;
        target = pos;
        missileUp.transform.position = transformcache.position;
        missileUp.SetActive(true);
        // missileUpTarget is an offset from the launcher, so (0, 50, 0) sends the missile 50 units
        // straight up.
        iTween.MoveTo(missileUp, iTween.Hash("position", transformcache.position + missileUpTarget, "time", missileUpTimer, "easetype", "easeInQuad"));
        Invoke("MissileUpTimer", missileUpTimer);

        dot.SetActive(false);
        dot.transform.position = transformcache.position;

        missileDown.SetActive(false);
        // The descending missile is parked at target plus missileDownStart now, but it is only
        // shown once the dot phase ends.
        missileDown.transform.position = target + missileDownStart;
        strikeTarget.SetActive(true);
        strikeTarget.transform.position = target;
    }

    void MissileUpTimer() {
        missileUp.SetActive(false);

        // The dot travels from the launcher position set in Fire to the strike point.
        iTween.MoveTo(dot, iTween.Hash("position", target, "time", dotTimer, "easetype", "easeInOutQuad"));
        dot.SetActive(true);
        Invoke("DotTimer", dotTimer);
    }

    void DotTimer() {
        dot.SetActive(false);
        missileDown.SetActive(true);
        iTween.MoveTo(missileDown, iTween.Hash("position", target, "time", missileDownTimer, "easetype", "linear"));
        Invoke("MissileDownTimer", missileDownTimer);
    }

    void MissileDownTimer() {
        missileDown.SetActive(false);
        strikeTarget.SetActive(false);
        // Every enemy collider in range takes the full damage, with no falloff by distance.
        Collider[] colliders = Physics.OverlapSphere(target, missileSplashRange, enemyMask);
        explosionEffect.Emit(target, Vector3.forward, 1);
        BaseEnemy be;
        foreach (Collider c in colliders) {
            be = c.GetComponent<BaseEnemy>();
            if (be != null) {
                be.DoDamage(null,damage, DamageType.Heavy);
            }
        }

        Destroy(this.gameObject);
    }
}
