/*
 * Plasma bolt that runs in three stages driven by Update. After Fire it is held on the launcher's
 * position and rotation for TurretHoldTime seconds, then on one frame plays the launch sound with
 * a random pitch and volume, then flies forward until a hit. Its first enemy hit deals damage,
 * hides the ball and stops the travel loop, and the object deactivates after despawnTimer.
 */
using UnityEngine;

public class PlasmaBolt : BaseProjectile
{
    public Transform particleHitPoint;
    public GameObject ball;
    public ParticleSystem sparks;         //hold it short and then shoot it

    public float TurretHoldTime;
    private float TurretHoldTimer;
    private Transform launcherTransform;

    [Header("Sound Effect Settings")]
    public AudioSource plasmaLaunch;
    public AudioSource plasmaTravelLoop;
    [Range(0, 1)]
    public float volumeRangeMin;
    [Range(0, 1)]
    public float volumeRangeMax;
    [Range(0, 1)]
    public float pitchRangeMin;
    [Range(0, 1)]
    public float pitchRangeMax;
    private bool hasPlayedSound = false;

    private void OnEnable()
    {
        //seems to be inherited
        base.OnEnable();
        ball.SetActive(true);
        sparks.Play();
    }

    private void Update()
    {
        // The hold counts against the lifetime started in Fire: LifeTime 3, bonusRange 1 and
        // TurretHoldTime 0.5 leave about 2.5 seconds of flight.
        if (TurretHoldTimer < TurretHoldTime)
        {
            TurretHoldTimer += Time.deltaTime;
            transformCache.position = launcherTransform.position;
            transformCache.rotation = launcherTransform.rotation;
        }
        else if (!hasPlayedSound)
        {
            // Both ranges are limited to 0 to 1 in the inspector, so the pitch never rises above
            // normal.
            plasmaLaunch.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
            plasmaLaunch.volume = Random.Range(volumeRangeMin, volumeRangeMax);
            plasmaLaunch.Play();
            hasPlayedSound = true;
        }
        else if (!validHit)
        {
            transformCache.position += transformCache.forward * Time.deltaTime * speed;
        }
    }

    private void Destroy()
    {
        gameObject.SetActive(false);
        CancelInvoke();
        // The shared hit particle object from the base class is hidden again alongside the bolt.
        if (hitparticle != null)
        { hitparticle.SetActive(false); }
    }

    public override void ValidHit(BaseEnemy enemy)
    {
            quantiyHit++;
            if (quantiyHit == 1)
            {
                enemy.DoDamage(this, damage * bonusDamage, typeOfDamage);
                ValidHit();
                ball.SetActive(false);
                plasmaTravelLoop.Stop();
            }
    }

    public override void ValidHit()
    {
        validHit = true;
        if (hitEffect != null)
        {
            hitEffect.Emit(particleHitPoint.position, -transformCache.forward, hitEffectEmit);
        }
        CancelInvoke();
        Invoke("Destroy", despawnTimer);
    }
    
    public void Fire(Transform lTransform)
    {
        gameObject.SetActive(true);
        launcherTransform = lTransform;
        transform.position = launcherTransform.position;
        transform.rotation = launcherTransform.rotation;
        // Resetting the timer and the sound flag restarts the hold stage for a reused bolt.
        TurretHoldTimer = 0;
        hasPlayedSound = false;
        Invoke("Destroy", LifeTime * bonusRange);
    }
}
