/*
 * Extends BaseDrone with asteroid mining. A periodic overlap-sphere scan picks the nearest
 * asteroid, and the drone moves toward it. Once the drone faces it within activationAngle, it
 * tells its MiningDroneTurret to attack and runs a raycast laser, sound and effects. When not
 * firing, it releases the turret and target, returns to its idle position, hides the beam and
 * fades out the sound. The turret must be set, which MiningDroneTurret.Start does, before Update
 * acts on a target.
 */
using System;
using UnityEngine;

public class MiningDrone : BaseDrone
{
	public float activationAngle = 5f;

	protected Vector3 target;

	protected bool isActivelyFiring;

	public GameObject turret;

	public Transform pivotPoint;

	public Animator turretAnimator;

	public string fireAnimationString;

	public LayerMask roidLayer;

	public LineRenderer laserLineRenderer;

	protected ParticleSystem[] particles;

	protected GameObject sparkEmitter;

	protected MiningLaserSpark mls;

	protected ParticleSystem sparkParts;

	public Asteroid attacking;

	protected MiningDroneTurret mt;

	public Transform firingPoint;

	public Vector3 hitPoint;

	public AudioSource miningSound;

	public AudioClip clipToPlay;

	public AudioClip defaultClip;

	public float audioTime;

	protected float audioTimer;

	protected float audioVolume;

	protected int fireAnimationStringHash;

	[Tooltip("The width of the beam at the start of zappin.")]
	[Header("Look and Feel")]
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

	[Header("Mining Drone Stuff")]
	public float stopDistanceFromAsteroid;

	private Collider[] cols;

	private Collider nearest;

	private int curframe;

	private Vector3 targetDir;

	private bool weaponActive;

	private float roidCheckTimer;

	private int checkRoidRegister = 5;

	private float roidCheckTime = 0.15f;

	public bool IsActivelyFiring => isActivelyFiring;

	private void Start()
	{
		// Runs the BaseDrone setup first, which fills transformcache and aiAgent that Update
		// relies on.
		base.Start();
		// The inspector volume is kept as the full level that playback restarts at and fades out
		// from.
		audioVolume = miningSound.volume;
		particles = GetComponentsInChildren<ParticleSystem>(true);
		if (muzzleEffectTag != null)
		{
			muzzleEffect = EffectsController.effectscontroller.GetParticleByID(muzzleEffectTag);
		}
		if (hitEffectTag != null)
		{
			hitEffect = EffectsController.effectscontroller.GetParticleByID(hitEffectTag);
		}
		attacking = null;
		fireAnimationStringHash = Animator.StringToHash(fireAnimationString);
		timeToFade = 0f;
		currentWidth = startWidth;
		currentTurretColor = turretStartColor;
		currentTargetColor = targetStartColor;
	}

	public void SetMiningDroidTurret(MiningDroneTurret droneturret)
	{
		mt = droneturret;
	}

