/*
 * Plays the shotgun burst. Each activation selects the particle system and sound for the ship's
 * current shotgun level, shakes the camera, and then plays both.
 */
using UnityEngine;
using EZCameraShake;

public class ShotgunWeapon : MonoBehaviour {

    [Header("Level One")]
    public ParticleSystem level1;
    public AudioSource level1Sound;
    [Header("Level Two")]
    public ParticleSystem level2;
    public AudioSource level2Sound;
    [Header("Level Tree")]
    public ParticleSystem level3;
    public AudioSource level3Sound;

    ParticleSystem curPart;
    AudioSource curSound;

    float curDamage;
	// Use this for initialization
	void Start () {
        CheckWeapon();
	}

    /// <summary>
    /// Maps levels 1 to 3 onto the matching particle and sound pair; any other level leaves the
    /// previous selection unchanged.
    /// </summary>
    void CheckWeapon() {
        switch (ShipController.control.shotGunLevel) {
            case 1:
                curPart = level1;
                curSound = level1Sound;
                break;
            case 2:
                curPart = level2;
                curSound = level2Sound;
                break;
            case 3:
                curPart = level3;
                curSound = level3Sound;
                break;
        }
    }

    public void Activate() {
        // Re-reads the level on every shot, so a level change during play takes effect at the next
        // activation.
        CheckWeapon();
        CameraShaker.Instance.Shake(CameraShakePresets.ExplosionTiny);
        curPart.Play();
        if (curSound != null) {
            curSound.Play();
        }
    }
}
