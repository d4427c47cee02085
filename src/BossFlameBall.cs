/*
 * Boss projectile that moves through its Rigidbody. Firing aims it and records the player ship's
 * speed at launch. FixedUpdate pushes it forward at base speed plus that recorded speed, scaled
 * over its lifetime by a curve. Update turns the base class hit flag into damage and a hit
 * particle exactly once.
 */
using UnityEngine;

public class BossFlameBall : BaseEnemyProjectile
{

    Rigidbody rb;

    public AnimationCurve speedOverTime;

	private float playerSpeedOnActivate;

    public float despawnDistance;

    public override void Fire(GameObject target)
    {
    }

    public override void Fire(Vector3 target)
    {
		if (!isActive()) {
			gameObject.SetActive (true);
			transformCache.LookAt (target);
			// The ship speed is unclamped here, unlike FireForward, which caps the added speed at
			// 4.
			playerSpeedOnActivate = (SetStaticShipObject.rigidbody.velocity).magnitude;
		}
    }

    public override void Fire(Vector3 target, Vector3 start, Quaternion rotation)
    {
    }

	public override void FireForward(Vector3 forward)
	{
		if (!isActive()) {
			gameObject.SetActive (true);
			transformCache.forward = forward;
			playerSpeedOnActivate = Mathf.Clamp((SetStaticShipObject.rigidbody.velocity).magnitude, 0f, 4f);
		}
	}

    /// <summary>
    /// Invoked by name 0.5 s after a hit, and deactivates the object so it can be fired again.
    /// </summary>
    void Destroy()
    {
        gameObjectCache.SetActive(false);
    }

	// Use this for initialization
	void Start () 
	{
        base.Start();
        // rb is assigned only here, so FixedUpdate depends on Start having run.
        rb = GetComponent<Rigidbody>();
	}

	void OnEnable()
	{
        base.OnEnable();
	}

	// Update is called once per frame
	void Update () 
	{
        base.Update();
        // processHit limits this block to one pass per shot while the delayed deactivation is
        // pending.
        if (hitPlayer && !processHit)
        {
            co.enabled = false;
            if (soundLoop != null)
            {
                soundLoop.Stop();
            }
            Invoke("Destroy", 0.5f);
            CombatController.combatcontroller.deductHealth(damage, transformCache.position);
            processHit = true;
            if (hitParticle != null)
            {
                hitParticle.Emit(transformCache.position, -transformCache.forward, hitEffectEmit);
            }
        }
	}

    void FixedUpdate()
    {
        if (!hitPlayer)
        {
            // The curve is sampled at the fraction of lifetime used, from 0 at launch to 1 at
            // timeToLive. With speed 10, a ship speed of 3 and a curve value of 0.5, it moves 6.5
            // units per second. Inside FixedUpdate, Time.deltaTime returns the fixed step.
            rb.MovePosition(transformCache.position + transformCache.forward * Time.deltaTime * (speed + playerSpeedOnActivate) * speedOverTime.Evaluate(LifeTime/this.timeToLive));
        }
    }
}
