/*
 * Runs the boss encounter as an EndEvent. Triggering it sets the combat controller's bossMode,
 * shows a warning and drops every listed enemy to 1 health. While bossMode is on, Update drives
 * two timed phases that share bossTimer and bossWarningTime: a warning phase that plays boss music
 * and ends by refilling fuel, then an intro countdown shown in bossText. When the countdown runs
 * out, the boss, its recharger and the boundary objects are placed at the ship once. The event
 * resolves when the boss calls back through ReportBossKilled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossSpawn : EndEvent {

	[Header("Boss Mode")]
	public float bossWarningTime;
	private float bossTimer;
	public GameObject uiBossWarning;
	public AudioSource bossIntroMusic;
	public GameObject bossRecharger;
	public float bossIntroTime;
	public Boundary[] bossBoundary;
	public GameObject bossScreen;
	private bool bossSpawned;
	public Text bossText;
	public float bossBoundarySize;
	private float bossBoundarySizeSqr;
	public Transform bossTransform;
	public GameObject bossDeathScreen;

	public bool bossWarning;
	private bool bossDead;


		public override bool EventResolved(){
			return bossDead;
		}

		public override bool EventTriggered(){
			return CombatController.combatcontroller.bossMode;
		}

		public override void TriggerEvent(){
			// The guard makes repeat calls harmless, so the warning and enemy health are only set
			// on the first trigger.
			if(!CombatController.combatcontroller.bossMode){
				CombatController.combatcontroller.bossMode=true;
				
				//Turn on a boss warning
				uiBossWarning.SetActive(true);
				bossWarning=true;
				
				//Bring every enemy down to low health
				System.Collections.Generic.List<BaseEnemy> netObjs=EnemyController.control.EnemyRawList();
				foreach(BaseEnemy c in netObjs){
					
					c.health=1;
				}
			}
		}

	public void ReportBossKilled(){

		bossDead=true;

	}
	void Start () {
		bossBoundarySizeSqr=Mathf.Pow(bossBoundarySize,2);

		CombatController.combatcontroller.bossDeathScreen=bossDeathScreen;

	}
	
	// Update is called once per frame
	void Update () {

		if(CombatController.combatcontroller.bossMode){
			BossMode();
		}
		

	}

	void BossMode (){
		if(bossWarning){
			if(!AudioController.music.isBossModePlaying()){
				AudioController.music.StartBossMode();
			}
			bossTimer+=Time.deltaTime;
			bossTransform.position=SetStaticShipObject.shipTransformCache.position;
			if(bossTimer>bossWarningTime){
				bossWarning=false;
				
				//Make the boss wait new length now
				bossWarningTime=bossIntroTime;
				
				bossTimer=0f;
				
				bossScreen.SetActive(true);
				
				
				uiBossWarning.SetActive(false);
				ShipController.control.gameFuel=ShipController.control.ShipFuel();

				AudioController.music.StopBossModeAudio();
				
				
			}
		}else{
			if(bossTimer<bossWarningTime){//Keep track of the boss cut an intro sequence short
				
				bossTimer+=Time.deltaTime;
				//make the text on the screen work
				bossText.text=System.Convert.ToInt32((bossWarningTime-bossTimer)).ToString();
				
				//Keep the generator with the ship
				bossTransform.position=SetStaticShipObject.shipTransformCache.position;
				
			}
			if(bossTimer>bossWarningTime){//start another transition here 
				
				if(bossScreen.activeInHierarchy){
					bossScreen.SetActive(false);
				}
				if(!bossSpawned){
					
					AudioController.music.StartBossModeAudio();
					
					bossSpawned=true;
					bossTransform.position=SetStaticShipObject.shipTransformCache.position;
					// The boss may still be inactive here, which is why inactive children are
					// searched; giving it this component lets it call ReportBossKilled.
					bossTransform.GetComponentInChildren<BossScript>(true).reportDeathTo=this;
					bossTransform.gameObject.SetActive(true);
					bossRecharger.SetActive(true);
					bossRecharger.transform.position=bossTransform.position+StarMaths.randomPointInsideCircleMinDistance(2,bossBoundarySize-10);
					
					foreach(Boundary bb in bossBoundary){
						bb.transform.position=bossTransform.position;
						// Each boundary is centred on the boss and scaled to bossBoundarySize on X
						// and Y, keeping its own Z; its mesh is shown while the Boundary component
						// is switched off.
						bb.transform.localScale=new Vector3(bossBoundarySize,bossBoundarySize,bb.transform.localScale.z);
						bb.GetComponent<MeshRenderer>().enabled=true;
						bb.enabled=false;
					}
					
					
				}
			}
		}
	}
}
