/*
 * A missile turret built on BaseWeapon. Target stores the enemy and marks the turret busy. Each
 * frame the turret faces the target, and whenever the base weapon reports ready it takes a pooled
 * projectile, applies the bonuses, fires it at the target with effect, sound and fire animation,
 * then restarts the cooldown.
 */
using UnityEngine;

public class MissileTurret : BaseWeapon {

    [Header("Animation Settings")]
    public Animator turretHead;
    public string fireAnimationString;

    [Header("Projectile and Effects Settings")]
    public WeaponType projectileType;
    public string missileEffectTag;
    public EffectsItem missileEffect;
    public int missileEffectEmit;
    public Transform fireposition;

    [Header("Sound Effect Settings")]
    public AudioSource missileSound;
    public AudioClip[] missileSoundClips;
    [Range(0, 1)]
    public float volumeRangeMin = 0;
    [Range(0, 1)]
    public float volumeRangeMax = 0;
    [Range(0, 1)]
    public float pitchRangeMin = 0;
    [Range(0, 1)]
    public float pitchRangeMax = 0;
    private int fireAnimationStringHash;

    public override void Target(BaseEnemy enem) {
        curTarget = enem;
        busy = true;
    }
   	
	void Start () {
        base.Start();
        range *= bonusRange;
        missileEffect = EffectsController.effectscontroller.GetParticleByID(missileEffectTag);
        // A random normalized start time staggers the idle animation between turrets. For example,
        // 0.3 starts the clip 30% in.
        float ranTime = Random.Range(0.0f, 1.0f);
        turretHead.Play("Idle", -1,ranTime);
        // The trigger name is hashed once here, so SetTrigger avoids a string lookup on every
        // shot.
        fireAnimationStringHash = Animator.StringToHash(fireAnimationString);
	}
	
	// Update is called once per frame
	void Update () {
        base.Update();
        if (curTarget != null) {
            transform.LookAt(curTarget.transform,Vector3.up);
        }
        if (ReadyToFire()) {
            
            BaseProjectile firethis = ProjectilePool.pool.GetProjectile(projectileType);
            if (firethis != null) {
                // The projectile receives the turret's damage and range bonuses before launch.
                firethis.SetBonus(bonusDamage, bonusRange);
                firethis.Fire(curTarget.gameObject, fireposition.position, fireposition.rotation);
                missileEffect.Emit(fireposition.position, fireposition.forward, missileEffectEmit);
                if (missileSound != null) {
                    missileSound.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
                    missileSound.volume = Random.Range(volumeRangeMin, volumeRangeMax);
                    missileSound.clip = missileSoundClips[Random.Range(0, missileSoundClips.Length)];
                    missileSound.Play();
                }
                turretHead.SetTrigger(fireAnimationStringHash);
            }
            // The cooldown resets even when the pool returns no projectile, so an empty pool costs
            // a full cooldown instead of a retry next frame.
            ResetCoolDown();
        }
	}
}
