/*
 * Projectile turret that follows the same shot sequence as LaserTurret and adds a fire particle at
 * the barrel. Each ready shot pulls a pooled projectile, fires it from the current barrel toward
 * the target with horizontal spread, plays effects and a random clip, advances the barrel and
 * restarts the cooldown. For railguns the bonusRange value lowers fuel use instead of extending
 * reach.
 */
using UnityEngine;

public class MassTurret : BaseWeapon {
	
	[Header("Sound Effect Settings")]
	public AudioSource massFireSound;
	public AudioClip[] massFireSoundClips;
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
	
	public string FireEffectParticleTag;
	protected EffectsItem FireEffectParticle;
	
	public Animator head;
	public string FireAnimationName;
	private int fireAnimationNameHash;
	public WeaponType projectileToFire;
	
	private int currentFirePoint;
	private int totalFirePoints;
	
	public string muzzleEffectTag;
	private EffectsItem muzzleEffect;
	public Transform[] muzzleEffectPositions;
	
	public float inaccuracy = 1.0f;
	
	public override void Target (BaseEnemy enem) {
		curTarget = enem;
		busy = true;
	}
	
	private void Start () {
		base.Start ();
		// Railgun's bonusRange holds its power-usage bonus. It divides fuelUsage and is then reset
		// to 1, so SetBonus below passes no range bonus to its projectiles.
		if (basicWeaponType != BasicWeaponType.Railgun) {
			range *= bonusRange;
		} else {
			fuelUsage /= bonusRange;
			bonusRange = 1;
		}
		
		// This is the last barrel index; the wrap below returns to 0 after it.
		totalFirePoints = firingPositions.Length-1;
		fireAnimationNameHash = Animator.StringToHash(FireAnimationName);
		
		if (FireEffectParticleTag != null) {
			FireEffectParticle = EffectsController.effectscontroller.GetParticleByID(FireEffectParticleTag);
		}
		
		if (muzzleEffectTag != null) {
			muzzleEffect = EffectsController.effectscontroller.GetParticleByID(muzzleEffectTag);
		}

		float randomOffset = Random.Range(0.0f, 1.0f);
		head.Play ("Idle", -1, randomOffset);
	}
	
	private void Update () {
		base.Update ();
		
		if (curTarget != null) {
			transform.LookAt(curTarget.transform, Vector3.up);
			
			if( ReadyToFire()) {
				Vector3 tempRand = Random.insideUnitSphere*inaccuracy;
				// Spread is horizontal only. With inaccuracy 1, the aim point moves at most 1 unit
				// from the target.
				Vector3 nextRand = new Vector3(tempRand.x, 0, tempRand.z);
				
				BaseProjectile bp = ProjectilePool.pool.GetProjectile(projectileToFire);
				if (bp != null){

					bp.SetBonus(bonusDamage, bonusRange);

					bp.Fire((curTarget.transform.position)+nextRand, firingPositions[currentFirePoint].position, cacheTransform.rotation);
					head.SetTrigger(FireAnimationName);
					
					if (muzzleEffect){
						muzzleEffect.EmitFromTransform(muzzleEffectPositions[currentFirePoint],1);
					}
					
					if (FireEffectParticle != null){
						// Aims the fire particle from the barrel toward the target's transform.
						FireEffectParticle.EmitFromPointLookAtTransform(firingPositions[currentFirePoint].position, curTarget.transform, 1);
					}
					
					if (massFireSound != null){
						massFireSound.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
						massFireSound.volume = Random.Range(volumeRangeMin, volumeRangeMax);
						
							massFireSound.clip = massFireSoundClips[Random.Range(0, massFireSoundClips.Length)];
							massFireSound.Play();
					}
					
				
					if (currentFirePoint+1 > totalFirePoints) {
						currentFirePoint = 0;
					} else {
						currentFirePoint++;
					}
				}
				
				// Charged whether or not a projectile was available.
				ResetCoolDown ();
			}
		}
	}	
}
