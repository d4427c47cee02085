/*
 * Asteroid mining beam driven by callers rather than enemy targets. setRoid registers it with an
 * Asteroid and turns it on, setFading moves the beam's width and colours along their ranges, and
 * clearTarget turns it off. While on, each frame checks fuel, raycasts to the asteroid on
 * roidLayer, spends fuel per second, draws the line and emits effects; a missed ray or low fuel
 * turns it off. While off, Update deregisters from the asteroid, hides the line, stops particles,
 * fades the sound out and resets the look.
 */
using UnityEngine;

public class MiningLaser : BaseWeapon, ITargetable{
	
	protected Vector3 target;
	protected bool isActivelyFiring;
	
	public GameObject turret;
	public Animator turretAnimator;
	public string fireAnimationString;
	
	public LayerMask roidLayer; //of the roids
	
	public bool IsActivelyFiring {
		get {
			return isActivelyFiring;
		}
	}
	
	/// <summary>
	/// Only clears the flag; the next Update does the deregistering and cleanup.
	/// </summary>
	public void clearTarget(){
		
		isActivelyFiring = false;
		
	}
	
	/// <summary>
	/// Stores a 0 to 1 fade position. With newAimTimer 1.5 of newAimTime 3, the beam is drawn
	/// halfway between its start and end width and colours.
	/// </summary>
	public void setFading(float newAimTimer, float newAimTime) {
		timeToFade = newAimTimer / newAimTime;
	}
	
	public LineRenderer laserLineRenderer;
	protected ParticleSystem[] particles;
	protected GameObject sparkEmitter;
	protected MiningLaserSpark mls;
	protected ParticleSystem sparkParts;
	
	protected Asteroid attacking;
	
	public Transform firingPoint;
	public Vector3 hitPoint;
	
	public AudioSource miningSound;
	public AudioClip clipToPlay;
	public AudioClip defaultClip;
	
	public float audioTime;
	
	protected float audioTimer;
	protected float audioVolume;
	
	protected int fireAnimationStringHash;

	public AnimationCurve fuelCurve;
	public float maxDamage;
	
	[Header("Look and Feel")]
	[Tooltip("The width of the beam at the start of zappin.")]
	public float startWidth;
	
	[Tooltip("The width of the beam at the end of zappin.")]
	public float endWidth;
	
	[Tooltip("The color of the beam at the start of zappin, turret side.")]
	public Color turretStartColor;
	
	[Tooltip("The color of the beam at the end of zappin, turret side.")]
	public Color turretEndColor;
	
	[Tooltip("The color of the beam at the start of zappin, target side.")]
	public Color targetStartColor;
	
	[Tooltip("The color of the beam at the end of zappin, target side.")]
	public Color targetEndColor;
	
	public string muzzleEffectTag;
	protected EffectsItem muzzleEffect;
	public float muzzleEffectEmitWait;
	public Transform muzzleEffectLocation;
	protected float muzzleEffectEmitWaitTimer;
	
	public string hitEffectTag;
	protected EffectsItem hitEffect;
	public float hitEffectEmitWait;
	protected float hitEffectEmitWaitTimer;
	
	
	protected float timeToFade;
	protected float currentWidth;
	protected Color currentTurretColor;
	protected Color currentTargetColor;
	
	// Setting the roid puts this turret "on line"
	public void setRoid(Asteroid roid){
		
		// Releases the previous asteroid before switching to a different one.
		if (attacking != null && attacking != roid ){
			attacking.DeRegisterWeapon(this);
		}
	
		attacking = roid;
		roid.RegisterWeapon(this);
		
		// Uses the asteroid's own clip, or defaultClip when it has none; the clip is assigned only
		// when it differs.
		if (roid.miningAudioClip != null && miningSound.clip != roid.miningAudioClip){
			miningSound.clip = roid.miningAudioClip;
		} else
		if (roid.miningAudioClip == null && miningSound.clip != defaultClip) {
			miningSound.clip = defaultClip;
		}
		
		isActivelyFiring = true;
	}
	
	public void setTarget(GameObject gameObject) {
	}

	public void setTarget(Vector3 target) {
	}
	
