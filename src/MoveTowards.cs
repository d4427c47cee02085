/*
 * Drives the player ship's Rigidbody toward TargetLocation with force and torque on every physics
 * step while Move is true, and keeps engine particles, animator floats and engine and turn audio
 * in step with that motion. In the Fullscreen control scheme TargetLocation is a world point
 * turned into a direction from the ship; otherwise it is used as a direction already.
 * BoostInDirection adds a one-off impulse and starts a timed dash particle effect. When Move is
 * false, the jets are shut off and the engine and turn sounds fade out over their stop times.
 */
using UnityEngine;


public class MoveTowards : MonoBehaviour {
	//Movement variables
	[Header("Movement Variables")]
	public float forwardForce;
	public float turnSpeed;

	private Transform transformCache;
	private Rigidbody rb;
	private Vector3 hitPoint;


	/// <summary>
	/// Direction used for the turn angle and turn side; it is overwritten on every moving step.
	/// </summary>
	public Vector3 target;
	private float moveAngleSize;

	private bool moving;
	private float direction;

	/// <summary>
	/// Used as a direct multiplier on thrust when checkFuel(0.1f) fails, so 0.5 halves forward
	/// force.
	/// </summary>
	public float fuelEmptySpeedPenaltyPercentage;

	private enum JetRotation{
		Left,
		Right
	}

	[Header("Dashing")]
	public ParticleSystem dashParticle;
	public float dashEffectTime;
	private float dashEffectTimer;

	public float dashFuelUsage;


	[Header("Movement Graphics")]
	private ParticleSystem[] mainEngineParticles;
	public GameObject mainEngines;

	public GameObject leftEngines;
	private ParticleSystem[] leftEngineParticles;

	public GameObject rightEngines;
	private ParticleSystem[] rightEngineParticles;
	/// <summary>
	/// These flags mirror the particle state so the on and off helpers run only when the state
	/// changes.
	/// </summary>
	private bool mainEngineOn;
	private bool leftJetsOn;
	private bool rightJetsOn;

	[Header("Ship Audio")]
	public AudioSource engineNoise;
	public AudioSource turnNoise;
	public AudioSource boostNoise;

	public float audioStopTime;
	private float audioStopTimer;
	/// <summary>
	/// Start captures this volume, and it becomes both the level restored on restart and the start
	/// of each fade.
	/// </summary>
	private float audioActiveVolume;

	public float audioTurnStopTime;
	private float audioTurnStopTimer;
	private float audioTurnActiveVolume;

	[Header("Ship Animations")]
	public Animator BoatAnimator;
	public float moveAngleCutoffLarge=45f;
	public float moveAngleCutoffSmall=5f;
	public float jetAngleCutoff=10f;

	public bool  Move{
		get{
			return moving;
		}
		set{
			moving=value;
		}
	}

	public Vector3 TargetLocation{
		get{
			return hitPoint;
		}
		set{
			hitPoint=value;
		}
	}

	void Start () {
		rb=GetComponent<Rigidbody>();
		transformCache=transform;


		audioActiveVolume=engineNoise.volume;
		audioTurnActiveVolume=turnNoise.volume;

		moving=false;

		mainEngineParticles=mainEngines.GetComponentsInChildren<ParticleSystem>();

		leftEngineParticles=leftEngines.GetComponentsInChildren<ParticleSystem>();
		rightEngineParticles=rightEngines.GetComponentsInChildren<ParticleSystem>();
		// Ship stats replace any inspector values for thrust and turning.
		forwardForce=ShipController.control.ShipSpeed();
		turnSpeed=ShipController.control.ShipTurn();

	}

	void Update(){

	}