	private void Update()
	{
		base.Update();
		// Straying too far or recharging cancels firing, which releases the target further down
		// this frame.
		if (unitTooFarFromShip || isRecharging)
		{
			isActivelyFiring = false;
		}
		nearest = null;
		// With weaponActive false, the early return below is skipped, so the beam shuts down while
		// firing is not permitted.
		if (!CombatController.combatcontroller.CanEnemyFire())
		{
			weaponActive = false;
		}
		// If the asteroid moves out of Range while firing, the drone chases it with
		// endReachedDistance set one unit inside Range. The turret is cleared, so the beam is
		// hidden this frame.
		if (attacking != null && Vector3.Distance(attacking.transformcache.position, transformcache.position) > Range && isActivelyFiring)
		{
			aiAgent.target.position = attacking.transformcache.position;
			aiAgent.endReachedDistance = Range - 1f;
			mt.clearTarget();
			if (attacking == null)
			{
				isActivelyFiring = false;
				mt.clearTarget();
			}
			weaponActive = false;
		}
		else if (isActivelyFiring && !unitTooFarFromShip && !isRecharging && CombatController.combatcontroller.CanEnemyFire())
		{
			if (attacking != null)
			{
				aiAgent.target.position = attacking.transformcache.position;
				// The aim direction is measured from the parent's position to the asteroid and
				// compared with this transform's forward.
				targetDir = attacking.transformcache.position - transformcache.parent.transform.position;
				targetDir = targetDir.normalized;
				float dot = Vector3.Dot(targetDir, transformcache.forward);
				// The clamp keeps Acos from returning NaN when rounding pushes the dot just above
				// 1. For example, a dot of 0.999 gives about 2.6 degrees, inside the default
				// activationAngle of 5.
				if (dot >= 1f)
				{
					dot = 1f;
				}
				// Rad2Deg turns the angle into degrees for comparison with activationAngle.
				float angle = Mathf.Acos(dot) * Mathf.Rad2Deg;
				if (angle < activationAngle)
				{
					// The turret is given the asteroid only once; setRoid also registers the
					// turret with the asteroid.
					if (!mt.AttackSet())
					{
						mt.setRoid(attacking);
					}
					weaponActive = true;
					// Restarts the sound when it has stopped or is still fading from an earlier
					// shutdown, resetting the fade timer.
					if (!miningSound.isPlaying || miningSound.volume < audioVolume)
					{
						audioTimer = 0f;
						miningSound.Play();
						miningSound.volume = audioVolume;
					}
					// The beam and all child particle systems start together, only on the first
					// aimed frame.
					if (!laserLineRenderer.enabled)
					{
						laserLineRenderer.enabled = true;
						foreach (ParticleSystem particleSystem in particles)
						{
							particleSystem.Play();
						}
					}
					pivotPoint.transform.LookAt(attacking.transformcache.position, base.transform.up);
					Vector3 direction = attacking.transformcache.position - turret.transform.position;
					RaycastHit hitInfo;
					// The raycast runs from the line renderer's origin toward the asteroid,
					// limited to Range and roidLayer. A hit sets both beam ends and hitPoint; a
					// miss ends firing, which also blocks the hit effect below.
					if (Physics.Raycast(laserLineRenderer.transform.position, direction, out hitInfo, Range, roidLayer))
					{
						laserLineRenderer.SetPosition(0, firingPoint.position);
						laserLineRenderer.SetPosition(1, hitInfo.point);
						hitPoint = hitInfo.point;
					}
					else
					{
						isActivelyFiring = false;
					}
					if (muzzleEffect != null)
					{
						// Emits at most once per muzzleEffectEmitWait; the timer only advances on
						// aimed frames.
						if (muzzleEffectEmitWaitTimer > muzzleEffectEmitWait)
						{
							muzzleEffect.Emit(muzzleEffectLocation.position, firingPoint.forward, 1);
							muzzleEffectEmitWaitTimer = 0f;
						}
						else
						{
							muzzleEffectEmitWaitTimer += Time.deltaTime;
						}
					}
					if (hitEffect != null && isActivelyFiring)
					{
						if (hitEffectEmitWaitTimer > hitEffectEmitWait)
						{
							hitEffect.EmitFromPointLookAtTransform(hitInfo.point, base.transform, 1);
							hitEffectEmitWaitTimer = 0f;
						}
						else
						{
							hitEffectEmitWaitTimer += Time.deltaTime;
						}
					}
					// timeToFade blends width and colours from their start values at 0 toward
					// their end values at 1.
					if (timeToFade > 0f)
					{
						currentWidth = Mathf.Lerp(startWidth, endWidth, timeToFade);
						laserLineRenderer.SetWidth(currentWidth, currentWidth);
						currentTurretColor = Color.Lerp(turretStartColor, turretEndColor, timeToFade);
						currentTargetColor = Color.Lerp(targetStartColor, targetEndColor, timeToFade);
						laserLineRenderer.SetColors(currentTurretColor, currentTargetColor);
					}
				}
				else
				{
					// Outside activationAngle the drone keeps steering toward the asteroid, but
					// the turret stops.
					weaponActive = false;
					mt.clearTarget();
				}
			}
			else
			{
				// With no asteroid left to attack, firing ends and the turret is cleared.
				isActivelyFiring = false;
				mt.clearTarget();
			}
		}
		// Frames with an aimed, active beam end here; every other frame runs the shutdown and scan
		// below.
		if (isActivelyFiring && weaponActive)
		{
			return;
		}
		// A target that is no longer being fired on is released; with no target, the drone heads
		// back to its idle position.
		if (attacking != null && !isActivelyFiring)
		{
			mt.clearTarget();
			attacking = null;
		}
		else if (!isActivelyFiring)
		{
			aiAgent.target.position = droneIdlePosition.position;
			aiAgent.endReachedDistance = 1f;
		}
		if (laserLineRenderer.enabled)
		{
			laserLineRenderer.enabled = false;
		}
		for (int j = 0; j < particles.Length; j++)
		{
			particles[j].Stop();
		}
		if (miningSound.isPlaying)
		{
			audioTimer += Time.deltaTime;
			// Linear fade: with audioTime 0.5, the volume is half of audioVolume after 0.25 s, and
			// playback stops once audioTimer passes 0.5.
			miningSound.volume = Mathf.Lerp(audioVolume, 0f, audioTimer / audioTime);
			if (audioTimer > audioTime)
			{
				miningSound.Stop();
			}
		}
		// Resets the beam look so the next firing starts from the start width and colours.
		timeToFade = 0f;
		currentWidth = startWidth;
		currentTurretColor = turretStartColor;
		currentTargetColor = targetStartColor;
		laserLineRenderer.SetWidth(currentWidth, currentWidth);
		laserLineRenderer.SetColors(turretStartColor, targetStartColor);
		// The scan runs only when the drone is not firing, not recharging and not too far from the
		// ship.
		if (unitTooFarFromShip || isRecharging || isActivelyFiring)
		{
			return;
		}
		roidCheckTimer += Time.deltaTime;
		// Limits the scan to once per roidCheckTime, 0.15 s by default.
		if (!(roidCheckTimer > roidCheckTime))
		{
			return;
		}
		roidCheckTimer = 0f;
		cols = Physics.OverlapSphere(transformcache.position, detectionRange, roidLayer);
		float nearestDistance = 0f;
		// A single hit is taken directly. Otherwise the first collider seeds nearestDistance and
		// closer ones replace it; for colliders at 8 and 5, the one at 5 wins.
		if (cols.Length == 1)
		{
			nearest = cols[0];
		}
		else
		{
			for (int k = 0; k < cols.Length; k++)
			{
				if (nearest == null)
				{
					nearest = cols[k];
					nearestDistance = Vector3.Distance(cols[k].transform.position, transformcache.position);
					continue;
				}
				float distance = Vector3.Distance(cols[k].transform.position, transformcache.position);
				if (nearestDistance > distance)
				{
					nearest = cols[k];
					nearestDistance = distance;
				}
			}
		}
		if (nearest != null)
		{
			isActivelyFiring = true;
			// The Asteroid is read from the collider's root object. If the root has none,
			// attacking is null and the next frame's firing branch ends firing again.
			attacking = nearest.transform.root.GetComponent<Asteroid>();
		}
	}
}
