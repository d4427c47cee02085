using UnityEngine;

/// <summary>
/// Main Movement Control
/// This script is used to determine when a player is pressing on a place to move to
/// </summary>
public class MovementControl : MonoBehaviour {

	//Store the movement control here
	private MoveTowards loc;
	private SetRotation2D sr2;

	public LayerMask MeshLayer;
	public LayerMask AsteroidLayer;
	public LayerMask ResourceLayer;
	public float dashMovement=0.2f;
	public float timeOfLastPress;
	private bool blockMovement;


	public bool isDashing;
	public float dashMovementTime;
	public float dashMovementTimer;

	public static MovementControl control;

	public float asteroidAimTime;
	private float asteroidAimTimer;

	private CnControls.SimpleJoystick joystickControl;

	private Vector3 joycache;
	// Use this for initialization
	void Start () {
		if(control==null){
			control=this;
		}

		loc=SetStaticShipObject.ship.GetComponent<MoveTowards>();
		
		asteroidAimTimer=0f;

	}
	
	// Update is called once per frame
	void Update () {
		if(ShipController.control.isMainMenu) return; //Storytime
		//State markers
		bool isMiningAsteroid=false;
		bool isMining=false;
		//Check it's not blocked 
		if(!blockMovement && !ShipController.control.IsStunned()){
			

			//Check touch input
			Touch[] touch=Input.touches;
			//Check if there is touch or mouse input to do
			if(Input.GetMouseButtonUp(0)||Input.GetMouseButton(0) ||  touch.Length>0){
				int c;
				bool mobile=false;

				//Check if it's a mobile input
				if(touch.Length>1){
					//If it's multitouch do it in multiple raycasts
					c=touch.Length;
					mobile=true;
				}else{
					c=1;
				}

				//Repeat C
				for(int candidate=0;candidate<c;candidate++){
					//Create a 3d raycast 
					RaycastHit hit;
					Ray ray;

					//Check if it's a mouse ray
					if(!mobile){
						ray= Camera
							.main
							.ScreenPointToRay(Input.mousePosition);
					}else{
						//Or a touch raycast 
						ray = Camera.main.ScreenPointToRay(touch[candidate].position);
					}

					//Check if we are pointing over stuff we shouldn't
					if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && touch.Length==0 ){
						continue;
					}
					if(touch.Length>0 && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch[candidate].fingerId)){
						continue;
					}
					


					//If we hit an asteroid we are not mining yet
					if(Physics.Raycast (ray,out hit, 100f,AsteroidLayer.value) && !isMiningAsteroid){
							
						Asteroid asteroid=hit.transform.gameObject.GetComponent<Asteroid>();

						WeaponControl.weaponcontrol.AimMiningLasers(hit.point,asteroid);

						asteroidAimTimer=0;
						isMiningAsteroid=true;
						if(!isMining){
							loc.Move=false;
						}

					}//Check if we hit a resource

					/// IGNORE ASSETS LAYERMASK FOR COLLECTABLE LAYER
					else if(Physics.Raycast (ray,out hit, 100f,ResourceLayer.value)){
						ResourceController.resourcecontroller.RegisterPlayerClicked(hit.collider.GetComponent<Resource>());
					}

					//If we hit a collidable mesh layer
					else if(Physics.Raycast (ray,out hit, 500f,MeshLayer.value)){

						//Check for fullscreen movement
						//In fullscreen mode we can dash, etc	
						if(ShipController.control.controlscheme == ControlScheme.Fullscreen){
							if(Input.GetMouseButtonDown(0)){

								if((Time.timeSinceLevelLoad - timeOfLastPress)< dashMovement && ValidDash()){

									loc.BoostInDirection(new Vector3(hit.point.x,SetStaticShipObject.shipTransformCache.position.y,hit.point.z));
									
									isDashing = true;
									dashMovementTimer=0;

								}
								timeOfLastPress=Time.timeSinceLevelLoad;


							}

							if(!isDashing && !isMining){
								//Check if we are not dashing 


								Vector3 destination=hit.point;
								destination=new Vector3(destination.x,SetStaticShipObject.shipTransformCache.position.y,destination.z);
								loc.TargetLocation=destination;

								loc.Move=true;
							}else{
								dashMovementTimer+=Time.deltaTime;
								if(dashMovementTimer>dashMovementTime){
									isDashing=false;
								}

							}
						}


					}
					//Turn off movement 
					else if(loc.Move){
						loc.Move=false;

					}
				}
			}//Avoid weird behaviour by turning off the wangle when inactive
			else if(loc.Move){
				loc.Move=false;
			}


			if(ShipController.control.controlscheme!=ControlScheme.Fullscreen){

				//Not fullscreen, lets look at joystick
				if(joystickControl==null){
					joystickControl=FindObjectOfType<CnControls.SimpleJoystick>();
				}
				//Check if button pressed
				if(joystickControl.PointerDownThisFrame){
				
					//Check for dash
					if((Time.timeSinceLevelLoad - timeOfLastPress)< dashMovement && ValidDash()){
						
						loc.BoostInDirection(  joystickControl.currentDirection() );
						
						
						isDashing=true;
						dashMovementTimer=0;
						
					}
					joystickControl.PointerDownThisFrame=false;
					timeOfLastPress=Time.timeSinceLevelLoad;
				}
				//Check if moving 
				if(!isDashing && joystickControl.isMovingDirection){
					joycache = joystickControl.currentDirection();
					//Move in direction, as long as it's not zero
					if(joycache.x!=0 || joycache.y!=0){
						
						loc.TargetLocation= joystickControl.currentDirection();
						
						loc.Move=true;
					}
				}else{
					dashMovementTimer+=Time.deltaTime;
					if(dashMovementTimer>dashMovementTime){
						isDashing=false;
					}
					
				}
		
			}




		}else if(loc.Move){//Cutout skip back to highest parent
			loc.Move=false;
		}

		//Autoturnroff - IMPORTANT
		if(!isMiningAsteroid){
			if(asteroidAimTimer<asteroidAimTime){
				asteroidAimTimer+=Time.deltaTime;

				WeaponControl.weaponcontrol.FadeOutMiningLasers(asteroidAimTimer,asteroidAimTime);

				if(asteroidAimTimer>asteroidAimTime){
					WeaponControl.weaponcontrol.StopAimingMiningLasers();
				}
			}
		}



	}

	private bool ValidDash(){
		if(ShipController.control.DashCharge() && CombatController.combatcontroller.checkFuel(loc.dashFuelUsage)){
			//Use the boost
			ShipController.control.UseDashCharge();
			//Deduct Fuel
			CombatController.combatcontroller.deductFuel(loc.dashFuelUsage);
			return true;
		}
		return false;
	}

	public void BlockPlayerMovement(){
		blockMovement=true;
	}

	public void UnblockPlayerMovement(){
		blockMovement=false;
	}


}
