/*
 * A laser turret that faces its target and, whenever the base weapon is ready, fires a pooled
 * mothership laser at a jittered point near the target. The flash and sound play only when the
 * pool supplies a projectile. The cooldown resets either way.
 */
using UnityEngine;

public class MothershipTurret : BaseWeapon {

    public ParticleSystem laserEffect;

    [Header("Sound Effect Settings")]
    public AudioSource laserSound;
    [Range(0, 1)]
    public float volumeRangeMin = 0;
    [Range(0, 1)]
    public float volumeRangeMax = 0;
    [Range(0, 1)]
    public float pitchRangeMin = 0;
    [Range(0, 1)]
    public float pitchRangeMax = 0;

    public float inaccuracy = 1f;

    public override void Target(BaseEnemy enem) {
        curTarget = enem;
        busy = true;
    }
    private void Start() {
        base.Start();
    }



    // Update is called once per frame
    void Update() {
        base.Update();

        if (curTarget != null) {
            transform.LookAt(curTarget.transform, transform.up);
        }
        if (ReadyToFire()) {
            // Only x and z of a random point in a sphere of radius inaccuracy are kept, so the
            // miss stays horizontal. With inaccuracy 1, the shot lands up to 1 unit from the
            // target.
            Vector3 fuzziness = UnityEngine.Random.insideUnitSphere * inaccuracy;
            Vector3 fixIssue = new Vector3(fuzziness.x, 0, fuzziness.z);
            BaseProjectile bc = ProjectilePool.pool.GetProjectile(WeaponType.MotherShipLaser);
            if (bc != null) {
                bc.Fire(curTarget.transform.position + fixIssue, this.transform.position, this.transform.rotation);
                if (laserEffect != null) { laserEffect.Emit(1); }
                if (laserSound != null) {
                    laserSound.pitch = UnityEngine.Random.Range(pitchRangeMin, pitchRangeMax);
                    laserSound.volume = UnityEngine.Random.Range(volumeRangeMin, volumeRangeMax);
                    laserSound.PlayOneShot(laserSound.clip);
                }
            }
            ResetCoolDown();
        }
    }
}
