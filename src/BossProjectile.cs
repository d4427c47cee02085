/*
 * Straight-flying boss shot. Fire or FireForward activates an idle instance facing its target.
 * Update then moves it along its forward axis at speed until the base class reports a player hit.
 * At that point it deals damage once, hides its effect child and deactivates 0.5 s later.
 */
using UnityEngine;

public class BossProjectile : BaseEnemyProjectile
{

    public GameObject effect;

    public override void Fire(GameObject target)
    {
    }


    public override void Fire(Vector3 target)
    {
		// Ignored while already active, so a shot in flight is never redirected.
		if (!isActive()) {
			gameObject.SetActive (true);
			transform.LookAt (target);
		}
    }

    public override void Fire(Vector3 target, Vector3 start, Quaternion rotation)
    {
    }


    // Use this for initialization
    void Start()
    {
        base.Start();
    }

    void OnEnable()
    {
        base.OnEnable();
        // The visual child is shown again on each activation, because the hit path hides it.
        effect.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        if (!hitPlayer)
        {
            // Moves the transform directly each frame, so the trigger collider, armed by the base
            // Update, is what detects the player.
            transformCache.position += transformCache.forward * Time.deltaTime * speed;
        }

        if (hitPlayer && !processHit)
        {
            co.enabled = false;
            if (soundLoop != null)
            {
                soundLoop.Stop();
            }
            Invoke("Destroy", 0.5f);
            // Damage is applied at the projectile's position, and processHit, set just after,
            // keeps it to once.
            CombatController.combatcontroller.deductHealth(damage, transformCache.position);
            processHit = true;
            effect.SetActive(false);
            if (hitParticle != null)
            {
                hitParticle.Emit(transformCache.position, -transformCache.forward, hitEffectEmit);
            }
        }
    }

    void Destroy()
    {
        gameObjectCache.SetActive(false);
    }



    public override void FireForward(Vector3 forward)
    {
        if (!isActive())
        {
            gameObject.SetActive(true);
            transform.forward = forward;
        }
    }
}
