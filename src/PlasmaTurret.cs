/*
 * A plasma turret that keeps facing its target. Whenever the base weapon is ready, it launches a
 * pooled bolt of projectileType from firePosition with a random sound and the fire animation.
 * Target stores the enemy and marks the turret busy. Start staggers the idle animation and hashes
 * the fire trigger.
 */
using UnityEngine;

public class PlasmaTurret : BaseWeapon {
    public Transform firePosition;


    [Header("Animation Settings")]
    public Animator turretHead;
    public string fireAnimationString;


    [Header("Sound Effect Settings")]
    public AudioSource laserSound;
    public AudioClip[] laserSoundClips;
    [Range(0, 1)]
    public float volumeRangeMin = 0;
    [Range(0, 1)]
    public float volumeRangeMax = 0;
    [Range(0, 1)]
    public float pitchRangeMin = 0;
    [Range(0, 1)]
    public float pitchRangeMax = 0;
    private int fireAnimationStringHash;

    [Header("Projectile and Effects Settings")]
    public WeaponType projectileType;
    BaseProjectile firethis;
    PlasmaBolt pb;

    Vector3 fuzziness;
    Vector3 fixIssue;

    public float inaccuracy = 1f;

    public override void Target(BaseEnemy enem) {
        curTarget = enem;
        busy = true;
    }

    void Start() {
        base.Start();
        float ranTime = Random.Range(0.0f, 1.0f);
        turretHead.Play("Idle", -1, ranTime);
        fireAnimationStringHash = Animator.StringToHash(fireAnimationString);
    }

	// Update is called once per frame
	void Update () {
        base.Update();
       
        if (curTarget != null) {
            this.transform.LookAt(curTarget.transform,this.transform.up);
        }
        else
        {

        }
        if (ReadyToFire()) {
            fuzziness = UnityEngine.Random.insideUnitSphere * inaccuracy;
            fixIssue = new Vector3(fuzziness.x, 0, fuzziness.z);
            firethis = ProjectilePool.pool.GetProjectile(projectileType);
            if (firethis != null)
            {
                // The pooled projectile must carry a PlasmaBolt component, since pb is used
                // without a check.
                pb = firethis.GetComponent<PlasmaBolt>();
                pb.SetBonus(bonusDamage, bonusRange);
                // Only the fire position transform is passed, and the turret has already turned it
                // toward the target this frame.
                pb.Fire(firePosition);
                turretHead.SetTrigger(fireAnimationStringHash);
                if (laserSound != null) {
                    laserSound.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
                    laserSound.volume = Random.Range(volumeRangeMin, volumeRangeMax);
                    laserSound.clip = laserSoundClips[Random.Range(0, laserSoundClips.Length)];
                    laserSound.Play();
                }
                // The cached references are cleared after each shot, so no pooled projectile stays
                // referenced between shots.
                pb = null;
            }
            firethis = null;
            // The cooldown resets even when the pool was empty.
            ResetCoolDown();
        }
	}
}
