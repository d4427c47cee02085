/*
 * A deployable point defense that shoots down enemy projectiles. Spawn places and enables it and
 * schedules Destroy after the ship's lifetime. Each frame after the cooldown, Update looks for the
 * first killable enemy projectile in range. It draws a laser to that projectile, destroys it,
 * emits the kill effect, restarts the cooldown and hides the laser 0.15 s later.
 */
using UnityEngine;

public class PointDefenseWeapon : MonoBehaviour {

    public LineRenderer laserLine;
    public LayerMask enemyProjectileMask;
    public Transform spherePos;
    public string destroyEffect;
    public string projectileKillEffect;
    public AudioSource shootSound;
    public ParticleSystem spawnParticles;
    private EffectsItem effect;
    private EffectsItem killEffect;


    private float radius;
    private float cooldownTimer;
    private float curTimer;

    private Transform transformcache;
    void Start() {
        transformcache = transform;
        effect = EffectsController.effectscontroller.GetParticleByID(destroyEffect);
        killEffect = EffectsController.effectscontroller.GetParticleByID(projectileKillEffect);
        // Dividing by the fire-speed bonus shortens the wait. For example, 2 s base with a 1.25
        // bonus gives 1.6 s.
        cooldownTimer = ShipController.control.PointDefenseCooldown() / LootboxController.instance.GetBonusValue(LootboxBonusType.DeployablePointDefenseFireSpeed);
    }

    // Update is called once per frame
    void Update() {

        if (curTimer < cooldownTimer) {
            curTimer += Time.deltaTime;
        }
        // When no killable projectile is found, the timer stays past the cooldown, so the scan
        // repeats every frame until one appears.
        if (curTimer > cooldownTimer) {

            bool foundTarget = false;
            BaseEnemyProjectile bep = null;
            Collider[] colliders = Physics.OverlapSphere(transformcache.position, ShipController.control.PointDefenseDistance(), enemyProjectileMask);
            // The scan stops at the first projectile whose pointDefenseCanKill is set, so collider
            // order decides which one is shot.
            foreach (Collider c in colliders) {
                bep = c.GetComponent<BaseEnemyProjectile>();
                if (bep != null && bep.pointDefenseCanKill) {
                    foundTarget = true;
                    break;
                }
            }

            if (foundTarget) {
                // found a projectile close enough to kill it
                laserLine.enabled = true;
                laserLine.SetPosition(0, spherePos.position);
                laserLine.SetPosition(1, bep.transform.position);
                laserLine.enabled = true;
                bep.Destroy();
                killEffect.Emit(bep.transform.position, this.transform.forward, 1);
                Invoke("KillLaser", 0.15f);
                curTimer = 0;
                shootSound.Play();
            }
        }
    }

    void KillLaser() {
        laserLine.enabled = false;
    }

    public void Spawn(Vector3 location) {
        Invoke("Destroy", ShipController.control.PointDefenseLifeTime());
        this.gameObject.SetActive(true);
        this.transform.position = location;
        // The timer restarts at zero, so a fresh spawn waits a full cooldown before its first
        // shot.
        curTimer = 0;
        spawnParticles.Play();
    }

    void Destroy() {
        // Cancelling pending invokes stops a scheduled KillLaser or lifetime call from running
        // after the object is hidden, which is why the laser is hidden by hand here.
        this.CancelInvoke();
        effect.Emit(transform.position, transform.forward, 1);
        laserLine.enabled = false;
        this.gameObject.SetActive(false);
    }
}
