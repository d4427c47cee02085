/*
 * Channelled beam turret. When ReadyToFire passes, it starts a timed burst, pays cooldown once,
 * and sets continuousFire so BaseWeapon keeps validating the target every frame. While firing, it
 * turns toward the target at a limited rate, grows the beam mesh to endLength, and sphere casts
 * along its forward axis to damage every Enemy-tagged collider each frame. When FireTimer passes
 * FireTime, the beam, muzzle and loop sound shut off and continuousFire is cleared.
 */
using UnityEngine;

public class IonTurret : BaseWeapon {
	
	public Transform firePosition;
	public ParticleSystem ionEffect;
	
	public string ionGlowTag;
	public EffectsItem ionGlowEffect;
	public int ionGlowEmit;
	
	public string ionSparkTag;
	public EffectsItem ionSparkEffect;
	public int ionSparkEmit;

	public string ionDustTag;
	public EffectsItem ionDustEffect;
	public int ionDustEmit;
	
	[Header("Animation Settings")]
	public Animator turretHead;
	public string fireAnimationString;
	
	[Header("Sound Effect Settings")]
	public AudioSource ionChargeSound;
	public AudioSource ionFireLoop;
	public AudioSource ionStopSound;
	
	public Transform ionLine;
	public MeshRenderer ionLineMesh;
	public GameObject ionBeamMuzzle;
	[Range(0.0f, 1.0f)]
	public float volumeRangeMin;
	[Range(0.0f, 1.0f)]
	public float volumeRangeMax;
	[Range(0.0f, 1.0f)]
	public float pitchRangeMin;
	[Range(0.0f, 1.0f)]
	public float pitchRangeMax;

	public float startLength;
	public float endLength;
	public float fullLengthTime;
	private float fullLengthTimer;
	public float rotationSpeed;
	public float maxAnglePerSecond;
	
	public float FireTime;
	public float damagePerSecond;
	public float hitRadius;
	private float FireTimer;
	
	private bool firing;
	public float inaccuracy = 1.0f;

	private int fireAnimationStringHash;

	private Quaternion cacheRotation;
	private BaseEnemy be;
	private Collider col;
	private float damage;
	
	private Ray ray;
	private RaycastHit[] hits;
	private RaycastHit rch;
	
	private Vector3 targetDirection;
	
	private Vector3 currentForward;
	private Vector3 newForward;
	
	private Quaternion rot;
	
	public override void Target (BaseEnemy enem) {
		curTarget = enem;
		busy = true;
	}

	private void Start () {
		base.Start ();
		
		// Adjust fuel usage for the bonus gained.
		fuelUsage /= bonusRange;
		
		FireTimer = 0;
		fullLengthTimer = 0;
		ionDustEffect = EffectsController.effectscontroller.GetParticleByID(ionDustTag);
		ionSparkEffect = EffectsController.effectscontroller.GetParticleByID(ionSparkTag);
		ionGlowEffect = EffectsController.effectscontroller.GetParticleByID(ionGlowTag);
			
		float randomOffset = Random.Range(0.0f, 1.0f);
		// A random start point in the idle clip keeps several turrets from animating in step.
		turretHead.Play("Idle", -1, randomOffset);
		fireAnimationStringHash = Animator.StringToHash(fireAnimationString);
	}

