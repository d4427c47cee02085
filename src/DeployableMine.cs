/*
 * A mine that arms on first trigger contact. It plays a random explosion sound, then after
 * soundDelay it damages every enemy collider within effectRange using the lootbox damage bonus and
 * emits the death effect. It then hides its mesh and particles and destroys itself one second
 * later.
 */
using UnityEngine;

public class DeployableMine : MonoBehaviour {
    public string deathEffectString;
    public float damage;
    public float effectRange;
    public LayerMask hitEffect;

    [Header("Mine Explosion Sound")]
    public float soundDelay;
    public AudioSource audioSource;
    public AudioClip[] audioClips;
    [Range(0, 1)]
    public float volumeRangeMin = 0;
    [Range(0, 1)]
    public float volumeRangeMax = 0;
    [Range(0, 1)]
    public float pitchRangeMin = 0;
    [Range(0, 1)]
    public float pitchRangeMax = 0;

    private EffectsItem deathEffect;
    public MeshRenderer meshThingo;
    public ParticleSystem throbber;


    /// <summary>
    /// This flag latches after the first trigger contact, so later contacts during the delay or
    /// after the blast do nothing.
    /// </summary>
    bool used = false;

	// Use this for initialization
	void Start () {
        deathEffect = EffectsController.effectscontroller.GetParticleByID(deathEffectString);
	}

    private void OnTriggerEnter(Collider col) {
        if (!used) {
            used = true;
            if (audioSource != null) {
                audioSource.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
                audioSource.volume = Random.Range(volumeRangeMin, volumeRangeMax);
                audioSource.clip = audioClips[Random.Range(0, audioClips.Length)];
                audioSource.Play();
            }
            // The explosion is delayed by soundDelay seconds from the start of the sound.
            Invoke("doExplosion", soundDelay);

        }
    }
    private void doExplosion() {
        float bonusDamage = LootboxController.instance.GetBonusValue(LootboxBonusType.DeployableMinesDamage);
        Collider[] clo = Physics.OverlapSphere(this.transform.position, effectRange, hitEffect);
        BaseEnemy be;
        foreach (Collider c in clo) {
            be = c.gameObject.GetComponent<BaseEnemy>();
            if (be != null) {
                // Each enemy collider found is damaged on its own, so an enemy object with several
                // colliders in range is hit once per collider.
                be.DoDamage(null,damage * bonusDamage, DamageType.Normal);
            }
        }
        deathEffect.Emit(this.transform.position, this.transform.forward, 20);
        meshThingo.enabled = false;
        throbber.Clear();
        throbber.Stop();
        // The mesh and particles are hidden first, and the object itself is removed one second
        // later.
        Invoke("destroyObject", 1);
    }

    private void destroyObject() {
        Destroy(this.gameObject);
    }
}
