/*
 * Clears a sphere that grows over clearTime seconds around this object, destroying the asteroids
 * and mothership turrets it reaches, and then destroys itself. Start resolves both effects and
 * schedules Kill. Update widens the overlap sphere every frame.
 */
using UnityEngine;

public class BossClearScript : MonoBehaviour {
	
	public float clearTime;
	float clearTimer;
	
	public float maxDistanceClear;
	
	public string asteroidEffect;
	public string mothershipTurretEffect;
	
	public LayerMask asteroidLayer;
	public LayerMask destructibleLayer;
	
	private EffectsItem asteroid;
	private EffectsItem mothershipTurret;
	
	// Use this for initialization
	void Start () {
		
		asteroid = EffectsController.effectscontroller.GetParticleByID(asteroidEffect);
		mothershipTurret = EffectsController.effectscontroller.GetParticleByID(mothershipTurretEffect);
		
		Invoke("Kill", clearTime);
	}
	
	// Update is called once per frame
	void Update () {
		
		clearTimer += Time.deltaTime;
		
		// The radius grows linearly from zero to maxDistanceClear. With clearTime 2 and
		// maxDistanceClear 100, the radius is 50 after one second.
		Collider[] hitDestruct = Physics.OverlapSphere(transform.position, maxDistanceClear*(clearTimer/clearTime), destructibleLayer);
		
		foreach (Collider collider in hitDestruct) {
			
			if (collider.GetComponent<Asteroid>() != null) {
				
				asteroid.Emit(collider.transform.position, collider.transform.forward, 1);
				
				// The asteroid's separate icon object is destroyed together with the asteroid
				// itself.
				Destroy(collider.GetComponent<Asteroid>().icon);
				
				Destroy(collider.gameObject);
				
			} else if (collider.CompareTag("MothershipTurret")) {
				
				WeaponControl.weaponcontrol.Remove(collider.GetComponent<BaseWeapon>());
				
				mothershipTurret.Emit(collider.transform.position, collider.transform.forward, 1);
				
				Destroy(collider.gameObject);
				
			}
			
		}
		
	}
	
	void Kill() {
		
		Destroy(gameObject);
		
	}
	
}
