/*
 * Runs a boss by letting its weapons compete each frame. Every weapon scores a priority from the
 * messages the weapons returned on the previous frame. The highest-scoring weapon, or a blocking
 * one, decides which weapons may fire, and their Fire results become the next frame's messages.
 * Movement follows the player ship, directly or through prediction, and stops while a story
 * sequence plays.
 */
using UnityEngine;
using Pathfinding;
using System.Collections.Generic;

public class BossBase : BaseEnemy
	
{
	public BossWeapon[] weapons;

	[System.Serializable] public class BossHealthBubbles
	{
		public float healthPercentage;
		public bool said;
		public GameObject bubble;
	}

	public BossHealthBubbles[] speechBubbles;



	override public void DoDamage (BaseProjectile proj, float damage, DamageType typeOfDamage)
	{
		// Boss damage ignores the damage type and marks death once health reaches zero.
		health -= damage;
		if (health <= 0) {
			isDead = true;
		}
	}

	protected BossWeapon bwcache;
	private float highpriority = 0;

	protected BossWeapon blocking;

	List<BossWeaponMessage> messages;

	virtual public void Start ()
	{
		base.Start ();

		messages = new List<BossWeaponMessage> ();
		aiAgent = GetComponent<AIPathAgent> ();
		// A placeholder target object is created when none is assigned, because prediction writes
		// to aiAgent.target every frame.
		if (aiAgent.target == null) {
			GameObject obj = new GameObject ();
			obj.name = name + " target";
			aiAgent.target = obj.transform;
		}
		EnemyController.control.Register (this);
	}


	virtual public void Update ()
	{
		if (!IsDead ()) {
			if (ShipController.control.isMainMenu) {
				return;
			}

			highpriority = 0;
			bwcache = null;
			blocking = null;
			float pricache = 0;

			if (StoryController.controller.BusyWithStory ()) {
				aiAgent.canMove = false;
				aiAgent.canSearch = false;
			} else {
				aiAgent.canMove = true;
				aiAgent.canSearch = true;
			}

			if (!IsDead ()) {
		
				if (usePrediction) {
					aiAgent.target.position = TrackTarget ();

				} else {
					SetDestination (SetStaticShipObject.shipTransformCache.position);
				}
			}

	
			if (!CombatController.combatcontroller.PlayerDied () && !StoryController.controller.BusyWithStory ()) {
				// weapons needs at least one entry, since bwcache is read after this loop. A later
				// weapon takes the pick on higher priority, or on a tie when it prevents or
				// overrides and the current pick does not override; e.g. two weapons at 0.5 where
				// only the second has preventOtherFire picks the second.
				for (int i = 0; i < weapons.Length; i++) {

					pricache = weapons [i].Priority (messages);
					if (weapons [i].IsBlocking ()) {
						blocking = weapons [i];
					}
					if (bwcache == null) {
						bwcache = weapons [i];
						highpriority = pricache;
					}
					if (pricache > highpriority || (pricache == highpriority && (weapons [i].preventOtherFire || weapons [i].highImportanceOverrideBlock) && !bwcache.highImportanceOverrideBlock)) {
						bwcache = weapons [i];
						highpriority = pricache;
					}

				}
				messages.Clear ();
				// A blocking weapon wins outright (the last blocking one in the array). Otherwise
				// a preventOtherFire pick fires alone; otherwise every weapon's Fire runs, which
				// is how zero-priority weapons still act.
				if (blocking == null && !bwcache.preventOtherFire) {
					for (int i = 0; i < weapons.Length; i++) {
						messages.Add (weapons [i].Fire ());
					}
				} else if (blocking == null && bwcache.preventOtherFire) {
					messages.Add (bwcache.Fire ());
				} else {
					messages.Add (blocking.Fire ());
				}

				SetMovementAnimationSpeed ();
			}
				

		} else { // When IsDead ()
			// Repeats on every frame while dead, interrupting all weapons and deregistering again.
			for (int i = 0; i < weapons.Length; i++) {
				weapons [i].Interrupt ();

			}
			EnemyController.control.DeRegister (this);
		}
	}

	void FixedUpdate ()
	{
	}

}
