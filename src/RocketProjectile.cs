/*
 * A pooled homing missile that moves through phases driven by timers in Update. Fire places it,
 * starts a lifetime timer, and kicks it out with an impulse and a random spin. After startUpTime
 * the spin stops and the rocket turns toward the target over engineTime; then the engines light,
 * and FixedUpdate pushes it along its current forward with no more steering. The first hit deals
 * splash damage, hides the mesh, stops the engines and schedules deactivation, and OnEnable resets
 * every phase for reuse.
 */
using UnityEngine;

public class RocketProjectile : BaseProjectile
{

	[Header("Rocket Properties")]
	public Transform particleHitPoint;
	public MeshRenderer missileMesh;
	[Header("Rocket Game Stats")]
	public float explosionRadius = 3f;
	public float extraTargetDamage;
	private float startUpTimer;
	/// <summary>
	/// A multiplier on explosionRadius, read from the lootbox bonuses in Start; it is 1 until then.
	/// </summary>
	private float bonusExplosionRange = 1f;
	[Header("Rocket Movement Stats")]
	public float startUpTime;
	public float engineTime;
	public float forwardForce;
	public float ejectionForce;
	public float RotationTorque;
	private float engineTimer;
	private bool enableEngines;
	private bool startRotation;
	[HideInInspector]
	public Quaternion startingRotation;
	[HideInInspector]
	public Quaternion lookRotation;
	[Header("Engine Particles")]
	public string EngineParticleTag;
	public ParticleSystem engineParticles;
	public EffectsItem engineEffect;
	public int engineParticlesEmit;
	public Transform enginePosition;
	private Rigidbody rb;
	private Transform targetTransform;
	[Header("Sound Effect Settings")]
	public AudioSource engineSound;
	[Range(0f, 1f)]
	public float volumeRangeMin;
	[Range(0f, 1f)]
	public float volumeRangeMax;
	[Range(0f, 1f)]
	public float pitchRangeMin;
	[Range(0f, 1f)]
	public float pitchRangeMax;
	private Vector3 forceCache;

	// Use this for initialization
	void Start () 
	{
		base.Start ();

		typeOfDamage = DamageType.Missile;
		engineEffect = EffectsController.effectscontroller.GetParticleByID (EngineParticleTag);
		tracking = false;
		bonusExplosionRange = LootboxController.instance.GetBonusValue (LootboxBonusType.MissileSplashDamageRange);
	}

	void OnEnable()
	{
		base.OnEnable ();

		if (missileMesh.enabled == false) 
		{
			missileMesh.enabled = true;
		}

		startUpTimer = 0f;
		engineTimer = 0f;
		startRotation = false;
		enableEngines = false;
		if (rb == null) 
		{
			rb = GetComponent<Rigidbody> ();
		}
		// Pooled rockets come back with leftover velocity, which would otherwise add to the
		// ejection impulse.
		rb.velocity = new Vector3 (0f, 0f, 0f);
		if (engineParticles != null) 
		{
			engineParticles.Stop ();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (!startRotation && !enableEngines) 
		{
			startUpTimer += Time.deltaTime;

			// This fires once: zeroing the angular velocity ends the random tumble from Fire
			// before the turn toward the target starts.
			if (startUpTimer > startUpTime) 
			{
				rb.angularVelocity = new Vector3 (0f, 0f, 0f);
				startRotation = true;
				startingRotation = transform.rotation;
			}
		}

		if (startRotation && !enableEngines) 
		{
			lookRotation = Quaternion.LookRotation (targetTransform.position - transformCache.position);

			// Lerps from the current rotation, not from startingRotation, with t =
			// engineTimer/engineTime rising from 0. Each frame closes a growing share of the
			// remaining angle; for example, t = 0.5 halves it.
			rb.rotation = Quaternion.Lerp (transformCache.rotation, lookRotation, engineTimer / engineTime);

		}

		if (!enableEngines && startRotation) 
		{
			engineTimer += Time.deltaTime;

			if (engineTimer > engineTime) 
			{
				if (engineParticles != null) 
				{
					engineParticles.Play ();
				}
				enableEngines = true;
				// Pitch and volume are randomised only when the sound starts, giving each launch
				// its own tone.
				if (!engineSound.isPlaying) 
				{
					engineSound.pitch = Random.Range (pitchRangeMin, pitchRangeMax);
					engineSound.volume = Random.Range (volumeRangeMin, volumeRangeMax);
					engineSound.Play ();
				}
			}
		}

		if (!validHit && enableEngines && engineEffect != null) 
		{
			// Engine particles are emitted every rendered frame while the engines run and nothing
			// has been hit.
			engineEffect.Emit (enginePosition.position, enginePosition.forward, engineParticlesEmit);
		}
	}

	void FixedUpdate()
	{
		if (!validHit) 
		{
			if (enableEngines) 
			{
				forceCache = transform.forward * forwardForce;
				rb.AddForce (forceCache);
			}
		}
	}

	void Destroy()
	{
		gameObject.SetActive (false);
		CancelInvoke ();
	}

	public override void ValidHit(BaseEnemy enemy)
	{
		rb.velocity = new Vector3 (0f, 0f, 0f);
		// Only the first hit explodes. The sphere radius is explosionRadius times the bonus, for
		// example 3 × 1.2 = 3.6. Every collider tagged Enemy inside the sphere takes damage ×
		// bonusDamage, and the struck enemy also takes extraTargetDamage × bonusDamage on top of
		// its splash share if it is inside.
		if (!validHit) 
		{
			//do area of effect damage
			Collider[] hitsPerformed = Physics.OverlapSphere (transformCache.position, explosionRadius * bonusExplosionRange); //bonus range calculated here

			foreach (Collider c in hitsPerformed) 
			{
				if (c.tag == "Enemy") 
				{
					c.GetComponent<BaseEnemy> ().DoDamage (this, damage * bonusDamage, typeOfDamage);
				}
			}

			enemy.DoDamage (this, extraTargetDamage * bonusDamage, typeOfDamage);

			ValidHit ();
			missileMesh.enabled = false;
		}
	}

	public override void ValidHit() 
	{
		validHit = true;
		if (hitEffect != null) 
		{
			if (particleHitPoint != null) 
			{
				hitEffect.Emit (particleHitPoint.position, Vector3.up, hitEffectEmit);
			} 
			else 
			{
				hitEffect.Emit (transformCache.position, Vector3.up, hitEffectEmit);
			}
		}


		enableEngines = false;
		if (engineParticles != null) 
		{
			engineParticles.Stop ();
		}
		CancelInvoke ();
		// Replaces the lifetime timer from Fire: the rocket now deactivates despawnTimer seconds
		// after impact.
		Invoke("Destroy", despawnTimer);
	}

		
	public override void Fire(GameObject target, Vector3 start, Quaternion rotation)
	{
		curTarget = target;
		targetTransform = curTarget.transform;
		gameObject.SetActive (true);
		transformCache.position = start;
		// Position and rotation are set before the impulse below so the ejection uses the new
		// forward. The lifetime timer that follows scales with bonusRange; for example, a LifeTime
		// of 4 × 1.5 gives 6 seconds.
		transformCache.rotation = rotation;
		//set up destruction timer
		Invoke ("Destroy", LifeTime * bonusRange);
		//eject/fire rocket towards enemy initially, then turn on engines and change direction
		rb.AddForce (transformCache.forward * ejectionForce, ForceMode.Impulse);
		rb.AddTorque (Random.insideUnitSphere * RotationTorque, ForceMode.Impulse);
		if (engineParticles != null) 
		{
			engineParticles.Stop ();
		}
	}


}
