/*
 * Holds the player's progression in one singleton that survives scene loads, reached through the
 * static control field: upgrade and subsystem levels, resources, level, hardpoint and
 * subsystem-slot data, statistics and settings. Ship stats come from indexing the UpgradeStats
 * tables with the current levels, and most are scaled by a LootboxController bonus. Several stats
 * are cached with zero meaning "not computed", so the Clear methods must run after levels or
 * bonuses change. Save and Load move this state through four BinaryFormatter files under savepath,
 * which Awake sets first. NewGame clears caches, saves, seeds the run's health, fuel and shield,
 * then loads the level scene.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ShipController : MonoBehaviour {

	[Header("Upgrade Levels")]
	public int dashLevel;
	/// <summary>
	/// Indexes thrusterPowerUpgradeAddition in ShipSpeed and fuelTank in ShipFuel; the shorter of
	/// the two has seven entries, so 0 to 6 keeps both lookups in range.
	/// </summary>
	public int powerLevel;
	/// <summary>
	/// Indexes shieldMatterRepulsor and shieldRechargeModule, both seven entries long, so valid
	/// values are 0 to 6.
	/// </summary>
	public int shieldLevel;
	/// <summary>
	/// Indexes hullExperimentalAlloy in ShipHealth and thrusterHullUpgradeAddition in ShipSpeed;
	/// the latter has only four entries, so ShipSpeed needs 0 to 3.
	/// </summary>
	public int hullLevel;
	/// <summary>
	/// Indexes cargoStorageExpansionModule, valid from 0 to 6.
	/// </summary>
	public int cargoLevel;

	[Header("Game Data")]
	[Tooltip("This is all of the hardpoint data, ensure tags match the ship")]
	public HardpointData[] hardPoints;
	
	[Tooltip("This is where all of the upgrade information is stored.")]
	public WeaponUpgradeHolder[] weaponUpgrades;

	/// <summary>
	/// Searched linearly, by type alone in GetUpgradeHolder and by type plus level in
	/// GetUpgradeData; the first match wins in both.
	/// </summary>
	public UpgradeHolder[] systemUpgrades;

	public SubSystemUpgradeHolder[] subSystemUpgrades;

	/// <summary>
	/// Each entry is a slot keyed by subSystemLocation. Save stores location and type, and Load
	/// restores the type into the slot with the same location.
	/// </summary>
	public SubSystemData[] subSystemData;

	public LootboxBonus[] lootboxBonusValues;

	public LootboxObjective[] lootboxObjectiveValues;
	
	public bool hasLoadedData;
	/// <summary>
	/// Banked currency, stored as a long and persisted in PStats.dat; changed by DeductPurchase,
	/// AddResources and CompareRUPurchases.
	/// </summary>
	public long Resources;
	public string currentLevel;
	
	[Tooltip("This is all of the level data and what is unlocked and the associated costs.")]
	public LevelData[] levelData;

	public UnityEvent updateLevelEvent;

	[Header("Base game Variables")]
	
	[Tooltip("This should be set from the ship prefab when changing the model.")]
	public float baseHealth;
	[Tooltip("This should be set from the ship prefab when changing the model.")]
	public float baseFuel;
	[Tooltip("This is the base amount of cargo space")]
	public float baseCargo;
	[Tooltip("This is the base speed of the vessel")]
	public float baseSpeed;
	[Tooltip("This is the base turning speed of the vessel")]
	public float baseTurningSpeed;
	public float baseShield;

	[Header("Current Game Variables")]
	public float gameHealth;
	/// <summary>
	/// Read by HasFuel; while it is zero or below, IncrementTimers stops refilling dash charges.
	/// </summary>
	public float gameFuel;
	public int gameResources;
	public float gameCargo;
	public float gameShield;
	public LayerMask asteroidMask;
	/// <summary>
	/// Starts at zero each run and refills one at a time in IncrementTimers, up to
	/// ShipDashChargeQuantity.
	/// </summary>
	public int dashCharges; 
	/// <summary>
	/// Seconds accumulated toward the next dash charge; reset to zero whenever a charge is granted
	/// and at NewGame.
	/// </summary>
	public float dashRechargeTimer;
	/// <summary>
	/// Counted down by IncrementTimers; isStunned stays true while this is positive and is cleared
	/// on the first call after it reaches zero or below.
	/// </summary>
	public float stunTime;
	private bool isStunned;
	public int gameEasyAsteroids;
	/// <summary>
	/// Defaults to true and is set to false when NewGame starts a level whose tag is found.
	/// </summary>
	public bool hasProcessedLevelReturn = true;
	public bool hasDied;

	[Header("Level Loading & Ad Control")]
	public bool isInLevel;
	public bool leftSuccessfully;
	
	[Header("Sub Systems")]
	public int deathPulseLevel;
	public int deployableTurretLevel; 
	public int shotGunLevel;
	/// <summary>
	/// Starts at 1 rather than 0 and is saved and loaded like the other levels.
	/// </summary>
	public int turretLevel = 1;
	public int cloakLevel;
	public int mineLevel;
	public int BlackHoleGeneratorLevel;
	public int MothershipStrikeLevel;
	public int PointDefenseLevel;
	public int RepairLevel;
	public int BatteryLevel;

	[Header("Game Stats")]
	public long totalResourcesMine;
	public int enemiesKilled;
	/// <summary>
	/// Counts how many purchased packs of each size have already been credited to Resources.
	/// CompareRUPurchases compares these with LootboxController's bought counts so each pack is
	/// credited once, provided Save runs after the credit.
	/// </summary>
	public int OneMillionRUPacksConsumed;
	public int FiveMillionRUPacksConsumed;
	public int TenMillionRUPacksConsumed;

	[Range(0, 3)]
	public int textSpeed;
	[Header("Game Settings")]
	public bool musicEnabled = true;
	public ControlScheme controlscheme = ControlScheme.Fullscreen;
	public SubsystemLayout subSystemLayout;
	/// <summary>
	/// Folder for the four save files. Awake sets it first to Application.persistentDataPath and
	/// then to the path returned by the Java storage call.
	/// </summary>
	public string savepath;

	[System.Serializable]
	class ControlState
    {
		public long resources;
        public int deathPulseLevel;
        public int deployableTurretLevel;
        public int shotGunLevel;
        public int cloakLevel;
        public int mineLevel;
        public int BlackHoleGeneratorLevel;
        public int MothershipStrikeLevel;
        public int PointDefenseLevel;
        public int dashLevel;
        public int powerLevel;
        public int shieldLevel;
        public int hullLevel;
        public int cargoLevel;
        public int turretLevel;
        public bool musicEnabled = true;
        public string currentLevel;
        /// <summary>
        /// Mapped to and from totalResourcesMine, whose name differs.
        /// </summary>
        public long totalResourcesMined;
        public int totalEnemiesKilled;
        public int textSpeed;
        public SubsystemLayout layout;
        public int repairLevel;
        public int batteryLevel;
        public int onemillionrupacksconsumed;
        public int tenmillionrupacksconsumed;
        public int fivemillionrupacksconsumed;
        public ControlScheme controlScheme = ControlScheme.Fullscreen;
    }

    [System.Serializable]
    class LevelState
    {
        public string tag;
        public bool unlocked;
        public bool purchased;
        public bool finishedLevel;
        public int resourcesCollected;
        public int easyAsteroids;
        public int lootboxesCollected;

    }
    [System.Serializable]
    class HardpointState
    {
        public string hardpointTag;
        public WeaponType currentWeapon;
    }

    [System.Serializable]
    class SubSystemState
    {
        public SubSystemType systemtype;
        public SubSystemLocation systemlocation;
    }

    /// <summary>
    /// Limits what BinaryFormatter may construct while reading save files. A type name is accepted
    /// only if it resolves and, after any array layers are stripped, is an enum, a primitive,
    /// string, or a type from ShipController's own assembly. Anything else throws
    /// SerializationException, which Load catches and treats as an unreadable file. For example,
    /// LevelState[] unwraps to LevelState and passes.
    /// </summary>
    class SaveBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for a name it cannot resolve, and the null check below
            // turns that into a rejection.
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            System.Type checkType = type;
            // Unwraps nested arrays one rank at a time, so int[][] becomes int[] and then int, and
            // the check applies to the element type.
            while (checkType != null && checkType.IsArray)
            {
                checkType = checkType.GetElementType();
            }
            if (checkType == null || !(checkType.IsEnum || checkType.IsPrimitive || checkType == typeof(string) || checkType.Assembly == typeof(ShipController).Assembly))
            {
                throw new SerializationException("Type not allowed in save data: " + typeName);
            }
            return type;
        }
    }

    /// <summary>
    /// The surviving instance; Awake assigns it to the first instance and destroys any later ones.
    /// </summary>
    public static ShipController control;

    /// <summary>
    /// Cached derived stats where zero means "not computed". Each getter recomputes on its next
    /// call after ClearUpgradeCalculations, and a stat whose true value is zero is recomputed on
    /// every call.
    /// </summary>
    private float shipSpeed;
	private float shipTurn;
	private float shipHealth;
	private float shipHealthRechargeRate;
	private float shipShield;
	private float shipShieldRechargeRate;
	private float shipCargo;
	private float shipFuel;
	private float shipDashForce;
	private float dashRechargeTime;

	/// <summary>
	/// Cached death-pulse values that follow the same zero-means-unset rule and are reset by
	/// ClearSubSystemCalculations.
	/// </summary>
	private float deathPulseDamage;
	private float deathPulseFuelUsage;
	private float deathPulseTime;

	/// <summary>
	/// Set to false by NewGame once the level load finishes or is skipped.
	/// </summary>
	public bool isMainMenu;

	/// <summary>
	/// Lookup tables indexed by an upgrade or subsystem level. An index at or past a table's length
	/// throws IndexOutOfRangeException, so each level field must stay within every table it reads.
	/// </summary>
	private class UpgradeStats {
		public static float[] Thruster = new float[]{ 0f, 1000f, 5000f, 12500f, 20000f, 25000f };
		public static float[] ThrusterTurn = new float[]{ 1f, 2500f, 5000f };
		public static float[] thrusterHullUpgradeAddition = new float[]{0f, 177f, 344f, 533f};
		public static float[] thrusterPowerUpgradeAddition = new float[]{0f, 177f, 344f, 533f, 710, 887, 1064};
		public static float[] fuelTank = new float[]{ 0f, 5000f, 17500f, 35000f, 47500f, 62500f, 90000f, 180000f };
		public static float[] fuelPulseSync = new float[]{ 1f, 1.25f };
		public static float[] fuelRegulator = new float[]{ 1f, 1.1f };
		public static float[] fuelDropTank = new float[]{ 0f, 15000 };
		public static float[] fuelGrapheneSponge = new float[]{ 0f, 250000f };
		public static float[] fuelNanoCompression = new float[]{ 1f, 1.5f };
		public static float[] shieldMatterRepulsor = new float[]{ 0f, 1000f, 1750f, 2800f, 3700f, 4600f, 8000f };
		public static float[] shieldDynamicShockDampener = new float[]{ 1f, 1.11f };
		public static float[] shieldRechargeModule = new float[]{ 0.2f, 0.22f, 0.25f, 0.26f , 0.27f , 0.26f, 0.22f };
		public static float[] hullExperimentalAlloy = new float[]{ 0f, 1000f, 2000f, 3500f, 11000, 16000f, 30000f };
		public static float[] hullAlbativePlating = new float[]{ 1f, 1.05f, 1.2f };
		public static float[] hullSelfRepairingArmour = new float[]{ 0.001f, 0.01f, 0.02f };
		public static float[] cargoStorageExpansionModule = new float[]{ 0f, 1250f, 2250f, 4500f, 50000f, 190000f , 500000f };
		public static float[] cargoOnboardProcessing = new float[]{ 1f, 1.1f, 1.25f, 1.5f };
		public static float[] drillRotaryAccelerator = new float[]{ 0f, 25f , 75f, 150f };
		public static float[] drillSubsonicGuidanceUpgrade = new float[]{ 0f, 1000f, 3000f, 5000f };
		public static float[] drillResonanceGeneratorUpgrade = new float[]{ 0f, 12000f, 25000f, 75000f, 150000f, 300000f};
		public static float[] drillPower = new float[]{ 1f, 1.05f, 1.075f, 1.15f };
		public static float[] drillResourceMultiplier = new float[]{ 1f, 1.05f, 1.4f, 2f , 3f, 10f};
		public static float[] tractorMatterMagnet = new float[]{ 0f, 250f, 500f, 1000f };
		public static float[] tractorAutoPullDistance = new float[]{ 3f, 5f, 10f, 15f };
		public static string[] hardpointTags = new string[] { "hpu4", "hpu5", "hpu6", "hpu7", "hpu8", "hpu9", "hpu10", "hpu11", "hpu12" };
		public static float[] deathPulseDamage = new float[]{ 0f, 500f, 2000f, 5000f, 3000f };
		public static float[] deathPulseTime = new float[]{ 0f, 20f, 20f, 40f, 30f };
		public static float[] deathPulseFuelUsage = new float[]{ 0f, 1000f, 3000f, 6000f, 100000f };
		public static float[] deployableTurretTime = new float[]{ 0f, 50f, 50f, 50f };
		public static float[] deployableTurretFuelUsage = new float[]{ 0f, 3000f, 5000f, 10000f };
		public static float[] deployableTurretEffectTime = new float[]{ 0f, 40f, 40f, 50f };
		public static float[] shotgunTime = new float[]{ 0f, 1f, 1f, 1f };
		public static float[] shotgunFuelUsage = new float[]{ 0f, 25f, 75f, 150f };
		public static float[] cloakTime = new float[]{ 0f, 50f, 40f, 30f };
		public static float[] cloakFuelUsage = new float[]{ 0f, 300f, 1000f, 1500f };
		public static float[] cloakAbilityTime = new float[]{ 0f, 5f, 6f, 6f };
		public static float[] mineTime = new float[]{ 0f, 25f, 22.5f, 20f };
		public static float[] mineFuelUsage = new float[]{ 0f, 100f, 400f, 2000f };
		public static int[] dashChargeQuantity = new int[]{ 2, 3, 4, 6 };
		public static float[] dashForce = new float[]{ 20000f, 25000f, 25000f, 35000f };
		public static float[] dashRechargeTime = new float[]{ 3.33f, 3.33f, 3.33f, 2.5f };
		public static float[] dashFuelUsage = new float[]{ 500f, 1500f, 1500f, 1750f };
		public static int[] mothershipStrikeQuantity = new int[]{ 0, 10, 20, 30};
		public static int[] mothershipStrikeFuel = new int[]{ 0, 400, 1000, 2000 };
		public static float[] mothershipStrikeTimeBetween = new float[]{ 0f, 0.2f, 0.15f, 0.05f };
		public static float[] mothershipStrikeTime = new float[]{ 0f, 60f, 55f, 50f };
		public static float[] mothershipStrikeDamage = new float[]{ 0f, 1000f, 5000f, 10000f };
		public static float[] pointDefenseLifeTime = new float[]{ 0f, 10f, 15f, 20f };
		public static float[] pointDefenseTime = new float[]{ 0f, 50f, 40f, 30f };
		public static float[] pointDefenseDistance = new float[]{ 0f, 20f, 25f, 30f };
		public static float[] pointDefenseFuel = new float[]{ 0f, 500f, 2000f, 4000f };
		public static float[] pointDefenseCoolDown = new float[]{ 0f, 0.125f, 0.1f, 0.05f };
		public static float[] blackholePullDistance = new float[]{ 0f, 10f, 12f };
		public static float[] blackholePullForce = new float[]{ 0f, 50000f, 65000f };
		public static float[] blackholeDamageDistance = new float[]{ 0f, 4f, 5f };
		public static float[] blackholeDamage = new float[]{ 0f, 150f, 250f };
		public static float[] blackholeTime = new float[]{ 0f, 60f, 50f };
		public static float[] blackholeCooldownTime = new float[]{ 0f, 7f, 14f };
		public static float[] blackholeFuelUsage = new float[]{ 0f, 500f, 2000f };
		public static float[] repairTime = new float[]{ 0f, 60f, 60f, 55f };
		public static float[] repairValue = new float[]{ 0f, 0.15f, 0.22f, 0.3f };
		public static float[] repairFuelUsage = new float[]{ 0f, 1000f, 3000f, 5000f };
		public static float[] batteryTime = new float[]{ 0f, 60f, 60f, 55f };
		public static float[] batteryValue = new float[]{ 0f, 0.2f, 0.3f, 0.4f };
		public static float[] batteryFuelUsage = new float[]{ 0f, 1f, 1f, 1f };
	}

	/// <summary>
	/// DontDestroyOnLoad runs before the singleton check. A second instance then destroys its own
	/// GameObject and returns before touching savepath, so only the first instance resolves the
	/// save folder and schedules the pack check.
	/// </summary>
	void Awake()
	{
		bool reallydestroy = false;
		DontDestroyOnLoad(this);
		if(control == null)
		{
			control = this;
		}
		else if(control != this)
		{
			Destroy(gameObject);
			reallydestroy = true;
			return;
		}

        savepath = Application.persistentDataPath;

        if (!reallydestroy)
		{
			// Reaches the current Android activity through Unity's JNI wrappers and asks a Java
			// helper class for an internal storage path, which replaces persistentDataPath as
			// savepath. Each using block disposes its wrapper.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaClass sy = new AndroidJavaClass("com.hoodwinked.Storage"))
					{
						savepath = sy.CallStatic<string>("GetInternalStoragePath", jo);
					}
				}
			}
		}
		
		// Invoke finds the method by its name string, so renaming CompareRUPurchases without
		// updating this string stops the pack check from running. It runs once, two seconds after
		// Awake.
		Invoke("CompareRUPurchases", 2f);
	}
	
	/// <summary>
	/// Credits every purchased currency pack not yet counted: for each pack size, the excess of
	/// bought over consumed is added to Resources one pack at a time. For example, 3 one-million
	/// packs bought with 1 consumed gives amount 2, which adds 2,000,000 and leaves the consumed
	/// count at 3. Nothing is saved here, so the counters persist only at the next Save.
	/// </summary>
	private void CompareRUPurchases()
	{
		// The block runs only when bought exceeds consumed, which keeps amount positive so the
		// countdown loop ends at zero. LootboxController.instance must exist by this point.
		if(LootboxController.instance.OneMillionRUPacksBought() > OneMillionRUPacksConsumed)
		{
			int amount = LootboxController.instance.OneMillionRUPacksBought() - OneMillionRUPacksConsumed;
			while(amount != 0)
			{
				amount--;
				Resources += 1000000;
				OneMillionRUPacksConsumed ++;
			}
		}
		if(LootboxController.instance.FiveMillionRUPacksBought() > FiveMillionRUPacksConsumed)
		{
			int amount = LootboxController.instance.FiveMillionRUPacksBought() - FiveMillionRUPacksConsumed;
			while(amount != 0)
			{
				amount--;
				Resources += 5000000;
				FiveMillionRUPacksConsumed ++;
			}
		}
		if(LootboxController.instance.TenMillionRUPacksBought() > TenMillionRUPacksConsumed)
		{
			int amount = LootboxController.instance.TenMillionRUPacksBought() - TenMillionRUPacksConsumed;
			while(amount != 0)
			{
				amount--;
				Resources += 10000000;
				TenMillionRUPacksConsumed ++;
			}
		}
	}

	/// <summary>
	/// Records whether the run ended successfully, then loads the Mothership scene, which must be
	/// in the build's scene list.
	/// </summary>
	public void ReturnToMenu(bool successful)
	{

		if (successful)
		{
			leftSuccessfully = true;
		}
		else
		{
			leftSuccessfully = false;
		}
		SceneManager.LoadScene("Mothership");
	}

	/// <summary>
	/// Coroutine that starts a run. Caches are cleared before Save and before the run values are
	/// read, so gameHealth, gameFuel and gameShield reflect the current levels and bonuses rather
	/// than stale cached values. An unknown tag skips the scene load and the run flags but still
	/// clears isMainMenu.
	/// </summary>
	public IEnumerator NewGame (string leveltag){
		ClearUpgradeCalculations ();
		ClearSubSystemCalculations ();
		Save ();
		gameHealth = ShipHealth ();
		gameFuel = ShipFuel ();
		gameShield = ShipShield ();
		gameResources = 0;
		gameCargo = 0;
		dashCharges = 0;
		isStunned = false;
		stunTime = 0f;
		gameEasyAsteroids = 0;
		string levelloadname = string.Empty;
		bool found = false;
		dashRechargeTimer = 0f;
		LevelData ld = FindLevelDataByTag (leveltag);
		hasDied = false;
        
        if (ld != null) {
            isInLevel = true;
            leftSuccessfully = false;
            hasProcessedLevelReturn = false;
            // The level flags are set before the async load starts, and yield return on the
            // AsyncOperation resumes this coroutine only after the scene has loaded.
            AsyncOperation async = SceneManager.LoadSceneAsync(ld.levelResource);
            // StoryController is notified while the scene is still loading, and only if its static
            // controller is set.
            if(StoryController.controller)
            {
                StoryController.controller.NewLevel();
            }
            yield return async;
        }
        control.isMainMenu = false;
        yield return null;
	}
	
	/// <summary>
	/// Writes four files under savepath in sequence. PStats.dat holds the ControlState snapshot;
	/// LevelD.dat, HardpointD.dat and SubSystemD.dat hold arrays built one-to-one from levelData,
	/// hardPoints and subSystemData. One BinaryFormatter serializes all four, and an exception
	/// while writing a later file leaves the earlier ones already written.
	/// </summary>
	public void Save(){
		Debug.Log ("Saved");
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open(savepath + "/PStats.dat", FileMode.OpenOrCreate);
		
		ControlState cs = new ControlState ();
		cs.resources = Resources;
		cs.deathPulseLevel = deathPulseLevel;
		cs.deployableTurretLevel = deployableTurretLevel;
		cs.shotGunLevel = shotGunLevel;
		cs.cloakLevel = cloakLevel;
		cs.mineLevel = mineLevel;
		cs.BlackHoleGeneratorLevel = BlackHoleGeneratorLevel;
		cs.MothershipStrikeLevel = MothershipStrikeLevel;
		cs.PointDefenseLevel = PointDefenseLevel;
		cs.dashLevel = dashLevel;
		cs.powerLevel = powerLevel;
		cs.shieldLevel = shieldLevel;
		cs.hullLevel = hullLevel;
		cs.cargoLevel = cargoLevel;
		cs.turretLevel = turretLevel;
		cs.currentLevel = currentLevel;
		cs.totalResourcesMined = totalResourcesMine;
		cs.totalEnemiesKilled = enemiesKilled;
		cs.repairLevel = RepairLevel;
		cs.batteryLevel = BatteryLevel;
		cs.onemillionrupacksconsumed = OneMillionRUPacksConsumed;
		cs.fivemillionrupacksconsumed = FiveMillionRUPacksConsumed;
		cs.tenmillionrupacksconsumed = TenMillionRUPacksConsumed;
		cs.musicEnabled = musicEnabled;
		cs.textSpeed = textSpeed;
		cs.layout = subSystemLayout;
		cs.controlScheme = controlscheme;
		
		bf.Serialize(file, cs);
		file.Flush();
		file.Close();


		FileStream sfile = File.Open (savepath + "/LevelD.dat", FileMode.OpenOrCreate);
		// The array length equals levelData.Length, so an empty levelData writes an empty array.
		LevelState[] savedata = new LevelState[levelData.Length];
		for (int i = 0; i < levelData.Length; i ++) {
			LevelData ld = levelData[i];
			savedata[i] = new LevelState();
			LevelState ls = savedata[i];
			ls.tag = ld.leveltag;
			ls.easyAsteroids = ld.easyAsteroids;
			ls.finishedLevel = ld.finishedLevel; 
			ls.purchased = ld.purchased;
			ls.resourcesCollected = ld.resourcesCollected;
			ls.unlocked = ld.unlocked;
		}
		
		bf.Serialize (sfile, savedata);
		sfile.Flush ();
		sfile.Close ();


		FileStream hfile = File.Open (savepath + "/HardpointD.dat", FileMode.OpenOrCreate);
		HardpointState[] hpsave = new HardpointState[hardPoints.Length];
		for (int i = 0; i < hardPoints.Length; i ++) {
			hpsave[i] = new HardpointState();
			hpsave[i].hardpointTag = hardPoints[i].hardpointtag;
			hpsave[i].currentWeapon = hardPoints[i].currentWeaponType;
		}
		
		bf.Serialize (hfile, hpsave);
		hfile.Flush ();
		hfile.Close ();

		FileStream stfile = File.Open (savepath + "/SubSystemD.dat", FileMode.OpenOrCreate);
		SubSystemState[] ssysave = new SubSystemState[subSystemData.Length];
		for (int i = 0; i < subSystemData.Length; i ++) {
			ssysave[i] = new SubSystemState();
			ssysave[i].systemlocation = subSystemData[i].subSystemLocation;
			ssysave[i].systemtype = subSystemData[i].subSystemType;
		}
		
		bf.Serialize (stfile, ssysave);
		stfile.Flush ();
		stfile.Close ();
	}

	public bool IsStunned()
	{
		return isStunned;
	}

	/// <summary>
	/// Advances the dash recharge and stun timers by Time.deltaTime, so it expects one call per
	/// frame. A charge is added when the timer passes ShipDashRechargeTime, and the timer restarts
	/// at zero with any overshoot dropped. The boost fill sent to the GUI is charges plus the
	/// partial timer fraction, divided by the maximum. At dashLevel 0 with bonus 1 (2 charges, 3.33
	/// s), 1 charge and 1.665 s give (1 + 0.5) / 2 = 0.75.
	/// </summary>
	public void IncrementTimers()
	{
		float dashfill = 0f;
		// Recharge pauses while charges are full or fuel has run out, but the fill value below is
		// still reported.
		if (dashCharges < ShipDashChargeQuantity () && HasFuel()) {
			dashRechargeTimer += Time.deltaTime;
			if (dashRechargeTimer > ShipDashRechargeTime ()) {
				dashRechargeTimer = 0f;
				dashCharges ++;
				GuiController.report.ReportBoostChargeAvailable(dashCharges);
			}
		}
		dashfill = (dashCharges + (dashRechargeTimer / ShipDashRechargeTime ())) / ShipDashChargeQuantity ();
		if(GuiController.report != null)
		{
			GuiController.report.ReportBoost(dashfill);
		}
		// The stun lasts while stunTime stays positive; the flag is cleared on the first call
		// after stunTime drops to zero or below.
		if (stunTime > 0) {
			stunTime -= Time.deltaTime;
			isStunned = true;
		} else if (isStunned) {
			isStunned = false;
		}
	}

	public bool DashCharge()
	{
		if (dashCharges > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Expects DashCharge() to have returned true, since the count is decremented without a lower
	/// bound. GuiController.report must be set.
	/// </summary>
	public void UseDashCharge()
	{
		dashCharges --;
		GuiController.report.ReportBoostChargeAvailable (dashCharges);
	}
	
	/// <summary>
	/// Restores the four save files independently. A missing file is skipped, and any exception
	/// while deserializing or casting, including a type rejected by SaveBinder, leaves that file's
	/// values untouched. Level, hardpoint and subsystem entries are matched by tag or location
	/// against the existing inspector arrays: saved entries with no match are ignored, and
	/// inspector entries with no saved match keep their values. Cached stats are not reset here;
	/// NewGame clears them before a run uses them.
	/// </summary>
	public void Load()
	{
		if (System.IO.File.Exists(savepath + "/PStats.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveBinder();
			FileStream file = File.Open (savepath + "/PStats.dat", FileMode.Open);
			ControlState cs = null;
			// The cast sits inside the try, so a file holding some other type is treated like a
			// corrupt one.
			try{
				cs = (ControlState)bf.Deserialize(file);
			}
			catch(System.Exception){
				cs = null;
			}
			file.Close ();
			if (cs != null) {
				Debug.Log ("Loaded");
				Resources = cs.resources;
				deathPulseLevel = cs.deathPulseLevel;
				deployableTurretLevel = cs.deployableTurretLevel;
				shotGunLevel = cs.shotGunLevel;
				cloakLevel = cs.cloakLevel;
				mineLevel = cs.mineLevel;
				BlackHoleGeneratorLevel = cs.BlackHoleGeneratorLevel;
				MothershipStrikeLevel = cs.MothershipStrikeLevel;
				PointDefenseLevel = cs.PointDefenseLevel;
				dashLevel = cs.dashLevel;
				powerLevel = cs.powerLevel;
				shieldLevel = cs.shieldLevel;
				hullLevel = cs.hullLevel;
				cargoLevel = cs.cargoLevel;
				turretLevel = cs.turretLevel;
				currentLevel = cs.currentLevel;
				totalResourcesMine = cs.totalResourcesMined;
				enemiesKilled = cs.totalEnemiesKilled;
				musicEnabled = cs.musicEnabled;
				textSpeed = cs.textSpeed;
				subSystemLayout = cs.layout;
				RepairLevel = cs.repairLevel;
				BatteryLevel = cs.batteryLevel;
				OneMillionRUPacksConsumed = cs.onemillionrupacksconsumed;
				FiveMillionRUPacksConsumed = cs.fivemillionrupacksconsumed;
				TenMillionRUPacksConsumed = cs.tenmillionrupacksconsumed;
				controlscheme = cs.controlScheme;
			}
		}

		if (System.IO.File.Exists (savepath + "/LevelD.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveBinder();
			FileStream file = File.Open (savepath + "/LevelD.dat", FileMode.Open);
			LevelState[] loadata = null;
			try{
				loadata = (LevelState[])bf.Deserialize(file);
			}
			catch(System.Exception){
				loadata = null;
			}
			file.Close ();
			if (loadata != null) {
				for (int i = 0; i < loadata.Length; i ++) {
					// A null result means the saved tag is not in levelData, and that saved entry
					// is dropped.
					LevelData ld = control.FindLevelDataByTag (loadata [i].tag);
					if (ld != null) {
						LevelState ls = loadata[i];
						ld.leveltag = ls.tag;
						ld.easyAsteroids = ls.easyAsteroids;
						ld.finishedLevel = ls.finishedLevel; 
						ld.purchased = ls.purchased;
						ld.resourcesCollected = ls.resourcesCollected;
						ld.unlocked = ls.unlocked;
					}
				}
			}
		}

		if (System.IO.File.Exists (savepath + "/HardpointD.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveBinder();
			FileStream file = File.Open (savepath + "/HardpointD.dat", FileMode.Open);
			HardpointState[] loadata = null;
			try{
				loadata = (HardpointState[])bf.Deserialize(file);
			}
			catch(System.Exception){
				loadata = null;
			}
			file.Close ();
			if (loadata != null) {
				for (int i = 0; i < loadata.Length; i ++) {
					HardpointData hd = control.GetHardpointData (loadata[i].hardpointTag);
					if (hd != null) {
						hd.currentWeaponType = loadata[i].currentWeapon;
					} 
				}
			}

		}

		if (System.IO.File.Exists (savepath + "/SubSystemD.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveBinder();
			FileStream file = File.Open (savepath + "/SubSystemD.dat", FileMode.Open);
			SubSystemState[] loadata = null;
			try{
				loadata = (SubSystemState[])bf.Deserialize(file);
			}
			catch(System.Exception){
				loadata = null;
			}
			file.Close ();
			if (loadata != null) {
				for (int i = 0; i < loadata.Length; i ++) {
					// Slots are matched by location, so a saved subsystem returns to the same slot
					// regardless of array order.
					SubSystemData ssd = control.GetSubSystemData (loadata[i].systemlocation);
					if (ssd != null) {
						ssd.subSystemType = loadata[i].systemtype;
					} 
				}
			}
		}
	}
	
	/// <summary>
	/// Resets every cached ship stat to zero so the next getter call recomputes it from the current
	/// levels and LootboxController bonuses. It is needed after SetUpgradeLevel or any bonus
	/// change.
	/// </summary>
	public void ClearUpgradeCalculations()
	{
		shipSpeed = 0f;
		shipTurn = 0f;
		shipHealth = 0f;
		shipShield = 0f;
		shipCargo = 0f;
		shipFuel = 0f;
		shipDashForce = 0f;
		shipHealthRechargeRate = 0f;
		shipShieldRechargeRate = 0f;
		dashRechargeTime = 0f;
	}

	/// <summary>
	/// Does the same for the three cached death-pulse values; it is needed after deathPulseLevel
	/// changes.
	/// </summary>
	public void ClearSubSystemCalculations()
	{
		deathPulseDamage = 0f;
		deathPulseFuelUsage = 0f;
		deathPulseTime = 0f;
	}

	/// <summary>
	/// Computes baseSpeed + hull addition + power addition × ShipForwardSpeed bonus; by operator
	/// precedence, only the power term is scaled. For example, baseSpeed 100, hullLevel 1 (177),
	/// powerLevel 2 (344) and bonus 1.5 give 100 + 177 + 516 = 793.
	/// </summary>
	public float ShipSpeed()
	{

			if (shipSpeed == 0f) {
				shipSpeed = baseSpeed + UpgradeStats.thrusterHullUpgradeAddition [hullLevel] + UpgradeStats.thrusterPowerUpgradeAddition [powerLevel] * LootboxController.instance.GetBonusValue (LootboxBonusType.ShipForwardSpeed);
			}

		return shipSpeed;
	}

	public float ShipTurn()
	{
		// Scales the whole base turning speed by the ShipTurnSpeed bonus; no upgrade table feeds
		// this stat.
		if (shipTurn == 0f) {
			shipTurn = baseTurningSpeed  * LootboxController.instance.GetBonusValue (LootboxBonusType.ShipTurnSpeed);
		}
		return shipTurn;
	}
	
	public float ShipHealth()
	{
		// Only the alloy addition is scaled by the HullHealth bonus. For example, baseHealth 500
		// with hullLevel 2 (2000) and bonus 1.2 gives 500 + 2400 = 2900.
		if (shipHealth == 0f) {
			shipHealth = baseHealth + UpgradeStats.hullExperimentalAlloy [hullLevel] * LootboxController.instance.GetBonusValue (LootboxBonusType.HullHealth);
		}
		return shipHealth;
	}
	
	public float ShipHealthRechargeRate()
	{
		return shipHealthRechargeRate;
	}
	
	public float ShipShield()
	{
		// Follows the same pattern: baseShield plus the matter-repulsor entry for shieldLevel
		// times the ShieldHealth bonus.
		if (shipShield == 0f) {
			shipShield = baseShield + UpgradeStats.shieldMatterRepulsor [shieldLevel] * LootboxController.instance.GetBonusValue (LootboxBonusType.ShieldHealth);
		}
		return shipShield;
	}
	
	public float ShipShieldRechargeRate()
	{
		// Has no base term: the rate is the shieldRechargeModule entry times the
		// ShieldRegeneration bonus, so level 0 with bonus 1 gives 0.2.
		if (shipShieldRechargeRate == 0f) {
			shipShieldRechargeRate = UpgradeStats.shieldRechargeModule [shieldLevel] * LootboxController.instance.GetBonusValue(LootboxBonusType.ShieldRegeneration);
		}
		return shipShieldRechargeRate;
	}
	
	public float ShipCargo()
	{
		// baseCargo plus the expansion entry for cargoLevel times the CargoholdSize bonus.
		if (shipCargo == 0f) {
			shipCargo = baseCargo + UpgradeStats.cargoStorageExpansionModule [cargoLevel] * LootboxController.instance.GetBonusValue(LootboxBonusType.CargoholdSize);
		}
		return shipCargo;
	}
	
	public float ShipFuel()
	{
		// Fuel capacity is indexed by powerLevel: baseFuel plus fuelTank[powerLevel] times the
		// PowercoreSize bonus.
		if (shipFuel == 0f) {
			shipFuel = baseFuel + UpgradeStats.fuelTank [powerLevel] * LootboxController.instance.GetBonusValue(LootboxBonusType.PowercoreSize);
		}
		return shipFuel;
	}
	
	/// <summary>
	/// Read straight from the table on every call, with no cache and no bonus.
	/// </summary>
	public float ShipDashForce()
	{
			return UpgradeStats.dashForce [dashLevel];
	}
	
	public float ShipDashRechargeTime()
	{
		// The bonus divides the table time, so a BoostRegeneration bonus of 1.5 turns 3.33 s into
		// about 2.22 s.
		if (dashRechargeTime == 0f) {
			dashRechargeTime = UpgradeStats.dashRechargeTime [dashLevel] / LootboxController.instance.GetBonusValue(LootboxBonusType.BoostRegeneration);
		}
		return dashRechargeTime;
	}
	
	/// <summary>
	/// The maximum that IncrementTimers refills to, and also the divisor for the boost fill.
	/// </summary>
	public int ShipDashChargeQuantity()
	{
		return UpgradeStats.dashChargeQuantity [dashLevel];
	}
	
	public float ShipDashFuelUsage()
	{
		return UpgradeStats.dashFuelUsage [dashLevel];
	}
	
	public float MiningLaserDamage (float damage)
	{
		float result = damage;

		return result;
	}
	
	public float ResourceMultiplier()
	{
		return 1f;
	}
	
	public float TractorPullForce()
	{
		return 0f;
	}
	
	public float TractorAutoPullDistance ()
	{
		return 3;
	}

	/// <summary>
	/// Returns the first objective with the category, or null without logging;
	/// GetLootboxObjectiveByType does the same but logs a miss.
	/// </summary>
	public LootboxObjective GetLootboxCategoryByType(LootboxCategory category)
	{
		for (int i = 0; i < lootboxObjectiveValues.Length; i ++) {
			if (lootboxObjectiveValues[i].category == category) {
				return lootboxObjectiveValues[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the award for the next level-up: levelUpValue plus levelUpBonusValue for each level
	/// already reached. It returns 0 once the level reaches the length of objectiveValues or when
	/// the category has no entry. For example, levelUpValue 10, bonus 5, level 2 and five objective
	/// values give 10 + 5 × 2 = 20. The local currentLevel hides the string field of the same name.
	/// </summary>
	public int CategoryLevelupAwardPoints(LootboxCategory category)
	{
		int currentLevel = LootboxController.instance.GetCategoryLevel(category);
		for (int i = 0; i < lootboxObjectiveValues.Length; i ++) {
			if (lootboxObjectiveValues[i].category == category) {
				if (lootboxObjectiveValues[i].objectiveValues.Length > currentLevel) {
					return lootboxObjectiveValues [i].levelUpValue + (lootboxObjectiveValues [i].levelUpBonusValue * currentLevel);
				} else {
					return 0;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the target count for the current level, or 0 once every level is done; for example,
	/// objectiveValues {5, 10, 20} at level 1 gives 10. The category must exist in
	/// lootboxObjectiveValues, because the lookup result is dereferenced without a null check.
	/// </summary>
	public int CategoryLevelUpQuantityRequired(LootboxCategory category)
	{
		LootboxObjective lo = GetLootboxCategoryByType (category);
		int currentLevel = LootboxController.instance.GetCategoryLevel (category);
		if (currentLevel >= lo.objectiveValues.Length) {
			return 0;
		}
		return lo.objectiveValues [currentLevel];
	}
	
	/// <summary>
	/// Returns the threshold of the level just completed: 0 at level 0, and objectiveValues[1] at
	/// level 2. The category must exist here too.
	/// </summary>
	public int CategoryLevelUpPreviousQuantityRequired(LootboxCategory category)
	{
		LootboxObjective lo = GetLootboxCategoryByType (category);
		int currentLevel = LootboxController.instance.GetCategoryLevel (category);
		if (currentLevel == 0) {
			return 0;
		}
		return lo.objectiveValues [currentLevel - 1];
	}
	
	/// <summary>
	/// Falls back to the literal "Error" when no bonus of that type is configured.
	/// </summary>
	public string LootboxBonusDescriptiveNameByBonusType (LootboxBonusType btype)
	{
		for(int i = 0 ; i < lootboxBonusValues.Length; i ++)
		{
			if(lootboxBonusValues[i].bonusType == btype)
			{
				return lootboxBonusValues[i].name;
			}
		}
		return "Error";
	}

	public LootboxBonus GetLooboxBonusByType (LootboxBonusType lbbonustype)
	{
		for (int i = 0; i < lootboxBonusValues.Length; i ++)
		{
			if (lootboxBonusValues[i].bonusType == lbbonustype)
			{
				return lootboxBonusValues[i];
			}
		}
		return null;
	}

	public LootboxObjective GetLootboxObjectiveByType(LootboxCategory lbctype)
	{
		for(int i = 0; i < lootboxObjectiveValues.Length; i ++)
		{
			if(lootboxObjectiveValues[i].category == lbctype)
			{
				return lootboxObjectiveValues[i];
			}
		}
		Debug.Log ("No data available for category type " + ((int)lbctype));
		return null;
	}

    /// <summary>
    /// Counts any level at or above the requested one as bought. Types that UpgradeLevel does not
    /// list return -1 and so never count.
    /// </summary>
    public bool UpgradeBought(SystemUpgradeType upgradeType, int level)
    {
        if (UpgradeLevel(upgradeType) >= level)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when an UpgradeHolder exists for exactly this type and level and every
    /// prerequisite is already bought; an empty prerequisite list passes. Cost and whether this
    /// level is already owned are not checked here.
    /// </summary>
    public bool UpgradeCanBeBought(SystemUpgradeType upgradeType, int level)
    {
        UpgradeHolder uh = GetUpgradeData(upgradeType, level);
        if (uh != null)
        {
            bool iscanbebought = true;
            foreach (UpgradeItem ui in uh.prerequisites)
            {
                if (!UpgradeBought(ui.upgradeItem, ui.level))
                {
                    return false;
                }
            }
            if (iscanbebought)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Matches type and level together, whereas GetUpgradeHolder ignores level.
	/// </summary>
	public UpgradeHolder GetUpgradeData(SystemUpgradeType upgradeType, int level)
	{
		foreach (UpgradeHolder uh in systemUpgrades) 
		{
			if ((uh.upgradeType == upgradeType) && (uh.level == level)) 
			{
				return uh;
			}
		}
		return null;
	}

	/// <summary>
	/// Upgrade types without a case fall through to -1.
	/// </summary>
	public int UpgradeLevel(SystemUpgradeType upgradeType)
	{
		switch (upgradeType) {
		case SystemUpgradeType.Shotgun:
			return shotGunLevel;
		case SystemUpgradeType.Mines:
			return mineLevel;
		case SystemUpgradeType.PointDefense:
			return PointDefenseLevel;
		case SystemUpgradeType.Deployable:
			return deployableTurretLevel;
		case SystemUpgradeType.DeathPulse:
			return deathPulseLevel;
		case SystemUpgradeType.Power:
			return powerLevel;
		case SystemUpgradeType.Turret:
			return turretLevel;
		case SystemUpgradeType.MothershipStrike:
			return MothershipStrikeLevel;
		case SystemUpgradeType.Shield:
			return shieldLevel;
		case SystemUpgradeType.Hull:
			return hullLevel;
		case SystemUpgradeType.Cargo:
			return cargoLevel;
		case SystemUpgradeType.Boost:
			return dashLevel;
		case SystemUpgradeType.Cloak:
			return cloakLevel;
		case SystemUpgradeType.Blackhole:
			return BlackHoleGeneratorLevel;
		case SystemUpgradeType.Repair:
			return RepairLevel;
		case SystemUpgradeType.Battery:
			return BatteryLevel;
		}
		return -1;
	}

	/// <summary>
	/// Changes only the level field. Cached stats keep their old values until
	/// ClearUpgradeCalculations runs, nothing is saved until Save, and types without a case are
	/// ignored.
	/// </summary>
	public void SetUpgradeLevel (SystemUpgradeType upgradeType, int level)
	{
		switch (upgradeType) {
		case SystemUpgradeType.Shotgun:
			shotGunLevel = level;
			break;
		case SystemUpgradeType.Mines:
			mineLevel = level;
			break;
		case SystemUpgradeType.PointDefense:
			PointDefenseLevel = level;
			break;
		case SystemUpgradeType.Deployable:
			deployableTurretLevel = level;
			break;
		case SystemUpgradeType.DeathPulse:
			deathPulseLevel = level;
			break;
		case SystemUpgradeType.Power:
			powerLevel = level;
			break;
		case SystemUpgradeType.Turret:
			turretLevel = level;
			break;
		case SystemUpgradeType.MothershipStrike:
			MothershipStrikeLevel = level;
			break;
		case SystemUpgradeType.Shield:
			shieldLevel = level;
			break;
		case SystemUpgradeType.Hull:
			hullLevel = level;
			break;
		case SystemUpgradeType.Cargo:
			cargoLevel = level;
			break;
		case SystemUpgradeType.Boost:
			dashLevel = level;
			break;
		case SystemUpgradeType.Cloak:
			cloakLevel = level;
			break;
		case SystemUpgradeType.Blackhole:
			BlackHoleGeneratorLevel = level;
			break;
		case SystemUpgradeType.Repair:
			RepairLevel = level;
			break;
		case SystemUpgradeType.Battery:
			BatteryLevel = level;
			break;
		}
	}

	/// <summary>
	/// The first holder for the weapon decides the result; a weapon with no holder reads as locked.
	/// </summary>
	public bool IsWeaponUnlocked(WeaponType wt)
	{
		foreach(WeaponUpgradeHolder wuh in weaponUpgrades)
		{
			if(wuh.weapType == wt)
			{
				return wuh.isUnlocked();
			}
		}
		return false;
	}

	public WeaponUpgradeHolder GetWeaponUpgradeData(WeaponType wt)
	{
		foreach(WeaponUpgradeHolder wuh in weaponUpgrades)
		{
			if(wuh.weapType == wt)
			{
				return wuh;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first holder of the type whatever its level, so the result depends on the order
	/// of systemUpgrades.
	/// </summary>
	public UpgradeHolder GetUpgradeHolder(SystemUpgradeType tag)
	{
		foreach (UpgradeHolder uh in systemUpgrades) {
			if (uh.upgradeType == tag)
				return uh;
		}
		return null;
	}

	/// <summary>
	/// Only strictly positive fuel counts.
	/// </summary>
	public bool HasFuel()
	{
		if (gameFuel > 0) {
			return true;
		}
		return false;
	}

	public bool IsHardpointUnlocked(string tag)
	{
		foreach (HardpointData hd in hardPoints)
		{
			if(hd.hardpointtag == tag)
			{
				return hd.unlocked; 
			}
		}
		return false;
	}

	/// <summary>
	/// Compares tags with Equals on each entry's tag; Load uses this lookup, so every hardpoint
	/// needs a non-null tag.
	/// </summary>
	public HardpointData GetHardpointData(string tag)
	{
		foreach (HardpointData hd in hardPoints)
		{
			if(hd.hardpointtag.Equals(tag))
			{
				return hd;
			}
		}
		return null;
	}

	public HardpointData GetHardpointData(HardpointLocation pointLocation)
	{
		foreach (HardpointData hd in hardPoints)
		{
			if(hd.location == pointLocation)
			{
				return hd;
			}
		}
		return null;
	}

	/// <summary>
	/// Slots that are empty or not found report SubSystemType.Nothing.
	/// </summary>
	public SubSystemType GetSubSystemTypeAtLocation (SubSystemLocation subloc)
	{
		foreach(SubSystemData ssd in subSystemData)
		{
			if(ssd.subSystemLocation == subloc)
			{
				return ssd.subSystemType;
			}
		}
		return SubSystemType.Nothing;
	}

	public SubSystemData GetSubSystemData (SubSystemLocation subloc)
	{
		foreach(SubSystemData ssd in subSystemData)
		{
			if(ssd.subSystemLocation == subloc)
			{
				return ssd;
			}
		}
		return null;
	}

	/// <summary>
	/// True if any slot already holds the type.
	/// </summary>
	public bool IsSubSystemAlreadyInstalled(SubSystemType type)
	{
		foreach(SubSystemData ssd in subSystemData)
		{
			if(ssd.subSystemType == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Finds the holder whose level equals the subsystem's current level, so at level 0 it returns
	/// something only if a level-0 entry exists.
	/// </summary>
	public SubSystemUpgradeHolder GetCurrentSubSystemUpgradeData(SubSystemType sst)
	{

		int level = CurrentSubSystemLevel (sst);
		foreach (SubSystemUpgradeHolder ssh in subSystemUpgrades) {
			if(ssh.subSystem == sst && ssh.level == level)
			{
				return ssh;
			}
		}
		return null;
	}

	/// <summary>
	/// Looks one level ahead and returns null when subSystemUpgrades has no entry for the next
	/// level.
	/// </summary>
	public SubSystemUpgradeHolder GetUpgradedSubSystemUpgradeData(SubSystemType sst)
	{
		int level = CurrentSubSystemLevel (sst) + 1;
		foreach (SubSystemUpgradeHolder ssh in subSystemUpgrades) {
			if(ssh.subSystem == sst && ssh.level == level)
			{
				return ssh;
			}
		}
		return null;
	}

	/// <summary>
	/// Maps a subsystem type to its level field; types without a case, such as Nothing, give 0.
	/// </summary>
	private int CurrentSubSystemLevel(SubSystemType sst)
	{
		int result = 0;
		switch (sst) {
		case SubSystemType.Cloak:
			result = cloakLevel;
			break;
		case SubSystemType.DeathPulse:
			result = deathPulseLevel;
			break;
		case SubSystemType.DeployableTurret:
			result = deployableTurretLevel;
			break;
		case SubSystemType.Mine:
			result = mineLevel;
			break;
		case SubSystemType.Shotgun:
			result = shotGunLevel;
			break;
		case SubSystemType.BlackHoleGenerator:
			result = BlackHoleGeneratorLevel;
			break;
		case SubSystemType.MothershipStrike:
			result = MothershipStrikeLevel;
			break;
		case SubSystemType.PointDefense:
			result = PointDefenseLevel;
			break;
		case SubSystemType.Repair:
			result = RepairLevel;
			break;
		case SubSystemType.Battery:
			result = BatteryLevel;
			break;
		}
		return result;
	}

	/// <summary>
	/// Raises the level by exactly one with no upper bound, so the tables read by that subsystem's
	/// accessors must be long enough for the new level. Death-pulse values stay cached until
	/// ClearSubSystemCalculations runs, and types without a case change nothing.
	/// </summary>
	public void UpgradeSubsystemLevel(SubSystemType sst)
	{
		int level = CurrentSubSystemLevel (sst);
		level ++;
		switch (sst) {
		case SubSystemType.Cloak:
			cloakLevel = level;
			break;
		case SubSystemType.DeathPulse:
			deathPulseLevel = level;
			break;
		case SubSystemType.DeployableTurret:
			deployableTurretLevel = level;
			break;
		case SubSystemType.Mine:
			mineLevel = level;
			break;
		case SubSystemType.Shotgun:
			shotGunLevel = level;
			break;
		case SubSystemType.BlackHoleGenerator:
			BlackHoleGeneratorLevel = level;
			break;
		case SubSystemType.MothershipStrike:
			MothershipStrikeLevel = level;
			break;
		case SubSystemType.PointDefense:
			PointDefenseLevel = level;
			break;
		case SubSystemType.Repair:
			RepairLevel = level;
			break;
		case SubSystemType.Battery:
			BatteryLevel = level;
			break;
		}
	}

	#region SubSystems

	/// <summary>
	/// Cached like the ship stats. At level 0 the table gives 0, so the value is reread on each
	/// call until the level rises.
	/// </summary>
	public float DeathPulseDamage ()
	{
		if (deathPulseDamage == 0f) {
			deathPulseDamage = UpgradeStats.deathPulseDamage [deathPulseLevel];
		}
		return deathPulseDamage;
	}

	public float DeathPulseFuelUsage ()
	{
		if (deathPulseFuelUsage == 0f) {
			deathPulseFuelUsage = UpgradeStats.deathPulseFuelUsage [deathPulseLevel];
		}
		return deathPulseFuelUsage;
	}

	public float DeathPulseTime ()
	{ 
		if (deathPulseTime == 0f) {
			deathPulseTime = UpgradeStats.deathPulseTime [deathPulseLevel];
		}
		return deathPulseTime;
	}

	/// <summary>
	/// Level 0 means the subsystem has not been bought; every Available method below uses the same
	/// test.
	/// </summary>
	public bool DeathPulseAvailable ()
	{ 
		if (deathPulseLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	public float DeployableTurretTime ()
	{ 
		// Reads straight from the table on each call with no cache or bonus, as do the other
		// subsystem accessors below.
		return UpgradeStats.deployableTurretTime [deployableTurretLevel];
	}

	public float DeployableTurretFuelUsage ()
	{ 
		return UpgradeStats.deployableTurretFuelUsage [deployableTurretLevel];
	}

	public float DeployableTurretEffectTime ()
	{ 
		return UpgradeStats.deployableTurretEffectTime [deployableTurretLevel];
	}

	public bool DeployableTurretAvailable ()
	{ 
		if (deployableTurretLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	public float ShotgunTime ()
	{ 
			return UpgradeStats.shotgunTime [shotGunLevel];
	}

	public float ShotgunFuelUsage ()
	{ 
		return UpgradeStats.shotgunFuelUsage [shotGunLevel];
	}

	public bool ShotgunAvailable ()
	{ 
		if (shotGunLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	public float CloakTime ()
	{ 
		return UpgradeStats.cloakTime [cloakLevel];
	}

	public float CloakAbilityTime ()
	{
		return UpgradeStats.cloakAbilityTime [cloakLevel];
	}

	public float CloakFuelUsage ()
	{ 
		return UpgradeStats.cloakFuelUsage [cloakLevel];
	}

	public bool CloakAvailable ()
	{ 
		if (cloakLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	public float RepairTime ()
	{ 
		return UpgradeStats.repairTime[RepairLevel];
	}

	public float RepairValue ()
	{ 
		return UpgradeStats.repairValue [RepairLevel];
	}

	public float RepairFuelUsage ()
	{ 
		return UpgradeStats.repairFuelUsage[RepairLevel];
	}

	public bool RepairAvailable ()
	{ 
		if (RepairLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	public float BatteryTime ()
	{ 
		return UpgradeStats.batteryTime[BatteryLevel];
	}

	public float BatteryValue ()
	{ 
		return UpgradeStats.batteryValue [BatteryLevel];
	}

	public float BatteryFuelUsage ()
	{ 
		return UpgradeStats.batteryFuelUsage[BatteryLevel];
	}

	public bool BatteryAvailable ()
	{ 
		if (BatteryLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	public float MineTime ()
	{ 
		return UpgradeStats.mineTime [mineLevel];
	}

	public float MineFuelUsage ()
	{ 
		return UpgradeStats.mineFuelUsage [mineLevel];
	}

	public bool MineAvailable ()
	{ 
		if (mineLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	public int MothershipStrikeQuantity ()
	{ 
		return UpgradeStats.mothershipStrikeQuantity [MothershipStrikeLevel];
	}

	public float MothershipStrikeTime ()
	{ 
		return UpgradeStats.mothershipStrikeTime [MothershipStrikeLevel];
	}

	public float MothershipStrikeFuelUsage ()
	{ 
		return UpgradeStats.mothershipStrikeFuel [MothershipStrikeLevel];
	}

	public float MothershipStrikeTimeBetweenLaunch ()
	{
		return UpgradeStats.mothershipStrikeTimeBetween [MothershipStrikeLevel];
	}

	public bool MothershipStrikeAvailable ()
	{ 
		if (MothershipStrikeLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	public float MothershipStrikeDamage ()
	{ 
		if (MothershipStrikeLevel == 0) {
			return 0;
		} else {
			return UpgradeStats.mothershipStrikeDamage [MothershipStrikeLevel];
		}
	}

	public bool PointDefenseAvailable ()
	{ 
		bool availablestate = false;
		if (PointDefenseLevel == 0) {
			availablestate = false;
		} else {
			availablestate = true;
		}
		return availablestate;
	}

	public float PointDefenseLifeTime ()
	{ 
		return UpgradeStats.pointDefenseLifeTime [PointDefenseLevel];
	}

	public float PointDefenseTime ()
	{
		return UpgradeStats.pointDefenseTime [PointDefenseLevel];
	}

	public float PointDefenseDistance ()
	{
		return UpgradeStats.pointDefenseDistance [PointDefenseLevel];
	}

	public float PointDefenseFuel ()
	{
		return UpgradeStats.pointDefenseFuel [PointDefenseLevel];
	}

	public float PointDefenseCooldown ()
	{
		return UpgradeStats.pointDefenseCoolDown [PointDefenseLevel];
	}

	public float BlackHoleTime ()
	{
		return UpgradeStats.blackholeTime [BlackHoleGeneratorLevel];
	}

	public float BlackHoleFuelUsage ()
	{
		return UpgradeStats.blackholeFuelUsage [BlackHoleGeneratorLevel];
	}

	public float BlackHolePullDistance ()
	{
		return UpgradeStats.blackholePullDistance [BlackHoleGeneratorLevel];
	}

	public float BlackHolePullForce ()
	{
		return UpgradeStats.blackholePullForce [BlackHoleGeneratorLevel];
	}

	public float BlackHoleDamageDistance ()
	{
		return UpgradeStats.blackholeDamageDistance [BlackHoleGeneratorLevel];
	}

	public float BlackHoleDamage ()
	{
		return UpgradeStats.blackholeDamage [BlackHoleGeneratorLevel];
	}

	public float BlackHoleCooldownTime ()
	{
		return UpgradeStats.blackholeCooldownTime [BlackHoleGeneratorLevel];
	}

	public bool BlackHoleAvailable ()
	{ 
		if (BlackHoleGeneratorLevel == 0) {
			return false;
		} else {
			return true;
		}
	}

	#endregion

	
	/// <summary>
	/// Uses long arithmetic on Resources. With 500 banked, an amount of 600 gives -100 and fails,
	/// while exactly 500 passes. A negative amount always passes.
	/// </summary>
	public bool IsValidPurchase(int amount)
	{
		if ((Resources - amount) < 0) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Checks and deducts in one step, so callers need not call IsValidPurchase first. The change
	/// is not saved until Save runs.
	/// </summary>
	public bool DeductPurchase(int amount)
	{
		if ((Resources - amount) >= 0) {
			Resources = Resources - amount;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Sales only add to Resources; other income also counts toward totalResourcesMine and is
	/// reported to LootboxController.
	/// </summary>
	public void AddResources(int amount, bool sale)
	{
		Resources = Resources + amount;
        if (!sale)
        {
            totalResourcesMine += amount;
            LootboxController.instance.AddResources(amount);
        }
	}
	
	/// <summary>
	/// Returns the first entry whose leveltag equals the tag under ordinal string comparison, or
	/// null.
	/// </summary>
	public LevelData FindLevelDataByTag(string tag)
	{
		foreach (LevelData ld in levelData) {
			if(ld.leveltag == tag)
			{
				return ld;
			}
		}
		return null;
	}

	public void CheckLevel()
	{

	}

	/// <summary>
	/// An unknown tag reads as locked, the same result as a level that exists but is locked.
	/// </summary>
	public bool IsLevelUnlocked(string tag)
	{
		foreach (LevelData ld in levelData) {
			if(ld.leveltag == tag)
				return ld.unlocked;
		}
		return false;
	}

	/// <summary>
	/// An unknown tag reads as not finished.
	/// </summary>
	public bool IsLevelFinished(string tag)
	{
		foreach (LevelData ld in levelData) {
			if(ld.leveltag == tag)
				return ld.finishedLevel;
		}
		return false;
	}

}
