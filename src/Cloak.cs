/*
 * Temporarily cloaks the ship. Activate tells the combat controller the ship is cloaked, swaps in
 * the cloak material, plays a random enable clip and turns on the low-pass filter. It also
 * schedules DisableCloak, which reverses each of those steps and plays the disable effect.
 */
using UnityEngine;

public class Cloak : MonoBehaviour {
    public MeshRenderer boatMeshRenderer;
    private Material entryMat;
    public Material cloakMaterial;
    public bool active;
    public ParticleSystem disableEffect;

    [Header("Sounds")]
    public AudioLowPassFilter filter;
    public AudioSource audioSource;
    public AudioClip[] enableClips;
    public AudioClip[] disableClips;
    [Range(0, 1)]
    public float volumeRangeMin = 0;
    [Range(0, 1)]
    public float volumeRangeMax = 0;
    [Range(0, 1)]
    public float pitchRangeMin = 0;
    [Range(0, 1)]
    public float pitchRangeMax = 0;
    // Use this for initialization
    void Start(){
        // The starting material is saved so DisableCloak can restore it, so Activate relies on
        // Start having run first.
        entryMat = boatMeshRenderer.material;
    }



    public void Activate() {
        // The duration is the base cloak time multiplied by the lootbox bonus. For example, 5 s
        // with a 1.2 bonus gives 6 s.
        Invoke("DisableCloak", ShipController.control.CloakAbilityTime() * LootboxController.instance.GetBonusValue(LootboxBonusType.CloakTime));
        CombatController.combatcontroller.SetCloakedStatus(true);
        boatMeshRenderer.material = cloakMaterial;
        if (audioSource != null) {
            audioSource.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
            audioSource.volume = Random.Range(volumeRangeMin, volumeRangeMax);
            // Integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
            // be picked. The clip array must hold at least one clip.
            audioSource.clip = enableClips[Random.Range(0, enableClips.Length)];
            audioSource.Play();
        }
        filter.enabled = true;
    }

    void DisableCloak(){
        CombatController.combatcontroller.SetCloakedStatus(false);
        boatMeshRenderer.material = entryMat;
        if (audioSource != null) {
            audioSource.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
            audioSource.volume = Random.Range(volumeRangeMin, volumeRangeMax);
            audioSource.clip = disableClips[Random.Range(0, disableClips.Length)];
            audioSource.Play();
        }
        filter.enabled = false;
        disableEffect.Play();
    }
}
