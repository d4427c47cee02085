/*
 * Keeps the player's loot box economy as a single persistent object: it counts boxes owned and
 * opened, turns gameplay objective progress into points that earn free boxes, and rolls each
 * opened box into a permanent percentage bonus. Gameplay calls such as AddScoutKill raise a
 * category score, and CheckValue then passes through AddPoints and CheckLootboxAward to
 * RewardLootbox. OpenBox draws a weighted bonus type and value through Rollbox and GetRollInfo.
 * Android billing callbacks consume purchases and grant premium boxes or resources. State is held
 * in dictionaries that Awake builds from ShipController.control data before Load overwrites them.
 * Save writes the state back as four binary files.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Specialized;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Awake needs ShipController.control to be set already, because the objective, bonus and level
/// dictionaries are built from its data.
/// </summary>
public class LootboxController : MonoBehaviour {
	private int freeLootBoxes;
	private int premiumLootBoxes;
	private int freeLootBoxesOpened;
	private int premiumLootBoxesOpened;
	private int eliteLootboxesOpened;
	private int lootboxesPurchased;
	private int lootboxesAwarded;
	/// <summary>
	/// Points carried toward the next free box; CheckLootboxAward subtracts each box's cost and
	/// keeps the remainder here.
	/// </summary>
	private int lootboxPoints;
	private int OneMillionRUPack;
	private int FiveMillionRUPack;
	private int TenMillionRUPack;
	/// <summary>
	/// Free non-elite opens since the last elite free box; it raises the free roll ceiling. Save
	/// does not write it, so it starts at zero each time the object is created.
	/// </summary>
	private int lowTierFreeLootboxesOpened;
	public int basePointsRequired = 1000; //The base amount of points needed to qualify for free lootbox.
	public int extraPointsRequiredPerLevel = 100;//How many points do you need per unrewarded lootbox.
	public float bonusChanceForSelectionPercentage = 0.5f; // Percentage of the base chance of this being awarded that can be added by banking box. (0.55 == 55%).
	/// <summary>
	/// Set by the first Awake; the static billing callbacks reach the controller through this
	/// field.
	/// </summary>
	public static LootboxController instance;
	/// <summary>
	/// Entries are matched to store products by ID; their Title, Price and Description are filled
	/// when product details arrive.
	/// </summary>
	public PurchaseData[] purchaseData;
	/// <summary>
	/// The three lastOpened fields describe the most recent Rollbox result and are read back
	/// through OpenedWasEliteBox, OpenedBonusType and OpenedBonusValue.
	/// </summary>
	private bool lastOpenedWasEliteBox;
	private LootboxBonusType lastOpenedBonusType;
	private float lastOpenedValue;

	[Header("Free lootbox chance values")] //These work like clips in an ammobox. You have a chance to pull an item out, and if it's not what you want than you keep rolling until you get it, or give up and cash in.
	public float eliteBoxMinimumRollValue = 1; //Any roll below this is a small tier box that isn't valuable so much.
	public float lowTierFailBonus = 0.025f; //The catch up bonus for failing rolls on small tier boxes. To help prevent people getting stuck.

	Dictionary<LootboxCategory, LootboxObjectiveData> lootboxCategory;
	/// <summary>
	/// Each bonus is stored as a fraction, so a stored 0.15 stands for 15 of the maximumValue units
	/// that LootboxBonus data uses; GetRollInfo and Rollbox multiply by 100 to compare.
	/// </summary>
	Dictionary<LootboxBonusType, float> lootboxBonus;

	//Count what level you're on, the free loot boxes each level gives.
	Dictionary<string, int> levelLootboxEarned;


	public int LootboxesAvailable(){
		return freeLootBoxes + premiumLootBoxes;
	}
	public bool LootboxAvailableToOpen(){
		if(LootboxesAvailable() > 0)
			return true;
		return false;
	}
	public int LootboxesOpened(){
		return freeLootBoxesOpened + premiumLootBoxesOpened;
	}
	public int PremiumLootboxesOpened(){
		return premiumLootBoxesOpened;
	}
	public void PurchaseLootbox(string SKU){
		purchase(SKU);
	}
	/// <summary>
	/// Calculates the points required for the next free lootbox.
	/// </summary>
	/// <returns>Points required.</returns>
	public int PointsRequiredForLootbox(){
		// Cost grows by one step per box already awarded: with 1000 base, 100 per level and 3
		// boxes awarded, the next costs 1300.
		return basePointsRequired + extraPointsRequiredPerLevel*lootboxesAwarded;
	}
	public int LootboxPoints(){
		return lootboxPoints;
	}
	public int OneMillionRUPacksBought() { return OneMillionRUPack; }
	public int FiveMillionRUPacksBought() { return FiveMillionRUPack; }
	public int TenMillionRUPacksBought() { return TenMillionRUPack; }

	/// <summary>
	/// Ranks categories by how close each is to its next objective, as currentScore divided by the
	/// threshold at currentLevel. Scores of 30 of 40 and 9 of 10 give 0.75 and 0.9. The result is
	/// ordered best first and maps each category to that threshold.
	/// </summary>
	public OrderedDictionary TopTwoCategories() {
		OrderedDictionary retD = new OrderedDictionary();
		LootboxObjectiveData d;
		LootboxObjective lo;

		LootboxCategory best = LootboxCategory.ResourcesMined;
		float bestValue = 0;
		int costOfBest = 0;
		LootboxCategory secondBest = LootboxCategory.ResourcesMined;
		float secondValue = 0;
		int costOfSecond = 0;

		float tmpValue = 0;

		// Casting the index to LootboxCategory assumes the enum's values run from 0 to count-1.
		for (int i = 0; i < Enum.GetValues (typeof(LootboxCategory)).Length; i++) {
			d = lootboxCategory [(LootboxCategory)i];
			for (int j = 0; j < ShipController.control.lootboxObjectiveValues.Length; j++) {
				lo = ShipController.control.lootboxObjectiveValues [j];
				if ((int)lo.category == i) {
					// A category that has passed every objective level has no next threshold and
					// is left out of the ranking.
					if (d.currentLevel < lo.objectiveValues.Length) {
						tmpValue = (float)d.currentScore / lo.objectiveValues [d.currentLevel];
						// When a new best appears, the old best moves down to second, so the two
						// slots stay ordered.
						if (bestValue < tmpValue) {
							secondBest = best;
							secondValue = bestValue;
							costOfSecond = costOfBest;

							best = lo.category;
							bestValue = tmpValue;
							costOfBest = lo.objectiveValues [d.currentLevel];

						} else if (secondValue < tmpValue) {
							secondBest = lo.category;
							secondValue = tmpValue;
							costOfSecond = lo.objectiveValues [d.currentLevel];
						}
					}
					// Only the first objective entry for a category is used; the search moves on
					// to the next category after it.
					break;
				}

			}
		}

		// If no category has a ratio above zero, both slots keep ResourcesMined with cost 0. The
		// equality check then keeps the dictionary to one entry, because adding the same key twice
		// would throw.
		retD.Add (best, costOfBest);
		if (best != secondBest)
			retD.Add (secondBest, costOfSecond);

		return retD;
	}
	public int GetCategoryScore(LootboxCategory category){
		return lootboxCategory [category].currentScore;
	}
	public int GetCategoryLevel(LootboxCategory category){
		return lootboxCategory [category].currentLevel;
	}
	public float GetBonusScore(LootboxBonusType lbbt){
		return lootboxBonus [lbbt];
	}
	public float GetBonusValue(LootboxBonusType lbbt){
		// Returns the bonus as a multiplier: a stored 0.15 gives 1.15.
		return lootboxBonus [lbbt]+1;
	}
	void Awake(){
		if (instance == null)
			instance = this;
		// A duplicate created by a later scene load destroys itself, so only the first controller
		// survives and subscribes to billing events.
		if (instance != this) {
			Destroy(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);

			//Cycle through lootboxObjectiveData, and add it to the dictionary.
			lootboxCategory = new Dictionary<LootboxCategory, LootboxObjectiveData>();
			// Every category, bonus type and level tag gets a default entry before Load runs. Load
			// can then overwrite only what was saved, and later lookups by key find an entry.
			for (int i = 0; i < Enum.GetValues (typeof (LootboxCategory)).Length; i++) {
				LootboxObjectiveData d = new LootboxObjectiveData();
				d.link = ShipController.control.GetLootboxObjectiveByType ((LootboxCategory)i);

				lootboxCategory.Add ((LootboxCategory)i, d);
			}
			lootboxBonus = new Dictionary<LootboxBonusType, float> ();
			for (int j = 0; j < Enum.GetValues (typeof (LootboxBonusType)).Length; j++) {
				lootboxBonus.Add ((LootboxBonusType)j, 0);
			}

			levelLootboxEarned = new Dictionary<string, int> ();
			for (int k = 0; k < ShipController.control.levelData.Length; k++) {
				levelLootboxEarned.Add (ShipController.control.levelData [k].leveltag, 0);
			}


			// Loading comes before subscribing and connecting, so restored purchases processed in
			// the billing callbacks add to saved counts instead of being overwritten by them.
			Load ();
			AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchase;
			AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
			AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
			AndroidInAppPurchaseManager.Client.Connect();
		}
	}
	/// <summary>
	/// Reads four independent files. A missing file, or one that fails to deserialize, leaves the
	/// defaults from Awake for that part only. Every formatter is given SaveDataBinder, so a file
	/// holding any type outside its list throws, is caught, and is treated as absent.
	/// </summary>
	private void Load(){
		if (File.Exists (ShipController.control.savepath + "/lbcs.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open (ShipController.control.savepath + "/lbcs.dat", FileMode.Open);
			LootboxCategoryState[] data = null;
			try { 
				data = (LootboxCategoryState[])bf.Deserialize (file);
			} catch(System.Exception) {
				data = null;
			}
			file.Close ();
			if (data != null) {
				Debug.Log ("Loaded");
				for (int i = 0; i < data.Length; i++) {
					// The getter indexer is used here, so a saved category must already exist in
					// the dictionary built by Awake.
					lootboxCategory [data [i].category].currentLevel = data [i].currentLevel;
					lootboxCategory [data [i].category].currentScore = data [i].currentScore;
				}
			}
		}
		if(File.Exists(ShipController.control.savepath + "/lbs.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open(ShipController.control.savepath + "/lbs.dat", FileMode.Open);
			LootboxState data = null;
			try{ 
				data = (LootboxState)bf.Deserialize(file); 
			}catch(System.Exception){
				data = null;
			}
			file.Close();
			if(data != null){ 
				Debug.Log("Loaded");
				freeLootBoxes = data.lootBoxFreeToOpen;
				premiumLootBoxes = data.lootBoxPremiumToOpen;
				freeLootBoxesOpened = data.lootboxFreeOpened;
				premiumLootBoxesOpened = data.lootboxPremiumOpened;
				lootboxesPurchased = data.lootboxPurchased;
				lootboxesAwarded  = data.lootboxFreeAwarded;
				lootboxPoints = data.lootboxPoints;
				OneMillionRUPack = data.onemillionrupack;
				FiveMillionRUPack = data.fivemillionrupack;
				TenMillionRUPack = data.tenmillionrupack;
				eliteLootboxesOpened = data.elitelootboxesopened;
			}
		}

		if(File.Exists(ShipController.control.savepath + "/lbbs.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open(ShipController.control.savepath + "/lbbs.dat", FileMode.Open);
			LootboxBonusState[] data = null;
			try{ 
				data = (LootboxBonusState[])bf.Deserialize(file); 
			}catch(System.Exception){
				data = null;
			}
			file.Close();
			if(data != null){ 
				Debug.Log("Loaded");
				for (int i = 0; i < data.Length; i++) {
					// Assigning through the indexer adds the key if a saved bonus type was not
					// created in Awake, rather than throwing.
					lootboxBonus[data[i].bonusType] = data[i].bonusValue;
				}
			}
		}
		if(File.Exists(ShipController.control.savepath + "/lble.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open(ShipController.control.savepath + "/lble.dat", FileMode.Open);
			LootboxEarnedLevelState[] data = null;
			try{ 
				data = (LootboxEarnedLevelState[])bf.Deserialize(file); 
			}catch(System.Exception){
				data = null;
			}
			file.Close();
			if(data != null){ 
				Debug.Log("Loaded");
				for (int i = 0; i < data.Length; i++) {
					// A saved tag that is not in the current level data is added as a new key
					// here.
					levelLootboxEarned[data[i].leveltag] = data[i].quantity;
				}
			}
		}
	}
	/// <summary>
	/// Returns true is the lootbox is available to open.
	/// </summary>
	/// <returns><c>true</c>.</returns>
	public bool OpenBox(){
		float retValue = 0;
		LootboxBonusType validBox = Rollbox (ref retValue);

		Debug.Log("Returned OK");
		Debug.Log(validBox.ToString() + " " + retValue);

		if(retValue != 0){
			lootboxBonus[validBox]+=retValue/100;
			Save();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Opens one box, using premium boxes before free ones. It first decides whether the box is
	/// elite, then picks a bonus type by weight and rolls a value in that type's elite or trash
	/// range. The value is capped so the stored bonus cannot pass the type's maximum. With no boxes
	/// it returns AbyssGeneratorCooldownSpeed and sets returnValue to 0.
	/// </summary>
	private LootboxBonusType Rollbox(ref float returnValue){
		returnValue = 0;
		LootboxBonusType type = LootboxBonusType.AbyssGeneratorCooldownSpeed;
		if(LootboxesAvailable() > 0){
			float maximumRoll = 1;
			bool premiumBox = false;
			if (premiumLootBoxes > 0) { //Premium Box!
				maximumRoll = 8;
				premiumBox = true;
			} else {
				// The ceiling is computed before the counter is raised, so the first free box uses
				// 1.0. With lowTierFailBonus 0.025 and four misses, the ceiling becomes 1.1, and a
				// roll at or above 1 has about a 0.1/1.1 chance.
				maximumRoll = 1 + lowTierFailBonus * lowTierFreeLootboxesOpened;
				lowTierFreeLootboxesOpened++;

			}



			float rollResult = UnityEngine.Random.Range(0, maximumRoll);
			bool isEliteBox = false;
			// Premium boxes are always elite, whatever the roll.
			if (rollResult >= eliteBoxMinimumRollValue || premiumBox) {
				isEliteBox = true;
				eliteLootboxesOpened++;
				lastOpenedWasEliteBox = true;
			} else
				lastOpenedWasEliteBox = false;
			

			//Calculate roll.
			LootboxRollData firstCheck = new LootboxRollData();
			List<LootboxRollData> rollArray = new List<LootboxRollData> ();
			// The ceiling is reused as the running total of the weights.
			maximumRoll = 0;

			List<LootboxBonusType> rollTypes = new List<LootboxBonusType> (lootboxBonus.Keys);
			for (int i = 0; i < rollTypes.Count; i++) {
				firstCheck = GetRollInfo(rollTypes[i], isEliteBox);
				// Each kept entry stores the cumulative weight up to and including itself. Weights
				// 2, 3 and 5 become 2, 5 and 10, and a draw of 4.2 selects the second entry.
				if(firstCheck.roll != -1){
					maximumRoll += firstCheck.roll;
					firstCheck.roll = maximumRoll;
					rollArray.Add(firstCheck);
				}
			}
			Debug.Log("Max Roll: " + maximumRoll);
			float bbworth = UnityEngine.Random.Range (0, maximumRoll);
			Debug.Log("Lootbox type roll: " + bbworth);
			for (int i = 0; i < rollArray.Count; i++) {
				if (rollArray [i].roll >= bbworth) {
					// If every type was excluded, no entry matches. firstCheck then still holds
					// the last type examined by the loop above, and that type is used.
					firstCheck = rollArray [i];
					break;
				}
			}

			type = firstCheck.lbtype;
			Debug.Log (type);

			//Calculate score
			lastOpenedBonusType = type;
			LootboxBonus valueRange = ShipController.control.GetLooboxBonusByType (type);
			Debug.Log ("Found Data");


			float rangeMin = isEliteBox ? valueRange.eliteRangeMin : valueRange.trashRangeMin;
			float rangeMax = isEliteBox ? valueRange.eliteRangeMax : valueRange.trashRangeMax;
			float boxValue = UnityEngine.Random.Range (rangeMin, rangeMax);

			// The stored fraction is scaled back to value units and compared with the type's
			// maximum. For example, a stored 0.48, a roll of 4 and a trash minimum of 1 give 53
			// against a maximum of 50, so the value becomes 50 - 48 = 2.
			if (lootboxBonus[valueRange.bonusType]*100 + boxValue + valueRange.trashRangeMin >= valueRange.maximumValue) {
				boxValue = valueRange.maximumValue - lootboxBonus[valueRange.bonusType]*100;
			}


			returnValue = boxValue;
			lastOpenedValue = returnValue;

			// Only an elite free box resets the catch-up counter. Premium opens leave it
			// unchanged.
			if (!premiumBox && isEliteBox) {
				lowTierFreeLootboxesOpened = 0;
			}

			if(premiumBox){
				premiumLootBoxes--;
				premiumLootBoxesOpened++;
			}
			else{
				freeLootBoxes--;
				freeLootBoxesOpened++;
			}
		}

		return type;
	}
	/// <summary>
	/// Gives the category's level-up award, advances its level by one, and may award free boxes.
	/// The on-screen notice appears only if a LootboxAwardGUIEnabler is in the scene.
	/// </summary>
	private void AddPoints(LootboxCategory category){
		int awardedPoints = CalculateScore (category);
		lootboxPoints += awardedPoints;
		if(FindObjectOfType<LootboxAwardGUIEnabler>() != null){
			FindObjectOfType<LootboxAwardGUIEnabler>().Objective(ShipController.control.GetLootboxCategoryByType(category).name, awardedPoints);
		}

		Debug.Log ("Lootbox Points Awarded.");
		lootboxCategory [category].currentLevel++;

		CheckLootboxAward ();
		Save ();
	}
	private void AddPoints(int quantity){
		lootboxPoints += quantity;
		CheckLootboxAward();
		Save();
	}
	public void RewardVideoAdPoints() {
		AddPoints (LootboxBonusPoints ());
	}
	private int CalculateScore(LootboxCategory category){
		return ShipController.control.CategoryLevelupAwardPoints (category);
	}
	/// <summary>
	/// Pays for one box at a time. Each award raises the next cost, so the loop is needed. With
	/// 2500 points and none awarded, 1000 is spent, leaving 1500. Then 1100 is spent, leaving 400,
	/// which is below the new cost of 1200.
	/// </summary>
	private void CheckLootboxAward(){
		if(lootboxPoints >= PointsRequiredForLootbox()){
			// The remainder is taken before lootboxesAwarded increases, so each box is charged the
			// cost that was in force before it was awarded.
			int remainder = lootboxPoints - PointsRequiredForLootbox();
			lootboxesAwarded++;
			RewardLootbox();
			lootboxPoints = remainder;
			if(lootboxPoints >= PointsRequiredForLootbox())
				CheckLootboxAward();
		}
	}
	private void RewardLootbox(){
		Debug.Log ("Lootbox Awarded");
		if(FindObjectOfType<LootboxAwardGUIEnabler>() != null){
			FindObjectOfType<LootboxAwardGUIEnabler>().Awarded();
		}
		freeLootBoxes++;
		Save ();
	}
	public void AddLootbox(string leveltag){
		// Each level tag can grant boxes only up to its level data's lootboxesAvailable; unknown
		// tags grant nothing.
		if(levelLootboxEarned.ContainsKey(leveltag) && levelLootboxEarned[leveltag] < ShipController.control.FindLevelDataByTag(leveltag).lootboxesAvailable){
			levelLootboxEarned[leveltag]++;
			RewardLootbox();
		}
	}
	public void AddLootbox(){
		RewardLootbox ();
	}
	/// <summary>
	/// Uses a strict greater-than, so a score equal to the threshold does not count yet. It also
	/// advances at most one level per call. If the thresholds are 10 and 25 and AddResources raises
	/// the score from 8 to 30, only the first level is awarded, and the second waits for the next
	/// call.
	/// </summary>
	public void CheckValue(LootboxCategory category){
		// The entry is a class instance, so lbodcache refers to the same object as the dictionary
		// and reads the live values.
		lbodcache = lootboxCategory [category];
		if (lbodcache.currentLevel < lbodcache.link.objectiveValues.Length) {
			if(lbodcache.currentScore > lbodcache.link.objectiveValues[lbodcache.currentLevel])
				AddPoints (category);
		}
	}
	public void AddScoutKill(){
		lootboxCategory [LootboxCategory.KillsScout].currentScore++;
		CheckValue (LootboxCategory.KillsScout);
	}
	public void AddResources(int quantity){
		lootboxCategory [LootboxCategory.ResourcesMined].currentScore+=quantity;
		CheckValue (LootboxCategory.ResourcesMined);
	}
	public void AddIonKill(){
		lootboxCategory [LootboxCategory.KillsIon].currentScore++;
		CheckValue (LootboxCategory.KillsIon);
	}
	public void AddTotalKill(){
		lootboxCategory [LootboxCategory.EnemyKills].currentScore++;
		CheckValue (LootboxCategory.EnemyKills);
	}
	public void AddFighterKill(){
		lootboxCategory [LootboxCategory.KillsFighter].currentScore++;
		CheckValue (LootboxCategory.KillsFighter);
	}
	public void AddCorvetteKill(){
		lootboxCategory [LootboxCategory.KillsCorvette].currentScore++;
		CheckValue (LootboxCategory.KillsCorvette);
	}
	public void AddLightFrigateKill(){
		lootboxCategory [LootboxCategory.KillsLightFrigate].currentScore++;
		CheckValue (LootboxCategory.KillsLightFrigate);
	}
	public void AddHeavyCorvetteKill(){
		lootboxCategory [LootboxCategory.KillsHeavyCorvette].currentScore++;
		CheckValue (LootboxCategory.KillsHeavyCorvette);
	}
	public void AddCapitalKill(){
		lootboxCategory [LootboxCategory.KillsCapital].currentScore++;
		CheckValue (LootboxCategory.KillsCapital);
	}
	public void AddGemFound(){
		lootboxCategory [LootboxCategory.GemsFound].currentScore++;
		CheckValue (LootboxCategory.GemsFound);
	}
	public void AddSalvageOpened(){
		lootboxCategory [LootboxCategory.SalvageOpened].currentScore++;
		CheckValue (LootboxCategory.SalvageOpened);
	}
	public void AddAsteroidExploded(){
		lootboxCategory [LootboxCategory.AsteroidsExploded].currentScore++;
		CheckValue (LootboxCategory.AsteroidsExploded);
	}
	public void AddTotalEnemyKilled(){
		lootboxCategory [LootboxCategory.EnemyKills].currentScore++;
		CheckValue (LootboxCategory.EnemyKills);
	}
		

	/// <summary>
	/// Builds one selection weight. The type's base or elite roll score is raised in proportion to
	/// how much of its maximum is already banked, up to bonusChanceForSelectionPercentage of the
	/// base. With score 10, maximum 50, banked 20 and factor 0.5, the raise is 10*(20/50)*0.5 = 2,
	/// so the weight is 12; the cap would be 5. A roll of -1 marks the type as excluded.
	/// </summary>
	LootboxRollData GetRollInfo(LootboxBonusType lbtype, bool elitebox){
		LootboxRollData d = new LootboxRollData ();
		LootboxBonus refv = ShipController.control.GetLooboxBonusByType (lbtype);
		if (refv == null) {
			d.roll = -1;
			d.lbtype = lbtype;
			return d;
		}
		float refval = elitebox ? refv.eliteRollScore : refv.rollScore;
		refval += Mathf.Clamp( refval * (lootboxBonus [lbtype] * 100 / refv.maximumValue) * bonusChanceForSelectionPercentage , 0, refval * bonusChanceForSelectionPercentage);
		d.lbtype = lbtype;
		// A type whose stored bonus has come within 0.1 of maximumValue/100 is excluded from
		// further draws.
		if(refv.maximumValue / 100 - 0.1f <= lootboxBonus [lbtype]){
			d.roll = -1;
		}else
			d.roll = refval;



		return d;
	}

	#region Save_Load
	[Serializable]
	private class LootboxCategoryState {
		public LootboxCategory category;
		public int currentLevel;
		public int currentScore;

	}

	[Serializable]
	private class LootboxBonusState {
		public LootboxBonusType bonusType;
		public float bonusValue;
	}

	//Restricts save file deserialization to the types this controller writes.
	private sealed class SaveDataBinder : SerializationBinder {
		/// <summary>
		/// Array types are checked by their element type, so LootboxCategoryState[] passes because
		/// LootboxCategoryState is listed.
		/// </summary>
		private static readonly Type[] allowedTypes = new Type[] {
			typeof(LootboxCategoryState), typeof(LootboxBonusState), typeof(LootboxState), typeof(LootboxEarnedLevelState),
			typeof(LootboxCategory), typeof(LootboxBonusType), typeof(string), typeof(int), typeof(float)
		};

		public override Type BindToType(string assemblyName, string typeName){
			// A name that cannot be resolved returns null from Type.GetType and is rejected along
			// with unlisted types.
			Type t = Type.GetType (typeName + ", " + assemblyName);
			Type check = (t != null && t.IsArray) ? t.GetElementType () : t;
			if (check == null || Array.IndexOf (allowedTypes, check) < 0)
				throw new SerializationException ("Unexpected type in save data: " + typeName);
			return t;
		}
	}

	/// <summary>
	/// Writes the whole state each time it is called. FileMode.Create truncates each file first, so
	/// every file holds only the latest snapshot, in the layouts Load expects.
	/// </summary>
	public void Save(){
		Debug.Log ("Saved");
		BinaryFormatter bf = new BinaryFormatter ();

		SaveCategory ();

		FileStream file = File.Open (ShipController.control.savepath + "/lbbs.dat", FileMode.Create);
		LootboxBonusState[] bonusdata;
		// Keys are copied into a list so the bonus dictionary is read by index without being
		// changed during the loop.
		List<LootboxBonusType> refData = new List<LootboxBonusType> (lootboxBonus.Keys);
		bonusdata = new LootboxBonusState[refData.Count];
		for (int i = 0; i < refData.Count; i++) {
			bonusdata[i] = new LootboxBonusState();
			bonusdata[i].bonusType = refData[i];
			bonusdata[i].bonusValue = lootboxBonus[refData[i]];
		}
		bf.Serialize(file, bonusdata);
		file.Flush();
		file.Close ();


		file = File.Open(ShipController.control.savepath + "/lbs.dat", FileMode.Create);
		LootboxState data = new LootboxState ();
		data.lootBoxFreeToOpen = freeLootBoxes;
		data.lootBoxPremiumToOpen = premiumLootBoxes;
		data.lootboxFreeOpened = freeLootBoxesOpened;
		data.lootboxPremiumOpened = premiumLootBoxesOpened;
		data.lootboxPurchased = lootboxesPurchased;
		data.lootboxFreeAwarded = lootboxesAwarded;
		data.lootboxPoints = lootboxPoints;
		data.onemillionrupack = OneMillionRUPack;
		data.fivemillionrupack = FiveMillionRUPack;
		data.tenmillionrupack = TenMillionRUPack;
		data.elitelootboxesopened = eliteLootboxesOpened;
		bf.Serialize (file, data); //Stores info.
		file.Flush ();
		file.Close ();
		file = File.Open(ShipController.control.savepath + "/lble.dat", FileMode.Create);
		LootboxEarnedLevelState[] lvldata;
		List<string> refLvl = new List<string> (levelLootboxEarned.Keys);
		lvldata = new LootboxEarnedLevelState[refLvl.Count];
		for (int i = 0; i < refLvl.Count; i++) {
			lvldata [i] = new LootboxEarnedLevelState();
			lvldata [i].leveltag = refLvl[i];
			lvldata [i].quantity = levelLootboxEarned[refLvl[i]];

		}
		bf.Serialize (file, lvldata);
		file.Flush ();
		file.Close ();
	}
	private void SaveCategory(){
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Open (ShipController.control.savepath + "/lbcs.dat", FileMode.Create);
		LootboxCategoryState[] data = new LootboxCategoryState[lootboxCategory.Count];
		List<LootboxCategory> refData = new List<LootboxCategory> (lootboxCategory.Keys);
		for (int i = 0; i < refData.Count; i++) {
			data[i] = new LootboxCategoryState();
			data[i].category = refData[i];
			data[i].currentLevel = lootboxCategory[refData[i]].currentLevel;
			data[i].currentScore = lootboxCategory[refData[i]].currentScore;

		}
		bf.Serialize (file, data);
		file.Flush ();
		file.Close ();
	}
	#endregion

	#region Open Box.
	public LootboxBonusType OpenedBonusType(){
		return lastOpenedBonusType;
	}
	public int LootboxBonusPoints(){
		// A rewarded video is worth one fifth of the current box cost plus one: at 1300 required
		// it gives 261 points.
		return PointsRequiredForLootbox () / 5 + 1;
	}
	public float OpenedBonusValue(){
		return lastOpenedValue;
	}
	public bool OpenedWasEliteBox(){
		return lastOpenedWasEliteBox;
	}
	public int EliteBoxesOpened(){
		return eliteLootboxesOpened;
	}
	#endregion
	#region IAP Handling

	/// <summary>
	/// Removes itself after the first setup result and then asks for product details. Product
	/// handling continues in OnRetrieveProductsFinished.
	/// </summary>
	private static void OnBillingConnected(BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

		if(result.IsSuccess) {
			// Connection Success
			Debug.Log("Connected");
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished +=  OnRetrieveProductsFinished;

		} else {
			Debug.Log ("Connection Failure");
			// Connection Failure
		}
	}

	private static void OnRetrieveProductsFinished(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
		if(result.IsSuccess) {
			// Marks that product details have been received; nothing else here depends on it.
			instance._isInited = true;

			foreach(GoogleProductTemplate tmp in AndroidInAppPurchaseManager.Client.Inventory.Products) {
				for (int j = 0; j < instance.purchaseData.Length; j++) {
					if(instance.purchaseData[j].ID == tmp.SKU){
						// The text before the first '(' is kept: a title of "Ten Boxes (App)" is
						// stored as "Ten Boxes ".
						if(tmp.Title.Length > 0 && tmp.Title.Contains("(")){
							instance.purchaseData[j].Title = tmp.Title.Substring(0,tmp.Title.IndexOf('('));
						}else
							instance.purchaseData[j].Title = tmp.Title;
						instance.purchaseData[j].Price = tmp.LocalizedPrice;
						instance.purchaseData[j].Description = tmp.Description;
						break;
					}
				}
				Debug.Log(tmp.Title);
				Debug.Log(tmp.OriginalJson);
			}
			for(int i = 0; i < instance.purchaseData.Length;i++){
				// Purchases the store still reports as owned are handled again at startup.
				// Consumables are consumed, which grants them through OnProductConsumed.
				// Non-consumables go to ProcessPurchase to set their flags again.
				if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(instance.purchaseData[i].ID)) {
					if(instance.purchaseData[i].isConsumable){
						AndroidInAppPurchaseManager.Client.Consume(instance.purchaseData[i].ID);
					}
					else{
						instance.ProcessPurchase(instance.purchaseData[i].ID);
					}

				}
			}

		} else {

		}
		
		Debug.Log("Connection Response: " + result.Response.ToString() + " " + result.Message);
	}

	/// <summary>
	/// Starts a purchase; the outcome arrives later in OnProductPurchase.
	/// </summary>
	public static void purchase(string SKU){
		AndroidInAppPurchaseManager.Client.Purchase (SKU);
	}
	public static void consume(string SKU){
		AndroidInAppPurchaseManager.Client.Consume (SKU);
	}
	/// <summary>
	/// On failure, a purchase-failure screen opens if a PurchaseGUI exists. On success, the
	/// purchase goes to OnProcessingPurchasedProduct.
	/// </summary>
	void OnProductPurchase(BillingResult result) {
		if(result.IsSuccess) {
			OnProcessingPurchasedProduct(result.Purchase);
		} else {
			Debug.Log("Alex, Can you check the error message return values and if it's a legitimate error rather than a cancel just smash return after this.. cbf looking it up atm (y) "   );
			PurchaseGUI p = FindObjectOfType<PurchaseGUI> ();

			if(p) {
				p.OpenPurchaseFailure();
			}
		}
		
		Debug.Log("Purchased Responce: " + result.Response.ToString() + " " + result.Message);
	}
	void OnProductConsumed(BillingResult result) {
		if(result.IsSuccess) {
			Debug.Log ("Consume successful");
			OnProcessingConsumeProduct(result.Purchase);
		} else {
			AndroidMessage.Create("Product Consume Failed", result.Response.ToString() + " " + result.Message);
		}
		
		Debug.Log("Consume Responce: " + result.Response.ToString() + " " + result.Message);
	}
	/// <summary>
	/// Listed consumable SKUs are only consumed here. Boxes or resources are granted later, when
	/// the consume succeeds. The license SKU is granted at once and shows the success screen
	/// itself. Any other SKU does nothing.
	/// </summary>
	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) { //Premium Lootboxes switched to consumable items to allow for refunding, and to be able to track transaction activity.
		Debug.Log("Hardcode these for the time being, need to swap out.");

		bool show = false;
		switch (purchase.SKU) {
		case "onelootbox.noads.usa":
			consume(purchase.SKU);
			break;
		case "fivelootbox.noads.usa":
			consume(purchase.SKU);
			break;
		case "tenlootbox.noads.usa":
			consume(purchase.SKU);
			break;
		case "twentylootbox.noads.usa":
			consume(purchase.SKU);
			break;
		case "fiftylootbox.noads.usa":
			consume(purchase.SKU);
			break;
		case "eightylootbox.noads.usa":
			consume(purchase.SKU);
			break;
		case "starlost.ru.pack1":
			consume(purchase.SKU);
			break;
		case "starlost.ru.pack3":
			consume(purchase.SKU);
			break;
		case "starlost.ru.pack2":
			consume(purchase.SKU);
			break;
		
		case "starlostlicense":
			AdHandler.ads.Adfree = true;
			// GetPurchaseDataByID returns null when no purchaseData entry has this ID.
			GetPurchaseDataByID(purchase.SKU).isBought = true;
			show = true;
			break;

		}
		if(show) {
			PurchaseGUI p = FindObjectOfType<PurchaseGUI> ();
			
			if(p) {
				p.OpenPurchaseSuccessful(purchase.SKU);
			}
		}
	}
	/// <summary>
	/// Reapplies non-consumable ownership without showing any screen; used when owned products are
	/// restored after connecting.
	/// </summary>
	public void ProcessPurchase(string SKU){
		switch (SKU) {
		case "starlostlicense":
			AdHandler.ads.Adfree = true;
			GetPurchaseDataByID(SKU).isBought = true;
			break;
		}
	}
	/// <summary>
	/// Uses the same per-level limit as AddLootbox, so a pickup is offered only while that level
	/// can still grant a box.
	/// </summary>
	public bool CheckLootboxPickupShouldExist(string leveltag){
		if (levelLootboxEarned.ContainsKey (leveltag)) {
			if (ShipController.control.FindLevelDataByTag(leveltag).lootboxesAvailable > levelLootboxEarned [leveltag]) {
				return true;
			} else
				return false;
		} else
			return false;
	}
	/// <summary>
	/// Grants what a consumed SKU stands for. Note that pack2 adds 10,000,000 resources and pack3
	/// adds 5,000,000. Resource packs save ShipController at once, and this controller's own Save
	/// runs after every consume. The success screen is shown for any SKU that reaches here.
	/// </summary>
	private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase){
		Debug.Log("Hardcode these for the time being, need to swap out.");

		switch (purchase.SKU) {
		case "onelootbox.noads.usa":
			premiumLootBoxes++;
			break;
		case "fivelootbox.noads.usa":
			premiumLootBoxes+=5;
			break;
		case "tenlootbox.noads.usa":
			premiumLootBoxes+=10;
			break;
		case "twentylootbox.noads.usa":
			premiumLootBoxes+=20;
			break;
		case "fiftylootbox.noads.usa":
			premiumLootBoxes+=50;
			break;
		case "eightylootbox.noads.usa":
			premiumLootBoxes+=80;
			break;
		case "starlost.ru.pack1":
			ShipController.control.Resources += 1000000;
			ShipController.control.OneMillionRUPacksConsumed++;
			OneMillionRUPack++;
			ShipController.control.Save();
			break;
		case "starlost.ru.pack3":
			ShipController.control.Resources += 5000000;
			ShipController.control.FiveMillionRUPacksConsumed++;
			FiveMillionRUPack++;
			ShipController.control.Save();
			break;
		case "starlost.ru.pack2":
			ShipController.control.Resources += 10000000;
			ShipController.control.TenMillionRUPacksConsumed++;
			TenMillionRUPack++;
			ShipController.control.Save();
			break;

		}
		PurchaseGUI p = FindObjectOfType<PurchaseGUI> ();
		
		if(p) {
			p.OpenPurchaseSuccessful(purchase.SKU);
		}

		Save ();
		Debug.Log ("lbc.cs Add update calls here!!!");

	}

	#endregion
	#region Purchases
	/// <summary>
	/// Returns the first entry with a matching ID, or null.
	/// </summary>
	public PurchaseData GetPurchaseDataByID(string ID){
		for (int i = 0; i < purchaseData.Length; i++) {
			if(purchaseData[i].ID == ID){
				return purchaseData[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the first entry with a matching Quantity, or null.
	/// </summary>
	public PurchaseData GetPurchaseDataByQuantity(int Quantity){
		for (int i = 0; i < purchaseData.Length; i++) {
			if(purchaseData[i].Quantity == Quantity){
				return purchaseData[i];
			}
		}
		return null;
	}
	#endregion
	[Serializable]
	private class LootboxState {
		public int lootboxFreeAwarded;
		public int lootboxFreeOpened;
		public int lootboxPremiumOpened;
		public int lootboxPurchased;
		public int lootBoxFreeToOpen;
		public int lootBoxPremiumToOpen;
		public int lootboxPoints;
		public int onemillionrupack;
		public int tenmillionrupack;
		public int elitelootboxesopened;
		public int fivemillionrupack;
	}

	[Serializable]
	private class LootboxEarnedLevelState {
		public string leveltag;
		public int quantity;
	}
		
	private struct LootboxRollData {
	/// <summary>
	/// After Rollbox, this holds the cumulative weight, not the weight of the single type. A value
	/// of -1 from GetRollInfo means the type was excluded.
	/// </summary>
	public float roll;
	public LootboxBonusType lbtype;
	}
	//Only used internally. Stores data into memory to prevent reallocating memory constantly.
	private LootboxObjectiveData lbodcache;
	[Serializable]
	private class LootboxObjectiveData {
		public LootboxObjective link; //This is the LBO
		public int currentLevel;
		/// <summary>
		/// currentLevel indexes the linked objective's objectiveValues, and a level equal to the
		/// array length means every threshold has been passed.
		/// </summary>
		public int currentScore;
	}
	public bool _isInited;
}
