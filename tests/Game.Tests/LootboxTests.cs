/*
 * Checks LootboxController, the singleton that turns play into lootbox points and boxes, rolls
 * ship bonuses when a box is opened, and grants store purchases. Tests feed it directly (kills,
 * gems, mined resources, AddLootbox, OpenBox) or through the menu's lootbox and purchase screens,
 * then read its counters and labels. Its private bonus table is reached by reflection, so a test
 * can preset what a box may still roll. Store outcomes depend on
 * AndroidInAppPurchaseManager.PurchaseHandler, which each test that sets it clears in a finally
 * block. Saving is checked by starting again from the folder returned by TestGame.Start.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

public class LootboxTests
{
	/// <summary>
	/// Reads a TextMeshPro label by scene path.
	/// </summary>
	static string Text(string path) => TestGame.Find<TextMeshProUGUI>(path).text;
	/// <summary>
	/// Read anew on each use rather than cached, so it reflects the current
	/// LootboxController.instance.
	/// </summary>
	static LootboxController Lb => LootboxController.instance;
	/// <summary>
	/// Root of the menu's lootbox screen; its panels are addressed below it.
	/// </summary>
	const string Screen = "Canvas/LootboxScreen";

	/// <summary>The rolled bonuses, kept private by the controller: set here only to choose what a box may roll.</summary>
	static Dictionary<LootboxBonusType, float> Bonuses() => (Dictionary<LootboxBonusType, float>)typeof(LootboxController)
		.GetField("lootboxBonus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Lb);

	/// <summary>
	/// Animator of a panel under the lootbox screen; its triggers show which entry or exit
	/// animation the screen asked for.
	/// </summary>
	static Animator Anim(string panel) => TestGame.Find<Animator>(Screen + panel);

	/// <summary>
	/// Opens the lootbox screen, its confirm popup and then the box. It waits three seconds for the
	/// opening to finish; on success, the OpenedBox panel shows the roll.
	/// </summary>
	static void OpenOneBox()
	{
		TestGame.Do("click Canvas OpenLootboxScreen");
		TestGame.Do("click " + Screen + " OpenLootBoxActivatePanel");
		TestGame.Do("click " + Screen + "/OpenBox OpenBox");
		TestGame.Do("wait 3");
	}

	[Fact]
	public void KillsGemsAndMiningEarnPointsThatAwardABoxAndAreSaved()
	{
		var dir = TestGame.Start();
		// Six rounds of scout kill, gem and total kill give 900 points. Adding 5001 resources
		// passes the 5000 mining objective. The first box costs 1000 and 200 remain, so the mining
		// step added 300 (900 + 300 - 1000); the next box needs 1100.
		for (int i = 0; i < 6; i++) { Lb.AddScoutKill(); Lb.AddGemFound(); Lb.AddTotalKill(); }
		Assert.Equal(900, Lb.LootboxPoints());
		ShipController.control.AddResources(5001, false);
		Assert.Equal(1, Lb.LootboxesAvailable());
		Assert.Equal(200, Lb.LootboxPoints());
		Assert.Equal(1100, Lb.PointsRequiredForLootbox());
		// The tick lets the menu labels refresh before they are read.
		TestGame.Do("tick");
		Assert.Equal("1 Available", Text("Canvas/lootboxAvailableText"));
		Assert.Equal("200 / 1100", Text("Canvas/progressPointText"));

		// Restarting from the same folder checks that the box count, points, next threshold and
		// each category's score and level were saved.
		TestGame.Start(dir);
		Assert.Equal(1, Lb.LootboxesAvailable());
		Assert.Equal(200, Lb.LootboxPoints());
		Assert.Equal(1100, Lb.PointsRequiredForLootbox());
		Assert.Equal(6, Lb.GetCategoryScore(LootboxCategory.KillsScout));
		Assert.Equal(1, Lb.GetCategoryLevel(LootboxCategory.GemsFound));
		Assert.Equal(5001, Lb.GetCategoryScore(LootboxCategory.ResourcesMined));
		Assert.Equal("1 Available", Text("Canvas/lootboxAvailableText"));
	}

	[Fact]
	public void LevelPickupsAddBoxesUpToTheLevelsShareAndADroppedOneAlwaysAdds()
	{
		// Pallas Deep's two lootboxes come on once its intro is told; flying by them pulls them in.
		var dir = StoryTests.Fly("L3");
		// Waits up to a second for the intro, then advances it with StoryTests.Tell so the level's
		// boxes appear.
		TestGame.Until(() => StoryTests.Telling, 1f);
		StoryTests.Tell();
		Assert.True(Host.Find("Lootbox1").activeInHierarchy);
		// Holding the pointer at these two spots flies the ship near each level box in turn; each
		// must be pulled in within ten seconds.
		TestGame.Do("pointer 30 -32");
		Assert.True(TestGame.Until(() => Lb.LootboxesAvailable() == 1, 10f));
		TestGame.Do("pointer 40 -22");
		Assert.True(TestGame.Until(() => Lb.LootboxesAvailable() == 2, 10f));
		TestGame.Do("release");
		TestGame.Do("wait 1");
		Assert.True(StoryController.controller.findFlagByTag("lootboxesFound").set);

		// A dropped box, out of the ship's auto-pull, is tapped: the tractor beam takes it while the ship stays.
		var ship = Host.Find("Ship").transform.position;
		// A box from the Resource/Lootbox prefab is spawned five units to the ship's right and
		// marked as not a level box, as a dropped box would be.
		var prefab = (GameObject)Resources.Load("Resource/Lootbox", typeof(GameObject));
		var dropped = Object.Instantiate(prefab, ship + new Vector3(5f, 0f, 0f), Quaternion.identity).GetComponent<LootboxPickup>();
		dropped.isLevelLootbox = false;
		TestGame.Do("tick");
		// A tap on the box, from one press to a release a tick later, has the tractor beam bring
		// it in. The ship's x is unchanged, so the tap did not steer the ship.
		TestGame.Do($"pointer {ship.x + 5f} {ship.z}");
		TestGame.Do("tick");
		TestGame.Do("release");
		Assert.True(TestGame.Until(() => Lb.LootboxesAvailable() == 3, 3f));
		Assert.Equal(ship.x, Host.Find("Ship").transform.position.x, 0);

		// A second visit: the counted pickups stay gone.
		StoryTests.Fly("L3", dir);
		// The count of 3 is saved. After the intro, the parent Lootboxes object is on but both
		// level boxes stay off, so they can't be collected twice.
		Assert.Equal(3, Lb.LootboxesAvailable());
		TestGame.Until(() => StoryTests.Telling, 1f);
		StoryTests.Tell();
		TestGame.Do("tick 2");
		Assert.True(Host.Find("Lootboxes").activeSelf);
		Assert.False(Host.Find("Lootbox1").activeSelf);
		Assert.False(Host.Find("Lootbox2").activeSelf);
	}

	[Fact]
	public void OpeningABoxShowsTheRolledBonusWhichIsSavedAndFeedsStatsAndPrices()
	{
		var dir = TestGame.Start();
		var bonus = Bonuses();
		// Every bonus except ShipTurnSpeed is preset to 0.2, so the test can expect ShipTurnSpeed
		// to be rolled.
		foreach (var t in bonus.Keys.ToList()) if (t != LootboxBonusType.ShipTurnSpeed) bonus[t] = 0.2f;
		// Two boxes are added so one remains after opening, which availableText then shows.
		Lb.AddLootbox();
		Lb.AddLootbox();
		OpenOneBox();
		// An ordinary box rolls between 0.5 and 1.5 percent, shown with one decimal. The OpenBox
		// animator got its Entry trigger, while ConfirmBuy got none.
		float v = Lb.OpenedBonusValue();
		Assert.Equal("Entry", Anim("/OpenBox").LastTrigger);
		Assert.Empty(Anim("/ConfirmBuy").triggers);
		Assert.InRange(v, 0.5f, 1.5f);
		Assert.Equal("+ " + v.ToString("0.0") + "%", Text(Screen + "/OpenedBox/valueBonusText"));
		Assert.Equal("ShipTurnSpeed", Text(Screen + "/OpenedBox/bonusTypeText"));
		TestGame.Do("click " + Screen + "/OpenedBox Close");
		TestGame.Do("wait 1");
		Assert.False(Host.Find(Screen + "/OpenedBox").activeSelf);
		Assert.Equal("1", Text(Screen + "/availableText"));
		Assert.Equal("1", Text(Screen + "/openedText"));
		// The expected turn speed is the base scaled by 1 + v/100; for v = 1.0 that is 1.01 times
		// the base. A fresh CombatController prices a 1000 weapon at 833 with the bonuses as they
		// now stand.
		ShipController.control.ClearUpgradeCalculations();
		Assert.Equal(ShipController.control.baseTurningSpeed * (1f + v / 100f), ShipController.control.ShipTurn(), 2);
		Assert.Equal(833, new GameObject().AddComponent<CombatController>().CalculateWeaponCost(1000));

		// Switching to the stats panel plays its Entry trigger and the opened box's Exit. Progress
		// toward the next box is still 0 of 1000.
		TestGame.Do("click " + Screen + " OpenObjectiveStatsPanel");
		TestGame.Do("tick");
		Assert.Equal("Entry", Anim("/ObjectiveStats").LastTrigger);
		Assert.Equal("Exit", Anim("/OpenedBox").LastTrigger);
		Assert.StartsWith("Current Progress: 0 / 1000\r\nLootboxes opened: 1", Text(Screen + "/ObjectiveStats/progressText"));
		Assert.Equal("0 / 5", Text(Screen + "/ObjectiveStats/KillsScout/progressText"));
		Assert.Equal("0 / 5000", Text(Screen + "/ObjectiveStats/ResourcesMined/progressText"));

		// The rolled bonus is saved as a fraction, v / 100, along with the remaining box and the
		// opened count.
		TestGame.Start(dir);
		Assert.Equal(v / 100f, Lb.GetBonusScore(LootboxBonusType.ShipTurnSpeed), 5);
		Assert.Equal(1, Lb.LootboxesAvailable());
		Assert.Equal(1, Lb.LootboxesOpened());
	}

	[Fact]
	public void WithoutABoxTheOpenPopupClosesAndNothingIsOpened()
	{
		TestGame.Start();
		// The lootbox screen is opened directly with no boxes. Its open button is disabled, and
		// when the helper presses through anyway, no popup stays open, nothing is opened and every
		// bonus stays at 0.
		Host.Find(Screen).SetActive(true);
		TestGame.Do("tick");
		Assert.False(TestGame.Find<UnityEngine.UI.Button>(Screen + "/OpenBoxButton").interactable);
		OpenOneBox();
		Assert.False(Host.Find(Screen + "/OpenBox").activeSelf);
		Assert.False(Host.Find(Screen + "/popupOpenBG").activeSelf);
		Assert.False(Host.Find(Screen + "/OpenedBox").activeSelf);
		Assert.Equal(0, Lb.LootboxesOpened());
		Assert.True(Bonuses().Values.All(b => b == 0f));
	}

	[Fact]
	public void RollsStopAtEachBonusCap()
	{
		TestGame.Start();
		var bonus = Bonuses();
		// All bonuses are preset to 0.245 with three boxes: one open succeeds and the next is
		// refused. Afterwards no bonus exceeds the rolled type's cap (maximumValue divided by
		// 100), and the rolled type sits exactly at that cap.
		foreach (var t in bonus.Keys.ToList()) bonus[t] = 0.245f;
		for (int i = 0; i < 3; i++) Lb.AddLootbox();
		Assert.True(Lb.OpenBox());
		Assert.False(Lb.OpenBox());
		var cap = ShipController.control.GetLooboxBonusByType(Lb.OpenedBonusType()).maximumValue / 100f;
		Assert.True(bonus.Values.All(b => b <= cap + 1e-6f));
		Assert.Equal(cap, bonus[Lb.OpenedBonusType()], 5);
	}

	[Fact]
	public void ABankedBonusRaisesItsChanceToBeRolledByItsShareOfTheCap()
	{
		TestGame.Start();
		// With 0.125 banked for ShipTurnSpeed, the private GetRollInfo, called with false as its
		// second argument, returns a roll field of 1.25.
		Bonuses()[LootboxBonusType.ShipTurnSpeed] = 0.125f;
		var roll = typeof(LootboxController).GetMethod("GetRollInfo", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(Lb, new object[] { LootboxBonusType.ShipTurnSpeed, false });
		Assert.Equal(1.25f, (float)roll.GetType().GetField("roll").GetValue(roll), 4);
	}

	[Fact]
	public void ACategoryPaysOncePerObjectiveAndThenShowsComplete()
	{
		TestGame.Start();
		// Five scout kills earn no points yet. 110 more bring KillsScout to level 3, paying 300,
		// 400 and 500 for its three objectives: 1200 points, of which 1000 buy one box and 200
		// remain. A finished category then shows Complete and no points to earn.
		for (int i = 0; i < 5; i++) Lb.AddScoutKill();
		Assert.Equal(0, Lb.LootboxPoints());
		for (int i = 0; i < 110; i++) Lb.AddScoutKill();
		Assert.Equal(3, Lb.GetCategoryLevel(LootboxCategory.KillsScout));
		Assert.Equal(1, Lb.LootboxesAvailable());
		Assert.Equal(300 + 400 + 500 - 1000, Lb.LootboxPoints());
		TestGame.Do("click Canvas OpenLootboxScreen");
		TestGame.Do("click " + Screen + " OpenObjectiveStatsPanel");
		Assert.Equal("Complete", Text(Screen + "/ObjectiveStats/KillsScout/progressText"));
		Assert.Equal("", Text(Screen + "/ObjectiveStats/KillsScout/earnPointsText"));
	}

	[Fact]
	public void UnpaidPurchasesGrantNothingShowTheFailureAndNoVideoIsOffered()
	{
		// With no PurchaseHandler set, every SKU fails, RU packs and licence included. The failure
		// panel shows and closes after half a second, and the confirm panel never shows. No box,
		// RU or ad-free state is granted, and no box appears after a restart.
		var dir = TestGame.Start();
		TestGame.Do("click Canvas OpenPurchaseScreen");
		TestGame.Do("tick");
		Assert.Equal("Five lootboxes", Text("PurchaseScreen/fivelootbox.noads.usa/title"));
		Assert.Equal("$0.99", Text("PurchaseScreen/onelootbox.noads.usa/price"));
		Assert.Equal("$3.99", Text("PurchaseScreen/fivelootbox.noads.usa/price"));
		foreach (var sku in new[] { PurchaseID.OneLootbox, PurchaseID.FiveLootbox, PurchaseID.OneMillionRU, PurchaseID.FiveMillionRU, PurchaseID.TenMillionRU, PurchaseID.License })
		{
			TestGame.Do("click PurchaseScreen/" + sku + " OnPress");
			Assert.True(Host.Find("PurchaseScreen/PurchaseFailed").activeSelf);
			TestGame.Do("click PurchaseScreen/PurchaseFailed Close");
			TestGame.Do("wait 0.5");
			Assert.False(Host.Find("PurchaseScreen/PurchaseFailed").activeSelf);
		}
		Assert.False(Host.Find("PurchaseScreen/PurchaseConfirmed").activeSelf);
		Assert.Equal(0, Lb.LootboxesAvailable());
		Assert.Equal(2000, ShipController.control.Resources);
		Assert.False(AdHandler.ads.Adfree);
		TestGame.Do("click PurchaseScreen Close");
		TestGame.Do("wait 0.5");
		Assert.False(Host.Find("PurchaseScreen").activeSelf);
		Assert.True(Host.Find("Canvas").activeSelf);

		// With no video to show, the reward video button is disabled, both labels say it is
		// unavailable and no points are added.
		TestGame.Do("click Canvas OpenLootboxScreen");
		TestGame.Do("click " + Screen + " WatchRewardVideo");
		TestGame.Do("tick");
		Assert.False(TestGame.Find<UnityEngine.UI.Button>(Screen + "/watchVideoButton").interactable);
		Assert.Equal("No video available", Text(Screen + "/watchVideoAvailableText"));
		Assert.Equal("Video unavailable.", Text(Screen + "/watchVideoPointText"));
		Assert.Equal("Video unavailable.", Text("Canvas/watchVideoPointText"));
		Assert.Equal(0, Lb.LootboxPoints());

		TestGame.Start(dir);
		Assert.Equal(0, Lb.LootboxesAvailable());
	}

	[Fact]
	public void APaidPackIsGrantedOnceAndItsPremiumBoxesRollElite()
	{
		var dir = TestGame.Start();
		// The handler approves every SKU. It is cleared in finally, so other tests fall back to
		// failing purchases.
		AndroidInAppPurchaseManager.PurchaseHandler = sku => true;
		try
		{
			TestGame.Do("click Canvas OpenPurchaseScreen");
			TestGame.Do("click PurchaseScreen/fivelootbox.noads.usa OnPress");
		}
		finally { AndroidInAppPurchaseManager.PurchaseHandler = null; }
		Assert.Equal(5, Lb.LootboxesAvailable());
		Assert.True(Host.Find("PurchaseScreen/PurchaseConfirmed").activeSelf);
		Assert.Equal("Five lootboxes", Text("PurchaseScreen/PurchaseConfirmed/Title"));
		Assert.False(Host.Find("PurchaseScreen/PurchaseFailed").activeSelf);

		// After a restart the five boxes remain. They are premium: the first open is elite, rolls
		// between 2 and 5 percent and counts as a premium opening.
		TestGame.Start(dir);
		TestGame.Do("wait 0.5");
		Assert.Equal(5, Lb.LootboxesAvailable());
		Assert.True(Lb.OpenBox());
		Assert.True(Lb.OpenedWasEliteBox());
		Assert.InRange(Lb.OpenedBonusValue(), 2f, 5f);
		Assert.Equal(1, Lb.PremiumLootboxesOpened());
	}

	[Fact]
	public void RuPacksAndTheLicenceAreGrantedFromWhatTheStoreReportsOwned()
	{
		// The store's SKUs for the packs and the licence are the game's own constants.
		var dir = TestGame.Start();
		// Buying OneMillionRU adds 1,000,000 to the 2000 start and leaves nothing in the store
		// client's purchase list.
		AndroidInAppPurchaseManager.PurchaseHandler = sku => true;
		try
		{
			LootboxController.purchase(PurchaseID.OneMillionRU);
		}
		finally { AndroidInAppPurchaseManager.PurchaseHandler = null; }
		Assert.Equal(1002000, ShipController.control.Resources);
		Assert.Empty(AndroidInAppPurchaseManager.Client.Inventory.Purchases);

		// The game boots while the store reports the licence, a million-RU pack and one lootbox as
		// owned. Within 2.5 seconds all three are granted: ad-free, the licence marked bought, one
		// box and another 1,000,000.
		Scenes.Boot();
		foreach (var sku in new[] { PurchaseID.License, PurchaseID.OneMillionRU, "onelootbox.noads.usa" })
			AndroidInAppPurchaseManager.Client.Inventory.Purchases.Add(new GooglePurchaseTemplate { SKU = sku });
		Host.Run(2.5f);
		Assert.True(AdHandler.ads.Adfree);
		Assert.True(Lb.GetPurchaseDataByID(PurchaseID.License).isBought);
		Assert.Equal(1, Lb.LootboxesAvailable());
		Assert.Equal(2002000, ShipController.control.Resources);

		// After a restart from the save, the box and RU are kept but ad-free is off.
		TestGame.Start(dir);
		TestGame.Do("wait 2.5");
		Assert.False(AdHandler.ads.Adfree);
		Assert.Equal(1, Lb.LootboxesAvailable());
		Assert.Equal(2002000, ShipController.control.Resources);
	}

	[Fact]
	public void SignInIsAskedOnlyWhenItsKeyIsSetAndNotConnectedKeepsTheKey()
	{
		TestGame.Start();
		// Collects each sign-in result the Google Play connection reports.
		var answers = new List<GooglePlayConnectionResult>();
		// Boots anew, subscribes to results and runs a tenth of a second; a result that arrives
		// during the run is still caught.
		void Boot()
		{
			answers.Clear();
			Scenes.Boot();
			GooglePlayConnection.ActionConnectionResultReceived += answers.Add;
			Host.Run(0.1f);
		}
		// With no googleplay key, no sign-in is tried. With the key set to 1, one attempt fails,
		// yet the key is kept and MainMenu3 still loads. After Logout, the next boot again asks
		// nothing.
		Boot();
		Assert.Empty(answers);
		PlayerPrefs.SetInt("googleplay", 1);
		Boot();
		Assert.False(Assert.Single(answers).IsSuccess);
		Assert.True(PlayerPrefs.HasKey("googleplay"));
		Assert.Equal("MainMenu3", Engine.activeScene);
		TestGame.Do("click PlaystoreController Logout");
		Boot();
		Assert.Empty(answers);
	}
}
