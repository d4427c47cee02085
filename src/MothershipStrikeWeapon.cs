/*
 * Fires a salvo of strike launchers at a position. Fire schedules LaunchMissile once per missile
 * in the ship's strike quantity, spaced by the launch interval, and plays the sound once. Each
 * launch spawns a launcher at a random offset around launcherLocation and aims it at a random
 * point around the stored target.
 */
using UnityEngine;

public class MothershipStrikeWeapon : MonoBehaviour {
    public GameObject launcher;
    public Transform launcherLocation;
    public float radius;
    public float fireRadius;
    public AudioSource missileLaunchSound;

    private Transform transformcache;
    private Vector3 targetloc;

    void Start() {
        transformcache = transform;
    }

    public void Fire(Vector3 position) {
        int quantity = ShipController.control.MothershipStrikeQuantity();
        // The target is shared by all pending launches, so calling Fire again retargets launches
        // that have not yet run.
        targetloc = position;
        float timecount = 0.0f;
        float timeup = ShipController.control.MothershipStrikeTimeBetweenLaunch();
        for (int i = 0; i < quantity; i++) {
            // The delays run 0, t, 2t and so on, so 3 missiles spaced 0.5 s launch at 0, 0.5 and 1
            // s.
            Invoke("LaunchMissile", timecount);
            timecount += timeup;
        }
        missileLaunchSound.Play();
    }

    void LaunchMissile() {
        Vector3 spawnloc = StarMaths.randomPointInsideCircle(radius);
        // The circle point is laid onto the horizontal plane, so its y becomes z.
        spawnloc = new Vector3(spawnloc.x, 0, spawnloc.y);
        Vector3 targetSpawnLoc = StarMaths.randomPointInsideCircle(fireRadius);
        targetSpawnLoc = new Vector3(targetSpawnLoc.x, 0, targetSpawnLoc.y);
        GameObject firingMeh = Instantiate(launcher, launcherLocation.position + spawnloc, Quaternion.identity);
        firingMeh.SetActive(true);
        firingMeh.GetComponent<MothershipStrikeLauncherHandler>().Fire(targetloc + targetSpawnLoc);
    }
}
