/*
 * Projectile turret that faces its target. On each ready shot it takes a projectile from
 * ProjectilePool, applies the damage and range bonuses, and fires it from the next barrel in turn
 * with a small horizontal spread. It also plays a muzzle effect at the matching point and a
 * randomly chosen clip.
 */
using UnityEngine;

public class LaserTurret : BaseWeapon {
	public WeaponType projectileToFire;
	
	[Header("Sound Effect Settings")]
	public AudioSource laserSound;
	public AudioClip[] laserSoundClips;
	[Range(0.0f, 1.0f)]
	public float volumeRangeMin;
	[Range(0.0f, 1.0f)]
	public float volumeRangeMax;
	[Range(0.0f, 1.0f)]
	public float pitchRangeMin;
	[Range(0.0f, 1.0f)]
	public float pitchRangeMax;
	
	[Header("Barrel Firing")]
	public Transform[] firingPositions;
	public string muzzleEffectTag;
	private EffectsItem muzzleEffect;
	public Transform[] muzzleEffectPositions;
	
	public Animator head;
	public string FireAnimationName;

	private int fireAnimationNameHash;
	private int currentFirePoint;
	private int totalFirePoints;
	
	public float inaccuracy = 1.0f;
	
	public override void Target (BaseEnemy enem) {
		curTarget = enem;
		busy = true;
	}
	
	private void Start () {
		base.Start ();
		// This is the highest barrel index, not the count. With three barrels it is 2 and the
		// index cycles 0, 1, 2, 0.
		totalFirePoints = firingPositions.Length-1;
		fireAnimationNameHash = Animator.StringToHash(FireAnimationName);
		// The range bonus scales this turret's own reach, which the base range and line-of-sight
		// checks use.
		range *= bonusRange;
		
		float randomOffset = Random.Range(0.0f, 1.0f);
		head.Play ("Idle", -1, randomOffset);
		
		if (muzzleEffectTag != null) {
			muzzleEffect = EffectsController.effectscontroller.GetParticleByID(muzzleEffectTag);
		}
	}
	
	private void Update () {
		base.Update ();
		
		if (curTarget != null) {
			transform.LookAt(curTarget.transform, Vector3.up);
		}
		
		if( ReadyToFire()) {
			
			// The vertical part of the random point is dropped, so the spread lies in the
			// horizontal plane.
			Vector3 tempRand = Random.insideUnitSphere*inaccuracy;
			Vector3 nextRand = new Vector3(tempRand.x, 0, tempRand.z);
			
			BaseProjectile bp = ProjectilePool.pool.GetProjectile(projectileToFire);
			if (bp != null){
				bp.SetBonus(bonusDamage, bonusRange);
				bp.Fire((curTarget.transform.position)+nextRand, firingPositions[currentFirePoint].position, cacheTransform.rotation);
				head.SetTrigger(FireAnimationName);
 
				if (muzzleEffect){
					// muzzleEffectPositions is indexed by the barrel index, so it needs at least
					// as many entries as firingPositions.
					muzzleEffect.EmitFromTransform(muzzleEffectPositions[currentFirePoint],1);
				}
				
				if (laserSound != null){
					laserSound.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
					laserSound.volume = Random.Range(volumeRangeMin, volumeRangeMax);
					
					laserSound.clip = laserSoundClips[Random.Range(0, laserSoundClips.Length)];
					laserSound.Play();
				}
				
				if (currentFirePoint+1 > totalFirePoints) {
					currentFirePoint = 0;
				} else {
					currentFirePoint++;
				}
			}
			
			// Runs even when the pool returned nothing, so an empty pool still spends fuel and
			// cooldown without a shot.
			ResetCoolDown ();
		}
	}
}
