/*
 * A temporary turret that emits a birth effect and asks the projectile pool to load extra
 * projectiles for its weapon. It then lives for the ship's turret effect time. CleanUp clears the
 * weapon's target, removes it from weapon control, emits the death effect and destroys the turret.
 */
using UnityEngine;

public class DeployableTurret : MonoBehaviour {
    private float lifeTimer;
    public string deathEffectString;
    public string birthEffectString;

    public BaseWeapon deployedWeapon;
    public int level = 1;
    // Use this for initialization
    void Start () {
        EffectsItem ei = EffectsController.effectscontroller.GetParticleByID(birthEffectString);
        ei.Emit(transform.position, transform.forward, 1);
        lifeTimer = ShipController.control.DeployableTurretEffectTime();

        Invoke("CleanUp", lifeTimer);
        // The weapon type enum is passed as its integer value.
        ProjectilePool.pool.CheckLoadExtraProjectiles(deployedWeapon.projectileCount, (int)deployedWeapon.weaponType);
	}

    private void CleanUp() {
        deployedWeapon.ClearTarget();
        WeaponControl.weaponcontrol.Remove(deployedWeapon);
        EffectsItem ei = EffectsController.effectscontroller.GetParticleByID(deathEffectString);
        ei.Emit(transform.position, transform.forward, 1);
        Destroy(this.gameObject);
    }
}
