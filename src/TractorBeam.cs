/*
 * Pulls resources toward the ship. WeaponControl assigns a resource through setResource. Each
 * frame while fuel lasts, the beam draws a line to the resource, applies a pull force, drains fuel
 * and plays effects. The pull ends when the resource is spent, leaves range, or comes within
 * catchRange, where it is collected. stopTargetting then clears the target and hides the effects,
 * and the beam registers itself with WeaponControl in Start.
 */
using UnityEngine;

public class TractorBeam : BaseWeapon {
    public GameObject firingTip;
    public LineRenderer LineRendererBeam;
    public GameObject ParticlePooper;
    public Resource targetResource;

    [Header("Sound Effect Settings")]
    public AudioSource soundFX;
    public AudioSource soundFXPickup;

    [Range(0.0f, 1f)]
    public float volumeRangeMin;
    [Range(0.0f, 1f)]
    public float volumeRangeMax;
    [Range(0.0f, 1f)]
    public float pitchRangeMin;
    [Range(0.0f, 1f)]
    public float pitchRangeMax;

    public float tractorRange = 5;
    public float tractorPullSpeed = 500;
    public float catchRange = 1.2f;

    // Use this for initialization
    public void Start() {
        // Copies tractorRange into the inherited range field, which the range check in Update
        // compares against.
        range = tractorRange;
        WeaponControl.weaponcontrol.AddTractorBeam(this);
        // Pull strength scales with the lootbox bonus; for example, 500 at a bonus of 1.2 becomes
        // 600.
        tractorPullSpeed *= LootboxController.instance.GetBonusValue(LootboxBonusType.TractorBeamPower);
    }

    // Tractor beams take resources, not enemies.
    public override void Target(BaseEnemy enem) {
    }

    // Update is called once per frame
    private void Update() {

        if (targetResource != null) {
            // The fuel check covers only this frame's cost; if the resource is disabled or fuel
            // runs short, the else branch below releases it without the pickup sound.
            if (targetResource.isActiveAndEnabled && CombatController.combatcontroller.checkFuel(fuelUsage * Time.deltaTime)) {
                // target resource
                Vector3 displacement = targetResource.transform.position - transform.position;

                // Spent is tested before distance, so a resource removed elsewhere is released
                // even while it is still in range.
                if (targetResource.IsSpent) {
                    // Resource has been destroyed externally.  Cancel pull
                    targetResource.stopTargetting();

                    stopTargetting();

                } else if (displacement.magnitude > range) {
                    // Resource is too far away. Cancel Pull
                    targetResource.stopTargetting();

                    stopTargetting();

                } else if (displacement.magnitude <= catchRange) {
                    // Resource in reach. Collect and disable the 
                    
                    CombatController.combatcontroller.addResources(targetResource);
                    
                    // Clears the target after handing the resource to addResources, so the next
                    // frame takes the idle path.
                    stopTargetting();
                    
                } else {
                    if (!LineRendererBeam.enabled) {
                        LineRendererBeam.enabled = true;
                    }
                    // Turns the beam to face the resource every frame, then runs the line from the
                    // firing tip to the resource.
                    transform.LookAt(targetResource.transform, Vector3.up);
                    LineRendererBeam.SetPosition(0, firingTip.transform.position);
                    LineRendererBeam.SetPosition(1, targetResource.transform.position);

                    // Passes the beam's own position and an amount scaled by frame time, so the
                    // pull per second does not depend on frame rate.
                    targetResource.AddForce(transform.position, tractorPullSpeed * Time.deltaTime);

                    // Fuel is deducted only on frames that actually pull, at fuelUsage per second.
                    CombatController.combatcontroller.deductFuel(fuelUsage * Time.deltaTime);

                    if (!ParticlePooper.activeInHierarchy) {
                        ParticlePooper.SetActive(true);
                    }

                    // Pitch and volume are randomized only when the loop starts again, so a clip
                    // that is already playing is not altered partway through.
                    if (!soundFX.isPlaying) {
                        soundFX.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
                        soundFX.volume = Random.Range(volumeRangeMin, volumeRangeMax);
                        soundFX.Play();
                    }
                }
            } else {
                // not targetting anything.

                targetResource.isTractored = false;
                // Releases the resource and hides the effects without the pickup sound that
                // stopTargetting plays.
                targetResource = null;
                busy = false;

                if (ParticlePooper.activeInHierarchy) {
                    ParticlePooper.SetActive(false);
                }

                if (soundFX.isPlaying) {
                    soundFX.Stop();
                }

                if (LineRendererBeam.enabled) {
                    LineRendererBeam.enabled = false;
                }
            }
        } else {
            // not targetting anything.
            if (busy) {
                // Keeps busy false whenever there is no target, so WeaponControl can assign a new
                // resource.
                busy = false;
            }
        }
    }

    /// <summary>
    /// Shared end of a pull: it clears the target and busy, hides the beam and particles, stops the
    /// loop, and plays the pickup sound with random pitch and volume.
    /// </summary>
    private void stopTargetting() {
        targetResource = null;
        busy = false;

        LineRendererBeam.enabled = false;
        ParticlePooper.SetActive(false);
        soundFX.Stop();

        soundFXPickup.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
        soundFXPickup.volume = Random.Range(volumeRangeMin, volumeRangeMax);
        soundFXPickup.Play();
    }

    /// <summary>
    /// WeaponControl calls this with the nearest unclaimed clicked resource; setting busy keeps the
    /// beam from being reassigned until the pull ends.
    /// </summary>
    public void setResource(Resource target) {
        targetResource = target;
        target.isTargetting();
        busy = true;
    }
}
