/*
 * Drives the ship's stun visuals. Awake registers the first instance in the static field, disables
 * duplicates, and caches the ship material and shader property IDs. Each frame Update shows the
 * stun particles while the ship is stunned. It sets the _EmitPower property from stunFlicker,
 * evaluated at the stun time as a fraction of maxStunTime. After the stun it hides the particles
 * and resets the property once.
 */
using UnityEngine;

public class ShipGraphics : MonoBehaviour {


	public ParticleSystem resourceDropOff;
	public AudioSource resourceAudio;

	public ParticleSystem fuelCollection;
	public AudioSource fuelAudio;

	public ParticleSystem repairEffects;
	public AudioSource repairAudio;

	public ParticleSystem NanobotRepair;
	public AudioSource NanobotRepairSound;
	public ParticleSystem GeneratorActivate;
	public AudioSource GeneratorActivateSound;



	public GameObject hullSparkWarning;
	public GameObject hullSmokeWarning;


	public MeshRenderer shipMeshRenderer;
	Material shipMaterial;

	[Header("Stun Effect")]
	public GameObject stunParticles;
	public AnimationCurve stunFlicker;

	int powerMatID;
	int altPowerMatID;


	public AnimationCurve powerFlicker;
	
	public float maxStunTime = 5.0f;


	float lastStunpercentage;

	public static ShipGraphics instance;


	void Awake () {

		if (instance == null)
		{
			instance = this;
		}
		
		// Any later copy disables its own Update, so only the first drives the effects.
		if (instance != this)
		{
			enabled = false;
		}

		// Reading renderer.material gives this renderer its own material instance, so changes
		// don't touch other renderers using the shared material.
		shipMaterial = shipMeshRenderer.material;
		powerMatID = Shader.PropertyToID("_EmitPower");
		altPowerMatID = Shader.PropertyToID("_EmitAltPowr");
	}


	void Update () {

		if (ShipController.control.IsStunned())
		{

			if (!stunParticles.activeInHierarchy)
			{
				stunParticles.SetActive(true);
			}
			
			// For example, a stun time of -2.5 with maxStunTime 5 gives 0.5 for the curve.
			lastStunpercentage = Mathf.Abs(ShipController.control.stunTime) / maxStunTime;
			
			shipMaterial.SetFloat(powerMatID, stunFlicker.Evaluate(lastStunpercentage));
		}
		else
		{
			if (stunParticles.activeInHierarchy)
			{
				stunParticles.SetActive(false);
			}
			// Resets only when a nonzero value remains, so the property is not rewritten every
			// frame.
			if (lastStunpercentage != 0.0f)
			{
				lastStunpercentage = 0.0f;
				shipMaterial.SetFloat(powerMatID, stunFlicker.Evaluate(lastStunpercentage));
			}
		}
	}
}
