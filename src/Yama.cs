/*
 * Controls a story-driven boss that waits for a story flag, then hunts with its AI agent, reports
 * health to a GUI objective slider and plays damage effects and speech bubbles as its health
 * falls. On death it spins, stops its agent and sets a story flag. Once another flag is set, it
 * plays a death animation. StartEffect and YamaFinish are public entry points, not called in this
 * class, that emit named effects and finish by dropping resources.
 */
using UnityEngine;
using System.Collections.Generic;

public class Yama : BossBase {
	
	public bool startAttack;
	public float speed;
	public float rotationSpeed;
	public float strafeForce;
	public float strafeCutOff = 0.5f;
	
	public ParticleSystem sparks;
	public ParticleSystem fire;
	
	public AudioSource startScream;
	
	public GameObject yamaEntranceBubble;
	
	public Animator yamaAnimator;
	public string deathAnimationTrigger;
	
	public Transform deathEffectEmitPosition;
	
	public float startSparks = 0.4f;
	public float startFire = 0.15f;
	
	public float deathRollForceMax;
	public float deathRollForceMin;
	
	Transform aiTarget;
	
	public override void DoDamage(BaseProjectile proj, float damage, DamageType typeOfDamage) {
		
		// Projectiles not marked fullDamageBoss deal their fixed bossDamage instead of the damage
		// passed in. A null projectile uses the damage passed in.
		if (proj != null && !proj.fullDamageBoss) {
			
			health -= proj.bossDamage;
			
		} else {
		
			health -= damage;
			
		}
		
		if (health <= 0f) {
			isDead = true;
		}
		
	}
	
	StoryFlag sf_startFlag;
	public string startFlag;
	
	public string setFlagOnDeath;
	StoryFlag sf_DeathFlag;
	
	public string dieOnFlagSet;
	StoryFlag sf_dieFlag;
	
	// Use this for initialization
	void Start () {
		base.Start();
		
		aiTarget = aiAgent.target.transform;
		
		sf_startFlag = StoryController.controller.findFlagByTag(startFlag);
		sf_DeathFlag = StoryController.controller.findFlagByTag(setFlagOnDeath);
		sf_dieFlag = StoryController.controller.findFlagByTag(dieOnFlagSet);
		
		effectList = new Dictionary<string,EffectsItem>();
		
		for (int i = 0; i < effectsToUse.Length; i++) {
			
			// Dictionary.Add throws on a repeated key, so the names in effectsToUse must all
			// differ.
			effectList.Add(effectsToUse[i], EffectsController.effectscontroller.GetParticleByID(effectsToUse[i]));
			
		}
		
		AudioController.music.StartBossMode();
	}
	
	bool deathSequence;
	
	ObjectiveSlider objs;
	
	float healthPercentage;
	
	bool hasDeathRoll;
	
	public string[] effectsToUse;
	public Dictionary<string, EffectsItem> effectList;
	
	// Update is called once per frame
	void Update () {
		
		// Once the death animation has started, Update does nothing more.
		if (deathSequence) {
			return;
		}
		
		if (sf_startFlag != null) {
			
			// This runs once, when the start flag becomes set. Before that, base.Update is never
			// called.
			if (sf_startFlag.set && !startAttack) {
				
				startAttack = true;
				
				if (startScream != null) {
					startScream.Play();
				}
				
				aiAgent.canMove = true;
				aiAgent.canSearch = true;
				
				AudioController.music.StartBossModeAudio();
				
				if(yamaEntranceBubble) {
					yamaEntranceBubble.SetActive(true);
				}
				
			}
			
		}
		
		if (startAttack) {
			
			// The slider is taken on the first attacking frame and given health/startHealth on
			// every frame after that.
			if (!objs && !isDead) {
				objs = GuiController.report.GetFreeObjectiveSlider();
				objs.SetObjectiveName("Yama, God of Death");
			} else if (objs) {
				objs.ReportPercentage(health/startHealth);
			}
			
			base.Update();
			
			if (!isDead) {
				
				// Blocking takes precedence over bwcache when scaling speed and turning. The
				// main-menu check below then sets both to zero.
				if (blocking) {
					aiAgent.speed = speed*blocking.movementSpeed;
					aiAgent.turningSpeed = rotationSpeed*blocking.rotationSpeed;
				} else if (bwcache) {
					aiAgent.speed = speed*bwcache.movementSpeed;
					aiAgent.turningSpeed = rotationSpeed*bwcache.rotationSpeed;
				} else {
					aiAgent.speed = speed;
					aiAgent.turningSpeed = rotationSpeed;
				}
				
				if (ShipController.control.isMainMenu) {
					aiAgent.speed = 0f;
					aiAgent.turningSpeed = 0f;
				}
				
				healthPercentage = (health/startHealth);
				
				// With the default values, sparks start below 40% health and fire below 15%.
				if (healthPercentage < startSparks) {
					if (!sparks.isPlaying) {
						sparks.Play();
					}
				}
				
				if (healthPercentage < startFire) {
					if (!fire.isPlaying) {
						fire.Play();
					}
				}
				
				for (int i = 0; i < speechBubbles.Length; i++) {
					
					// Each bubble shows once, when health falls below its threshold, and said
					// stops it from showing again.
					if (speechBubbles[i].healthPercentage > healthPercentage) {
						
						if (!speechBubbles[i].said) {
							speechBubbles[i].said = true;
							speechBubbles[i].bubble.SetActive(true);
						}
						
					}
				}
				
				
			} else {
				
				if (objs) {
					GuiController.report.ReturnObjectiveSlider(objs);
					objs = null;
				}
				
				if (!hasDeathRoll) {
					hasDeathRoll = true;
					
					// The impulse torque is applied only once. Zero angular drag keeps the wreck
					// spinning.
					rb.angularDrag = 0f;
					rb.AddTorque(Random.insideUnitSphere*Random.Range(deathRollForceMin, deathRollForceMax), ForceMode.Impulse);
					
					for (int i = 0; i < movementMeshes.Length; i++) {
						movementMeshes[i].SetActive(false);
					}
					
				}
				
				aiAgent.canMove = false;
				aiAgent.canSearch = false;
				
				if (sf_DeathFlag != null) {
					// The flag is set on every frame while dead, not just once.
					sf_DeathFlag.set = true;
				}
				
				if ((sf_dieFlag != null) && (sf_dieFlag.set) && (!deathSequence)) {
					
					deathSequence = true;
					
					yamaAnimator.SetTrigger(deathAnimationTrigger);
					
					AudioController.music.StopBossModeAudio();
					AudioController.music.SetMusic("ambient");
					
				}
				
				
			}
			
		}
		
	}
	
	public void StartEffect(string effectstring) {
		// Throws KeyNotFoundException if effectstring was not listed in effectsToUse.
		effectList[effectstring].Emit(deathEffectEmitPosition.position, deathEffectEmitPosition.forward, 1);
	}
	
	public void YamaFinish() {
		
		DropResources();
		
		Destroy(gameObject);
		
	}
	
}
