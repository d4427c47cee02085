/*
 * Base behaviour for a pooled collectible. Spawn activates it at a position, resets and optionally
 * randomises its scale, and schedules auto-collect, while OnEnable and OnDisable keep
 * ResourceController's lists in step. Claim marks it spent and records its offset from the ship;
 * Update then carries it along with the ship, shrinks it if set, and deactivates it once
 * despawnTime has passed.
 */
using UnityEngine;

public class Resource : MonoBehaviour, IApplyExternalForce {

	public int Value;
	public float spaceRequired;
	public bool spent;
	public collectAnimation collectingAnimation;
	public float despawnTime;
	protected float despawnTimer;
	public Vector3 startingScale;
	public bool randomizeScale;
	public bool isSpawning;
	public Vector3 animationEndScale;
	public Vector3 collectPosition;
	[HideInInspector]
	public Transform cacheTransform;
	public Rigidbody rb;
	public ResourceType typeOfResource;
	public bool isTractored;
	private Vector3 randomScale;
	public string effectEmitTag;
	protected EffectsItem effectParticle;
	public bool isGemResource;
	public float minimumScale = 1f;
	public float maximumScale = 1.5f;
	public float autoCollectTimer = 10f;
	private int effectCount;
	/// <summary>
	/// Frames between particle emissions: the counter must exceed this value, so the default of 10
	/// emits one particle every 11 frames.
	/// </summary>
	public int effectCounter = 10;
	public bool isActive;

	public void Spawn(Vector3 position)
	{
		gameObject.SetActive (true);
		if (effectParticle == null && effectEmitTag != string.Empty) 
		{
			effectParticle = EffectsController.effectscontroller.GetParticleByID (effectEmitTag);
		}

		cacheTransform.position = position;
		despawnTimer = 0f;
		// Scale is reset to the value cached in Awake first, so reusing the instance from the pool
		// never compounds the random factor; for example (1,1,1) times 1.2 gives (1.2,1.2,1.2) on
		// every spawn.
		transform.localScale = new Vector3 (startingScale.x, startingScale.y, startingScale.z);

		if (randomizeScale == true) 
		{
			cacheTransform.localScale = cacheTransform.localScale * Random.Range (minimumScale, maximumScale);
			randomScale = cacheTransform.localScale;
		}

		// After autoCollectTimer seconds the resource joins the player's collect list on its own;
		// the CancelInvoke in Claim stops this.
		Invoke ("RegisterAutoCollect", autoCollectTimer);
	
	}

	void RegisterAutoCollect()
	{
		ResourceController.resourcecontroller.RegisterPlayerClicked (this);
	}
		
	void Awake()
	{
		cacheTransform = transform;
		rb = GetComponent<Rigidbody> ();
		startingScale = transform.localScale;
	}

	public int Claim()
	{

		collectPosition = cacheTransform.position - SetStaticShipObject.ship.transform.position;
		CancelInvoke ();
		if (!spent) 
		{
			spent = true;
			return Value;
		}
		return 0;
	}


	// Update is called once per frame
	void Update () 
	{
		if (spent) 
		{
			cacheTransform.position = SetStaticShipObject.ship.transform.position + collectPosition;
			despawnTimer += Time.deltaTime;
			if (despawnTimer >= despawnTime) 
			{

				
				gameObject.SetActive (false);

			}
			// The shrink starts from the random scale when one was applied, so there is no jump;
			// despawnTimer/despawnTime goes from 0 to 1 over the despawn time.
			if (collectingAnimation == collectAnimation.Shrink && !randomizeScale) 
			{
				cacheTransform.localScale = Vector3.Slerp (startingScale, animationEndScale, despawnTimer / despawnTime);
			} 
			else if (collectingAnimation == collectAnimation.Shrink && randomizeScale) 
			{
				cacheTransform.localScale = Vector3.Slerp (randomScale, animationEndScale, despawnTimer / despawnTime);
			}
		}

		if (effectParticle != null) 
		{
			effectCount++;
			if (effectCount > effectCounter) 
			{
				effectParticle.Emit (cacheTransform.position, cacheTransform.forward, 1);
				effectCount = 0;
			}
		}

	}

	public bool IsSpent
	{
		get { return spent; }
	}

	/// <summary>
	/// These are reset on every enable, including reuse from the pool, so a recycled instance can
	/// be claimed again and is listed as active.
	/// </summary>
	void OnEnable()
	{
		//gets called also when the object comes out of the pool
		spent = false;
		isActive = true;
		isTractored = false;
		isSpawning = false;
		ResourceController.resourcecontroller.Register (this);
	}

	void OnDisable()
	{
		isActive = false;
		ResourceController.resourcecontroller.DeRegister (this);
	}



	public void isTargetting()
	{
		isTractored = true;
	}

	public void stopTargetting()
	{
		isTractored = false;
	}

	public void AddForce(Vector3 direction, float force)
	{
		Vector3 forceDir = direction - transform.position;
		forceDir.Normalize ();
		rb.AddForce (forceDir * force);
	}

	public void AddImpulseForce(Vector3 direction, float force)
	{
		Vector3 forceDir = direction - transform.position;
		forceDir.Normalize ();
		rb.AddForce (forceDir * force, ForceMode.Impulse);
	}
}