	/// <summary>
	/// Manage movement in the Update Loop 
	/// </summary>
	void FixedUpdate () {

		// BoostInDirection resets this timer; until it passes dashEffectTime the dash particles
		// are turned to the ship's heading, converted to radians with a -90° offset, and they stop
		// once it passes.
		if(dashEffectTimer<dashEffectTime){
			dashEffectTimer+=Time.deltaTime;
			dashParticle.startRotation=(-90f+SetStaticShipObject.shipTransformCache.eulerAngles.y)*Mathf.Deg2Rad;
			
			if(dashEffectTimer>dashEffectTime){
				dashParticle.Stop();
			}
		}
		if(moving){


			// A volume below the active level means a fade was under way, so the sound is
			// restarted at full volume and the fade timer cleared.
			if(!engineNoise.isPlaying || engineNoise.volume<audioActiveVolume){
				engineNoise.Play();
				engineNoise.volume=audioActiveVolume;
				audioStopTimer=0;
			}
			//Calculate the distance to the mouse position
			if(ShipController.control.controlscheme==ControlScheme.Fullscreen){
				target=hitPoint-transform.position;
			}else{
				target=hitPoint;
			}
			moveAngleSize = Vector3.Angle (target, transform.forward );
			// Vector3.Angle gives 0–180°, mapped to 0–1: at 45° the turn weight is 0.25 and the
			// forward weight 0.75.
			float animatorModifier=(moveAngleSize/180f);
			float animatorRightLeft=animatorModifier;
			float animatorFoward=1-animatorModifier;

			BoatAnimator.SetTrigger("Move");
			BoatAnimator.SetFloat("ForwardThrust",animatorFoward,0.25f,Time.deltaTime);
			// Thrust is applied only when the target is within moveAngleCutoffLarge (45° by
			// default), scaled by the forward weight.
			if(moveAngleSize<moveAngleCutoffLarge){
				MoveForward(animatorFoward);
			}

			// Below moveAngleCutoffSmall the heading is left alone and the turn sound is allowed
			// to fade.
			if(moveAngleSize>moveAngleCutoffSmall){


				if(!turnNoise.isPlaying || turnNoise.volume<audioTurnActiveVolume){
					turnNoise.Play();
					turnNoise.volume=audioTurnActiveVolume;
					audioTurnStopTimer=0;
				}
				// up × forward is the ship's right, so the sign is +1 for a target on the right
				// and -1 on the left; Mathf.Sign(0) is +1, so a target straight ahead or behind
				// counts as right.
				Vector3 normal = Vector3.Cross (Vector3.up, transform.forward);
				float dirAmount = Mathf.Sign (Vector3.Dot (target, normal));
				float torqueForce=dirAmount*turnSpeed;

				// Jets and the rotation animation start only beyond jetAngleCutoff, while torque
				// already applies above moveAngleCutoffSmall.
				if(moveAngleSize>jetAngleCutoff){
					BoatAnimator.SetFloat("RotationBon", animatorRightLeft*dirAmount,0.25f,Time.deltaTime);
					if(torqueForce>0){

						FireRotationJets(JetRotation.Left);
					}else{
						
						FireRotationJets(JetRotation.Right);
					}

				}
				// Torque grows with the angle off target, so at 90° the ship gets half of
				// turnSpeed.
				rb.AddTorque(transform.up*torqueForce*animatorRightLeft);

			}else{
				TurnOffRotationJets();
				BoatAnimator.SetFloat("RotationBon",0,0.25f,Time.deltaTime);
				if(turnNoise.isPlaying){
					CheckTurningAudio();
				}

			}

		}else{
			// When idle, the animator floats are reset at once rather than damped.
			BoatAnimator.SetFloat("RotationBon",0);
			BoatAnimator.SetFloat("ForwardThrust",0);
			if(leftJetsOn){
				TurnOffLeftRotationJets();
			}

			if(rightJetsOn){
				TurnOffRightRotationJets();
			}

			if(mainEngineOn){
				TurnOffMainEngineParticles();
			}

			if(engineNoise.isPlaying){
				audioStopTimer+=Time.deltaTime;
				// Fades linearly to silence over audioStopTime: with 1 s, the volume is half after
				// 0.5 s, and the sound stops once the timer passes the stop time.
				engineNoise.volume=Mathf.Lerp(audioActiveVolume,0,audioStopTimer/audioStopTime);
				if(audioStopTimer>audioStopTime){
					engineNoise.Stop();
				}
			}

			if(turnNoise.isPlaying){
				CheckTurningAudio();
			}
		}

	}