	private void Update () {
		base.Update ();
		
		// Before a burst the turret snaps straight at the target; during a burst it turns
		// gradually in the branch below.
		if (curTarget != null && !firing) {
			transform.LookAt(curTarget.transform, transform.up);
		} else if( curTarget != null) {
			
			targetDirection = (curTarget.transformCache.position - cacheTransform.position).normalized;
			
			currentForward = cacheTransform.forward;
			// Example: with rotationSpeed 5 at 0.02 s per frame, the slerp covers a tenth of a 90
			// degree gap, about 9 degrees. maxAnglePerSecond 180 allows 3.6 degrees, so the second
			// slerp uses 3.6/9 = 0.4 and turns 3.6 degrees.
			newForward = Vector3.Slerp(currentForward, targetDirection, Time.deltaTime*rotationSpeed);
			
			float angleToTurn = Vector3.Angle(currentForward, newForward);
			float possibleAngle = maxAnglePerSecond*Time.deltaTime;
			if (angleToTurn > possibleAngle){
				newForward = Vector3.Slerp(currentForward, newForward, possibleAngle/angleToTurn);
			}
			
			transform.forward = newForward;
			
			rot = transform.rotation;
			// Keeps only the yaw so the turret stays level.
			rot = Quaternion.Euler(new Vector3(0, rot.eulerAngles.y, 0));
			transform.rotation = rot;
			
			turretHead.SetTrigger(fireAnimationStringHash);
		}
		
		if (firing) {
			
			// Computed before the timer advances, so the mesh trails by one frame. With endLength
			// 20 and fullLengthTime 0.5, a timer of 0.25 gives length 10.
			float curLength = endLength*(fullLengthTimer/fullLengthTime);
			
			if (fullLengthTimer < fullLengthTime) {
				
				fullLengthTimer += Time.deltaTime;
				ionLine.transform.localScale = new Vector3(curLength, ionLine.transform.localScale.y, 1);
				// The delayed loop sound starts only on the frame the growth timer crosses
				// fullLengthTime.
				if (fullLengthTimer > fullLengthTime) {
					ionFireLoop.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
					ionFireLoop.volume = Random.Range(volumeRangeMin, volumeRangeMax);
					
					ionFireLoop.PlayDelayed(0.9f);
				}

			}  else if (ionLine.transform.localScale.x != endLength) {
				ionLine.transform.localScale = new Vector3(endLength, ionLine.transform.localScale.y, 1);
			}
			
			if (FireTimer < FireTime) {
				FireTimer += Time.deltaTime;
				
				// The burst is over: visuals and sound turn off, and clearing continuousFire
				// returns the base loss checks to running only at zero cooldown.
				if (FireTimer > FireTime) {
					firing = false;
					ionLineMesh.enabled = false;
					ionBeamMuzzle.SetActive(false);

					ionFireLoop.Stop();
					ionStopSound.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
					ionStopSound.volume = Random.Range(volumeRangeMin, volumeRangeMax);
					
					ionStopSound.Play();

					continuousFire = false;
				}
			}
			
			// Rechecked because the burst may have ended just above; the frame it ends deals no
			// damage.
			if (firing) {

				ray = new Ray(cacheTransform.position, cacheTransform.forward);
				// SphereCastAll returns each collider hit, so an enemy with several Enemy-tagged
				// colliders takes damage once per collider.
				hits = Physics.SphereCastAll(ray, hitRadius, range);
				
				// Damage per frame is damagePerSecond times frame time times bonusDamage, e.g. 50
				// × 0.02 × 1.2 = 1.2.
				damage = damagePerSecond * Time.deltaTime * bonusDamage;
				for (int i = 0; i < hits.Length; i++){
					rch = hits[i];
					col = rch.collider;
					
					if (col.CompareTag("Enemy")) {
						// Every Enemy-tagged collider must carry a BaseEnemy.
						be = col.GetComponent<BaseEnemy>();
						be.DoDamage(null, damage, DamageType.Heavy);
						EmitEffectsAtPosition(rch.point, cacheTransform.forward);
					}
				}
			}
		}
		
		// Cooldown and, for non-static turrets, fuel are charged once per burst, at its start.
		if (ReadyToFire() && !firing) {

			firing = true;
			
			// At this point, we've set this turret to be firing and so we don't want to automatically
			// sort any targets for it.
			continuousFire = true;
			
			ResetCoolDown ();
			
			ionChargeSound.pitch = Random.Range(pitchRangeMin, pitchRangeMax);
			ionChargeSound.volume = Random.Range(volumeRangeMin, volumeRangeMax);
			
			ionChargeSound.Play();
			
			ionLineMesh.enabled = true;
			ionBeamMuzzle.SetActive(true);
			
			// The beam restarts at zero length, and both timers restart for the new burst.
			ionLine.localScale = new Vector3(0, ionLine.localScale.y, 1);
			fullLengthTimer = 0;
			FireTimer = 0;
		}
	}

	private void EmitEffectsAtPosition(Vector3 position, Vector3 forward){
		ionGlowEffect.Emit (position, forward, ionGlowEmit);
		ionSparkEffect.Emit (position, forward, ionSparkEmit);
		ionDustEffect.Emit (position, forward, ionDustEmit);
	}
	
	private void PlaySoundLoop() {
		ionFireLoop.Play();
	}
	
	
}
