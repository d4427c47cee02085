/*
 * Rail slug that can damage up to maximumTargets enemies, emitting the hit effect at each enemy,
 * and schedules its despawn once that count is reached. Its scale is reset on each enable, and its
 * lifetime ignores bonusRange.
 */
using UnityEngine;

public class RailSlug : BaseProjectile
{
    public Transform particleHitPoint;
    public GameObject line;
    public Vector3 startingScale;
    public float fadeTime;
    public int maximumTargets;

    private void OnEnable()
    {
        //seems to be inherited
        base.OnEnable();
        transformCache.localScale = startingScale;
    }

    private void Destroy()
    {
        gameObject.SetActive(false);
        CancelInvoke();
    }

    public override void ValidHit(BaseEnemy enemy)
    {
        
            // With maximumTargets 3, hits one to three deal damage and the third calls ValidHit;
            // later hits only raise the count.
            if (quantiyHit < maximumTargets)
            {
                enemy.DoDamage(this, damage * bonusDamage, typeOfDamage);
                if (hitEffect != null)
                {
                    hitEffect.Emit(enemy.transform.position, transformCache.forward, hitEffectEmit);
                }
            }
            quantiyHit++;
            if (quantiyHit == maximumTargets)
            {
                ValidHit();
            }
        
    }

    /// <summary>
    /// Only stops the slug and schedules despawn; effects were already emitted per damaging hit.
    /// </summary>
    public override void ValidHit()
    {
        validHit = true;
        CancelInvoke();
        Invoke("Destroy", despawnTimer);
    }

    public override void Fire(Vector3 target, Vector3 start, Quaternion rotation)
    {
        vecTarget = target;
        gameObject.SetActive(true);
        transform.position = start;
        transform.LookAt(target);
        Invoke("Destroy", LifeTime);
    }
}
