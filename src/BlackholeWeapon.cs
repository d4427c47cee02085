/*
 * Runs a timed black hole that drags and damages enemies. Activate reads the lootbox bonuses,
 * moves and enables the object, then schedules deactivate after the ship's cooldown time. Trigger
 * enter and exit messages keep the list of enemies inside, and each frame Update pulls every
 * listed enemy toward the centre and damages those within the damage distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackholeWeapon : MonoBehaviour {

    public float pullDistance;
    public float pullForce;
    public AnimationCurve pullforceCurve;

    public AnimationCurve damageCurve;
    public float damageDistance;
    public float maxDamagePerSecond;

    private Transform transformcache;
    private Vector3 forceDirection;
    private float force;
    private float dist;
    private float damage;
    private float bonusValue;
    private float bonusStrength;
    private BaseEnemy be;
    /// <summary>
    /// Enemies currently inside the trigger. OnTriggerEnter adds to it, OnTriggerExit removes from
    /// it, and deactivate empties it.
    /// </summary>
    private List<BaseEnemy> enemies = new List<BaseEnemy>();

	// Use this for initialization
	void Start () {
        transformcache = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
        for(int i=0;i<enemies.Count;i++){
            be = enemies[i];
            forceDirection = transformcache.position - be.transformCache.position;
            dist = forceDirection.magnitude;
            // The curve input is distance over the ship's pull distance, so an enemy at half that
            // distance samples the curve at 0.5. The result is then scaled by pull force and the
            // strength bonus.
            force = pullforceCurve.Evaluate(dist / ShipController.control.BlackHolePullDistance()) * ShipController.control.BlackHolePullForce() * bonusStrength;
            be.rigidbody().AddForce(forceDirection.normalized * force * Time.fixedDeltaTime);
            // Damage applies only inside the ship's damage distance and is scaled by deltaTime, so
            // it accrues per second of overlap.
            if(dist<ShipController.control.BlackHoleDamageDistance()){
                damage = damageCurve.Evaluate(dist/damageDistance) * ShipController.control.BlackHoleDamage() * Time.deltaTime * bonusValue;
                be.DoDamage(null,damage,DamageType.Physical);
            }
        }

	}

    private void OnTriggerEnter(Collider col) {
        BaseEnemy be = col.GetComponent<BaseEnemy>();
        if (be) {
            enemies.Add(be);
        }

    }

    public void Activate(Vector3 position) {
        // Bonuses are read on each activation, so a changed lootbox bonus takes effect on the next
        // use.
        bonusValue = LootboxController.instance.GetBonusValue(LootboxBonusType.AbyssGeneratorDamage);
        bonusStrength = LootboxController.instance.GetBonusValue(LootboxBonusType.AbyssGeneratorStrength);

        transform.position = position;
        gameObject.SetActive(true);
        Invoke("deactivate", ShipController.control.BlackHoleCooldownTime());
    }

    private void deactivate() {
        // Disabling sends no exit messages, so the enemies inside are let go here.
        enemies.Clear();
        gameObject.SetActive(false);
    }

    private void OnTriggerExit(Collider col) {
        BaseEnemy be = col.GetComponent<BaseEnemy>();
        if (be) {
            enemies.Remove(be);
        }

    }
}