	/// <summary>
	/// The same fade for the turn sound; its timer is only reset when the turn sound restarts.
	/// </summary>
	void CheckTurningAudio(){
		audioTurnStopTimer+=Time.deltaTime;
		turnNoise.volume=Mathf.Lerp(audioTurnActiveVolume,0,audioTurnStopTimer/audioTurnStopTime);
		if(audioTurnStopTimer>audioTurnStopTime){
			turnNoise.Stop();
		}
	}

	/// <summary>
	/// Boost the player wildly in the direction you touched 
	/// </summary>
	/// <param name="position">Position.</param>
	public void BoostInDirection(Vector3 position){

		Vector3 destination;
		if(ShipController.control.controlscheme==ControlScheme.Fullscreen){
			destination=position-SetStaticShipObject.shipTransformCache.position;
		}else{
			destination=position;
		}
		// The impulse is the normalized direction × dash force × lootbox BoostPower bonus; a zero
		// direction normalizes to zero and gives no push.
		rb.AddForce( destination.normalized*ShipController.control.ShipDashForce()*LootboxController.instance.GetBonusValue(LootboxBonusType.BoostPower),ForceMode.Impulse );

		boostNoise.Play();

		dashEffectTimer=0f;

		//Pretend it's a dash
		dashParticle.Play();
		

		
		EZCameraShake.CameraShaker.Instance.Shake(EZCameraShake.CameraShakePresets.VibrationLight);		
	}


	private void MoveForward(float modifier){
		if(!mainEngineOn){
			TurnOnMainEngineParticles();
		}

		// Continuous force applied every physics step, scaled by the forward weight and by the
		// empty-fuel penalty.
		Vector3 move = transform.forward * forwardForce *modifier*((CombatController.combatcontroller.checkFuel(0.1f))?1:fuelEmptySpeedPenaltyPercentage);
		rb.AddForce(move);
	}


	#region ParticleManipulation
	private void TurnOffMainEngineParticles(){
		for(int i=0;i<mainEngineParticles.Length;i++){
			mainEngineParticles[i].Stop();
		}
		mainEngineOn=false;
		// The TiltForward trigger fires whenever the main engines switch off.
		BoatAnimator.SetTrigger("TiltForward");
	}
	
	private void TurnOnMainEngineParticles(){
		for(int i=0;i<mainEngineParticles.Length;i++){
			mainEngineParticles[i].Play();
		}
		mainEngineOn=true;
	}
	#endregion
	
	/// <summary>
	/// Keeps at most one side's jets running by turning the opposite side off.
	/// </summary>
	private void FireRotationJets(JetRotation	direction){
		if(direction==JetRotation.Left){
			if(!leftJetsOn){
				TurnOnLeftRotationJets();
			}
			if(rightJetsOn){
				TurnOffRightRotationJets();
			}
		}else if(direction==JetRotation.Right){
			if(!rightJetsOn){
				TurnOnRightRotationJets();
			}
			if(leftJetsOn){
				TurnOffLeftRotationJets();
			}
		}
	}

	private void TurnOffLeftRotationJets(){
		leftJetsOn=false;
		for(int i=0;i<leftEngineParticles.Length;i++){
			// Stops only the systems that are playing, and the on helpers play only stopped ones,
			// so running effects are not restarted.
			if(leftEngineParticles[i].isPlaying){
				leftEngineParticles[i].Stop();
			}
		}
	}

	private void TurnOnLeftRotationJets(){
		leftJetsOn=true;
		for(int i=0;i<leftEngineParticles.Length;i++){
			if(leftEngineParticles[i].isStopped){
				leftEngineParticles[i].Play();
			}
		}
	}

	private void TurnOffRightRotationJets(){
		rightJetsOn=false;
		for(int i=0;i<rightEngineParticles.Length;i++){
			if(rightEngineParticles[i].isPlaying){
				rightEngineParticles[i].Stop();
			}
		}
	}
	
	private void TurnOnRightRotationJets(){
		rightJetsOn=true;
		for(int i=0;i<rightEngineParticles.Length;i++){
			if(rightEngineParticles[i].isStopped){
				rightEngineParticles[i].Play();
			}
		}
	}

	private void TurnOffRotationJets(){
		TurnOffLeftRotationJets();
		TurnOffRightRotationJets();
	}



}
