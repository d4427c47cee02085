/*
 * Straight-flying pooled slug: each frame it advances along its forward axis at speed until a hit
 * sets validHit. Only its first enemy contact deals damage and hides the mesh; the hit effect
 * plays and the object deactivates after despawnTimer.
 */
using UnityEngine;

public class MassBullet : BaseProjectile
{    
    public Transform particleHitPoint;

    [Header("Projectile Mesh")]
    public GameObject line;

    private Rigidbody rb;

    private void OnEnable()
    {
        //seems to be inherited
        base.OnEnable();
        if (!line.activeInHierarchy)
        { line.SetActive(true); }
        rb = GetComponent<Rigidbody>();

    }

    private void Update()
    {
        if (!validHit)
        {
            transformCache.position += transformCache.forward * Time.deltaTime * speed;
        }
    }

    private void Destroy()
    {
        gameObject.SetActive(false);
        CancelInvoke();
    }

    public override void ValidHit(BaseEnemy enemy)
    {
            quantiyHit++;
            if (quantiyHit == 1)
            {
                enemy.DoDamage(this, damage * bonusDamage, typeOfDamage);
                ValidHit();
            line.SetActive(false);
            }
    }

    public override void ValidHit()
    {
        validHit = true;
        if (hitEffect != null)
        {
            hitEffect.Emit(particleHitPoint.position, -transformCache.forward, hitEffectEmit);
        }
        // Cancelling first removes the lifetime Destroy scheduled in Fire, so only the despawn
        // call remains pending.
        CancelInvoke();
        Invoke("Destroy", despawnTimer);
    }

    public override void Fire(Vector3 target, Vector3 start, Quaternion rotation)
    {
        vecTarget = target;
        // Activating before positioning runs OnEnable, which resets validHit and the hit count for
        // a reused slug.
        gameObject.SetActive(true);
        transform.position = start;
        transform.LookAt(target);
        Invoke("Destroy", LifeTime * bonusRange);
    }
}
