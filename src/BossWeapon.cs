/*
 * Shared base for boss weapons. It owns the cooldown, clip and firing-window timers, the range and
 * line-of-sight test, and projectile launching. Subclasses give Priority, Fire and IsBlocking,
 * which BossBase calls each frame in that order. Update advances the timers, and Interrupt freezes
 * them. The timers publish fireReady and isFiring for subclasses to read.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BossWeapon : MonoBehaviour
{

	#region Priority Variables
	[Header ("Priority Calc")]
	public AnimationCurve priorityCurve;
	public float basePriority;
	public BossWeapon[] pairedWith;
	public float Range;
	#endregion
	public float minimumRange;
	#region Firing Variables
	[HeaderAttribute ("Timers")]
	public float FireTime;
	protected float fireTimer;
	public float RandomFireTimeMax;
	float randomFireTime;
	public float projectileFireTime;
	protected float projectileFireTimer;
	public int clipAmount;
	protected int shotsFired;
	public float clipReloadTime;
	protected float clipReloadTimer;
	public float firingArc;
	public float inaccuracy;
	public LayerMask blockedBy;

	protected bool isFiring;

	protected float targetDistance = 99;
	public bool stopsMovementWhenFiring;
	public bool preventsRotationWhenFiring;
	public bool preventOtherFire;
	public bool highImportanceOverrideBlock;
	public bool mustBeStationaryToFire;
	protected bool isBlocked;
	protected bool blockedThisUpdate;
	public bool validFireActivatesPairedWeapons;
	#endregion

	#region Projectile Details
	[HeaderAttribute ("Projectile")]
	public bool projectileNeedsInstantiation;
	public GameObject projectileObject;
	public int projectilesRequired;
	public BaseEnemyProjectile[] projectileList;
	#endregion

	#region Movement Speed Modifiers
	[HeaderAttribute ("Movement Speed Modifiers")]
	public float rotationSpeed = 1;
	public float movementSpeed = 1;
	#endregion
	#region Firing Effects
	[HeaderAttribute ("Firing Effect")]
	public ParticleSystem fireParticle;
	public Animator fireAnimator;
	public string fireTrigger;

	#endregion
	#region Message to Boss object so the AI can express itself
	protected BossWeaponMessage currentMessage;
	#endregion
	#region Sound Effects
	[HeaderAttribute ("Sound Effect Settings")]
	public AudioSource fireSound;
	public AudioClip[] fireSoundClips;
	[RangeAttribute (0, 1)] public float volumeRangeMin;
	[RangeAttribute (0, 1)] public float volumeRangeMax;
	[RangeAttribute (0, 1)] public float pitchRangeMin;
	[RangeAttribute (0, 1)] public float pitchRangeMax;
	#endregion
	#region Cache variables

	Transform transformCache;
	protected bool fireReady;
	public GameObject speechBubble;
	public float speechBubbleChance;
	#endregion
	Ray uRay;
	Vector3 rangeCalcCache;
	Vector3 crossCache;
	BaseEnemyProjectile firethis;
	Vector3 fireprojectilcache;
	#region Override functions
	abstract public BossWeaponMessage Fire ();
	abstract public float Priority (List<BossWeaponMessage> message);
	abstract public bool IsBlocking ();
	#endregion

	public bool projectilesFiredForward = true;

	public virtual void Start ()
	{
		// With instantiation, a pool of projectilesRequired copies is built. Each copy is made
		// active once, which lets Unity run its Awake even if the prefab is stored inactive, and
		// then parked inactive.
		if (projectileNeedsInstantiation) {
			projectileList = new BaseEnemyProjectile[projectilesRequired];
			for (int i = 0; i < projectilesRequired; i++) {
				GameObject production = Instantiate (projectileObject, Vector3.zero, Quaternion.identity);
				BaseEnemyProjectile bp = production.GetComponent<BaseEnemyProjectile> ();
				production.SetActive (true);
				projectileList [i] = bp;
				production.SetActive (false);
			}

		} else {
			// Without instantiation, the list holds only the component on projectileObject itself,
			// or is empty when no object is set.
			projectileList = new BaseEnemyProjectile[projectileObject != null ? 1 : 0];
			if (projectileObject != null) {
				projectileList [0] = projectileObject.GetComponent<BaseEnemyProjectile> ();
			}

		}
		transformCache = transform;
	}

	public virtual void Update ()
	{
		IncrementTimer ();
		// Interrupt sets both flags, so isBlocked lasts through the following Update and is
		// dropped on the one after, unless Interrupt is called again.
		if (isBlocked && !blockedThisUpdate) {
			isBlocked = false;
		}
		if (blockedThisUpdate) {
			blockedThisUpdate = false;
		}
	}

	void IncrementTimer ()
	{
		// While blocked, no timer advances, so the cooldown and firing window are frozen.
		if (!isBlocked) {
			// After clipAmount shots, the weapon reloads for clipReloadTime with fireReady false,
			// then resets the count. A clipAmount of 0 means no clip.
			if (clipAmount != 0 && shotsFired >= clipAmount) {
				if (clipReloadTimer <= clipReloadTime) {
					clipReloadTimer += Time.deltaTime;
					fireReady = false;
				} 
				if (clipReloadTimer > clipReloadTime) {
					shotsFired = 0;
					clipReloadTimer = 0;
				}

			} else {
				// The check for zero comes before the increment below, so the frame the timer
				// crosses zero still reports isFiring and the next frame clears it.
				if (projectileFireTimer >= 0) {
					isFiring = false;
					// Cooldown: e.g. FireTime 2 plus a random extra 0.5 gives about 2.5 seconds
					// before fireReady turns true.
					if (fireTimer <= FireTime + randomFireTime) {
						fireTimer += Time.deltaTime;
						fireReady = false;
					} else {
						if (!fireReady) {
							fireReady = true;
						}

					}
				}
				if (projectileFireTimer < 0) {
					projectileFireTimer += Time.deltaTime;
					isFiring = true;
				}
			}
		}

	}

	protected void ResetTimer ()
	{
		fireTimer = 0;
		// Shots count toward the clip only when clipAmount is positive.
		if (clipAmount > 0) {
			shotsFired++;
		}
		// A new random extra delay between 0 and RandomFireTimeMax is drawn for each cooldown.
		randomFireTime = Random.Range (0, RandomFireTimeMax);
		projectileFireTimer = 0;
	}

	protected bool isInRange ()
	{
		rangeCalcCache = (SetStaticShipObject.shipTransformCache.position - transformCache.position);
		// targetDistance is updated even when the test fails, which is why some Priority methods
		// call this only for that side effect.
		targetDistance = rangeCalcCache.magnitude;
		rangeCalcCache = rangeCalcCache.normalized;
		// In range means inside the [minimumRange, Range] band, within firingArc degrees of
		// forward, and with no blockedBy collider before the ship. E.g. the ship 10 units straight
		// ahead with Range 15, minimumRange 3 and firingArc 45 gives an angle of 0, so only the
		// raycast decides.
		if (targetDistance <= Range && targetDistance >= minimumRange) {
			float dot = Vector3.Dot (rangeCalcCache, transformCache.forward);
			float theta = Mathf.Acos (dot) * Mathf.Rad2Deg;
			float cross = crossCache.y;

			if (theta <= firingArc) {
				uRay = new Ray (transformCache.position, rangeCalcCache);
				if (!Physics.Raycast (uRay, targetDistance, blockedBy)) {
					return true;
				}
			}
		}
		return false;
	}

	protected void CallFireOnLinked ()
	{
		// Paired weapons run their own Fire, including their own range and cooldown checks.
		for (int i = 0; i < pairedWith.Length; i++) {
			pairedWith [i].Fire ();
		}
	}

	protected bool FireProjectile ()
	{
		bool canfire = false;
		if (projectileNeedsInstantiation) {
			// Takes the last inactive projectile in the pool; if all are active, nothing fires.
			for (int i = 0; i < projectileList.Length; i++) {
				if (!projectileList [i].isActive ()) {
					firethis = projectileList [i];
					canfire = true;
				}
			}
		} else {
			// The single shared projectile fires only when it is not already active.
			if (!firethis) {
				firethis = projectileObject.GetComponent<BaseEnemyProjectile> ();
			}
			canfire = !firethis.isActive ();
		}
		if (canfire) {

			if (fireSound != null) {
				fireSound.pitch = Random.Range (pitchRangeMin, pitchRangeMax);
				fireSound.volume = Random.Range (volumeRangeMin, volumeRangeMax);
				if (fireSoundClips.Length != 0) {
					fireSound.clip = fireSoundClips [Random.Range (0, fireSoundClips.Length)];
				}
				fireSound.Play ();
			}

			if (fireParticle) {
				fireParticle.Play ();
			}


			if (fireAnimator) {
				fireAnimator.SetTrigger (fireTrigger);
			}


			firethis.transform.position = transform.position;
			if (!projectilesFiredForward) {
				// The same random offset is added on all three axes, so the aim point moves along
				// a diagonal.
				firethis.Fire (SetStaticShipObject.shipTransformCache.position + Vector3.one * Random.Range (-inaccuracy, inaccuracy));
					
			} else {
				if (inaccuracy != 0) {
					fireprojectilcache = transformCache.forward;
					// Forward shots are turned about the Y axis by a random amount within
					// ±inaccuracy.
					StarMaths.RotateY (ref fireprojectilcache, Random.Range (-inaccuracy, inaccuracy));
					firethis.FireForward (fireprojectilcache);

				} else {
					firethis.FireForward (transformCache.forward);
				}
			}	
			// true tells the caller a projectile left, which ResetTimer callers use to restart the
			// cooldown.
			return true;
		}
		return false;
	}

	public void CleanUp (bool deletion)
	{
		// deletion destroys the GameObjects; otherwise pooled projectiles get their own Destroy
		// call and a single projectile is deactivated.
		if (projectileNeedsInstantiation) {
			for (int i = projectileList.Length - 1; i > -1; i--) {
				if (deletion) {
					Destroy (projectileList [i].gameObject);
				} else {
					projectileList [i].Destroy ();
				}
			}
		} else if (deletion) {
			Destroy (projectileObject);
		} else {
			projectileObject.SetActive (false);
		}
	}

	virtual public void Interrupt ()
	{
		// Sets isBlocked, which freezes the timers until Update releases it.
		isBlocked = true;
		blockedThisUpdate = true;
		if (isFiring) {
			isFiring = false;
			// Zeroing projectileFireTimer ends any open firing window at once.
			projectileFireTimer = 0;
		}
	}
}