	void Start () {
		// Stores the inspector volume as full mining volume, which Update restores and fades from.
		audioVolume = miningSound.volume;
		WeaponControl.weaponcontrol.AddMiningLaser(this);
		
		particles = GetComponentsInChildren<ParticleSystem>(true);
		
		if (muzzleEffectTag != null) {
			muzzleEffect = EffectsController.effectscontroller.GetParticleByID(muzzleEffectTag);
		}
		
		if (hitEffectTag != null) {
			hitEffect = EffectsController.effectscontroller.GetParticleByID(hitEffectTag);
		}
		
		// Reach is fixed at 20 units for the raycast in Update.
		range = 20f;
		attacking = null;
		fireAnimationStringHash = Animator.StringToHash(fireAnimationString);
		
		// Example: ship damage 12 with maxDamage 10 is capped to 10, then a 1.2 MiningLaserPower
		// bonus gives 12. The bonus applies after the cap.
		turretDamage = ShipController.control.MiningLaserDamage(turretDamage);
		if (turretDamage > maxDamage) {
			turretDamage = maxDamage;
		}
		
		turretDamage *= LootboxController.instance.GetBonusValue(LootboxBonusType.MiningLaserPower);
		
		// fuelCurve maps the final damage to fuel per second; Update multiplies it by frame time.
		fuelUsage = fuelCurve.Evaluate(turretDamage);
		
		timeToFade = 0;
		currentWidth = startWidth;
		currentTurretColor = turretStartColor;
		currentTargetColor = targetStartColor;
	}
	
	
	void Update () {
		
		if (isActivelyFiring) {

			// Checks one frame's worth of fuel; running short turns the beam off in this same
			// Update.
			if (CombatController.combatcontroller.checkFuel(fuelUsage*Time.deltaTime)) {
				
				// Also restarts a sound that was part-way through fading out, back at full volume.
				if (!miningSound.isPlaying || miningSound.volume < audioVolume) {
					audioTimer = 0;
					miningSound.Play();
					miningSound.volume = audioVolume;
				}

				// The line and particles switch on once per activation, not every frame.
				if (!laserLineRenderer.enabled) {
					laserLineRenderer.enabled = true;
					for (int i = 0; i < particles.Length; i++) {
						particles[i].Play();
					}
				}
				
				turretAnimator.SetTrigger(fireAnimationStringHash);
				
				turret.transform.LookAt(attacking.transform.position, transform.up);
				RaycastHit hit = new RaycastHit();
					
				// The ray starts at the line renderer but uses the turret-to-asteroid direction,
				// limited to Range. Fuel is spent only on frames where it hits roidLayer.
				if(Physics.Raycast(laserLineRenderer.transform.position, (attacking.transform.position - turret.transform.position), out hit, Range, (int)roidLayer)){
					CombatController.combatcontroller.deductFuel (fuelUsage*Time.deltaTime);
					
					laserLineRenderer.SetPosition (0, (firingPoint.position));
					laserLineRenderer.SetPosition (1, hit.point );
					
					hitPoint = hit.point;
					
				}else{
					// Falls through to the off branch below in this same frame.
					isActivelyFiring = false;
				}
				
				if (muzzleEffect){
					// If we meet the timer controlling emit
					if (muzzleEffectEmitWaitTimer > muzzleEffectEmitWait) {
						muzzleEffect.Emit(muzzleEffectLocation.position, firingPoint.forward, 1);
						muzzleEffectEmitWaitTimer = 0;
					} else {
						muzzleEffectEmitWaitTimer += Time.deltaTime;
					}
				}
				
				// Skipped after a miss, since hit then holds no contact point.
				if (hitEffect && isActivelyFiring){
					if (hitEffectEmitWaitTimer > hitEffectEmitWait) {
						hitEffect.EmitFromPointLookAtTransform(hit.point, transform, 1);
						hitEffectEmitWaitTimer = 0;
					} else {
						hitEffectEmitWaitTimer += Time.deltaTime;
					}
				}
				
				// Width and colours move only while a fade value is set. Otherwise they keep the
				// start values set when the beam was last off.
				if (timeToFade > 0) {
					currentWidth = Mathf.Lerp(startWidth, endWidth, timeToFade);
					laserLineRenderer.SetWidth(currentWidth, currentWidth);
					
					currentTurretColor = Color.Lerp(turretStartColor, turretEndColor, timeToFade);
					currentTargetColor = Color.Lerp(targetStartColor, targetEndColor, timeToFade);
					laserLineRenderer.SetColors(currentTurretColor, currentTargetColor);
				}
			} else {
				isActivelyFiring = false;
			}
		}
		
		if (!isActivelyFiring) {
			if (attacking != null) { 
				attacking.DeRegisterWeapon(this);
				attacking = null;
			}
			
			if (laserLineRenderer.enabled) {
				laserLineRenderer.enabled = false;
			}
			
			// Runs every idle frame, as do the width and colour resets below.
			for (int i = 0; i < particles.Length; i++) {
				particles[i].Stop();		
			}

			if (miningSound.isPlaying) {
				audioTimer += Time.deltaTime;
				// Example: audioVolume 0.8 and audioTime 0.5 give volume 0.4 at 0.25 s. The sound
				// stops once the timer passes audioTime.
				miningSound.volume = Mathf.Lerp(audioVolume, 0f, audioTimer/audioTime);
				if (audioTimer > audioTime) {
					miningSound.Stop();
				}
			}
			
			timeToFade = 0;
			currentWidth = startWidth;
			currentTurretColor = turretStartColor;
			currentTargetColor = targetStartColor;
			
			laserLineRenderer.SetWidth(currentWidth, currentWidth);
			laserLineRenderer.SetColors(turretStartColor, targetStartColor);
		}
	}

	/// <summary>
	/// Enemy targeting is not used here; aiming comes from setRoid.
	/// </summary>
	public override void Target (BaseEnemy enem) {
	}
}
