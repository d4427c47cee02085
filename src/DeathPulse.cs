/*
 * Emits an expanding damage wave from this object. FireDeathPulse shakes the camera, fixes damage
 * and range bonus for the pulse, resets the timer and starts the wave effect and audio. While
 * firing, Update grows an overlap sphere over maxTime and deals heavy damage each frame to every
 * enemy collider inside it, then stops the effect when time runs out.
 */
using UnityEngine;

public class DeathPulse : MonoBehaviour {

    private bool isFiring;
    public ParticleSystem waveEffect;

    public float startSize;
    public float endSize;
    private float timer;
    public float maxTime;

    public AudioSource waveAudio;

    public int particleEmitAmount;

    private Transform transformCache;
    public LayerMask enemyLayer;

    private float damage;
    private float bonusRange;
    private float bonusDamage;

	// Use this for initialization
	void Start () {
        transformCache = this.transform;
	}

    Collider[] colliderCache;
    BaseEnemy beCache;
	// Update is called once per frame
	void Update () {
        if (isFiring) {
            timer += Time.deltaTime;
            // Expiry is checked before the overlap, so the frame that passes maxTime deals no
            // damage and stops the wave effect instead.
            if (timer > maxTime) {
                isFiring = false;
            }
            if (isFiring) {
                // The radius moves linearly from startSize to endSize by the elapsed fraction,
                // then scales by the range bonus. For example, start 2, end 10, maxTime 1 and
                // timer 0.5 give 6 times bonusRange.
                colliderCache = Physics.OverlapSphere(transformCache.position, ((startSize + (endSize - startSize) * (timer / maxTime)) * bonusRange), enemyLayer);
                for (int i = 0; i < colliderCache.Length; i++) {
                    beCache = colliderCache[i].GetComponent<BaseEnemy>();
                    if (beCache != null) {
                        // Damage is per second, so a frame of 0.02 s deals damage times 0.02 to
                        // each enemy collider found.
                        beCache.DoDamage(null, damage * Time.deltaTime, DamageType.Heavy);
                    }
                }
            } else {
                waveEffect.Stop();
            }
            beCache = null;
        }
	}



    public void FireDeathPulse() {
        EZCameraShake.CameraShaker.Instance.Shake(EZCameraShake.CameraShakePresets.Explosion);
        damage = ShipController.control.DeathPulseDamage() * LootboxController.instance.GetBonusValue(LootboxBonusType.EnergyPulseDamage);
        bonusRange = LootboxController.instance.GetBonusValue(LootboxBonusType.EnergyPulseRange);
        isFiring = true;
        timer = 0;
        waveEffect.Play();
        waveAudio.Play();

    }
}
