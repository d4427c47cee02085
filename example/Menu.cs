// The main menu's lootbox screen with its popups, the purchase screen with a button per product, and the
// Resource/Lootbox pickup that asteroids drop. The hub can build its own screens with LootboxScreen and PurchaseScreen.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void MenuExtras(GameObject canvas, MainMenuGui gui)
	{
		var store = PurchaseScreen(gui.purchaseScreen);
		LootboxScreen(gui.lootboxScreen, store);
	}

	static Animator Anim(GameObject go, params string[] closeEvents)
	{
		var a = B.Add<Animator>(go);
		foreach (var e in closeEvents) a.AddClipEvent(e, 0.3f, "disableMe");
		return a;
	}

	/// <summary>The store: PurchaseGUI with its confirmed and failed popups and one LootboxGUIPurchaseButton per product.</summary>
	public static PurchaseGUI PurchaseScreen(GameObject screen)
	{
		// PurchaseGUI.disableMe switches off the root it sits under: the store is a canvas of its own.
		screen.transform.SetParent(null, false);
		Anim(screen, "Exit");
		var popupBG = B.Obj("popupBG", screen, false);
		var confirmed = B.Obj("PurchaseConfirmed", screen, false);
		Anim(confirmed, "Exit");
		B.Add<LootboxGUIPopupPurchaseConfirmedBox>(confirmed, p => p.popupBG = popupBG);
		var failed = B.Obj("PurchaseFailed", screen, false);
		Anim(failed, "Exit");
		B.Add<LootboxGenericClose>(failed, p => p.popupBG = popupBG);
		foreach (var product in Data.Products())
		{
			var b = B.Obj(product.ID, screen);
			B.Add<LootboxGUIPurchaseButton>(b, p => { p.SKU = product.ID; p.purchaseButton = B.Add<Button>(b); });
		}
		return B.Add<PurchaseGUI>(screen, p => { p.popupBG = popupBG; p.purchaseConfirmedPanel = confirmed; p.purchaseFailedPanel = failed; });
	}

	/// <summary>The lootbox screen: LootboxGUI with its open-box, opened-box, confirm-buy and objective-stats panels.</summary>
	public static LootboxGUI LootboxScreen(GameObject screen, PurchaseGUI store)
	{
		var popupBG = B.Obj("popupOpenBG", screen, false);
		var openBox = B.Obj("OpenBox", screen, false);
		Anim(openBox);
		var box = B.Obj("Box", openBox);
		var boxAnim = Anim(box);
		boxAnim.AddClipEvent("lootboxOpenBasic", 1.5f, "FinishedAnimation");
		boxAnim.AddClipEvent("lootboxOpenElite", 2.5f, "FinishedAnimation");
		B.Add<LootboxOpenBoxMessageHandler>(box);
		B.Add<LootboxGUIPopupOpenBox>(openBox, p => p.lootboxAnimation = boxAnim);

		var opened = B.Obj("OpenedBox", screen, false);
		Anim(opened, "Exit");
		B.Add<LootboxGUIPopupOpenedBox>(opened);

		var confirm = B.Obj("ConfirmBuy", screen, false);
		Anim(confirm, "Exit");
		B.Add<LootboxGUIConfirmBuyBox>(confirm);

		var stats = B.Obj("ObjectiveStats", screen, false);
		Anim(stats, "Exit");
		B.Add<LootboxGUIObjectivePanel>(stats);
		foreach (LootboxCategory c in Enum.GetValues(typeof(LootboxCategory)))
			B.Child<LootboxGUIObjectiveSlider>(stats, c.ToString(), s => s.lootboxCategory = c);

		var viewport = B.Obj("Bonuses", screen);
		B.Add<VerticalLayoutGroup>(viewport);
		var openButton = B.Obj("OpenBoxButton", screen);
		B.Add<Button>(openButton);
		var gui = B.Add<LootboxGUI>(screen, g =>
		{
			g.bonusContentViewport = viewport;
			g.bonusObjectPrefab = Engine.Prefab(null, () => B.Add<LootboxActiveBonusPanel>(B.Obj("ActiveBonus")).gameObject);
			g.bonusTextPrefab = Engine.Prefab(null, () => B.Obj("BonusText"));
			g.openBoxButton = openButton;
			g.lootboxVideoAvailable = "Watch a video"; g.lootboxVideoUnavailable = "No video available";
			g.lootboxrewardPointsText = "+<points> Points"; g.lootboxrewardPointsTextUnavailable = "Video unavailable.";
			g.loadAdErrorTooManyAds = "Too many videos today"; g.loadAdErrorNoNetwork = "No network"; g.loadAdErrorGeneric = "Video error";
			g.primaryPanel = screen;
			g.popupOpenBG = popupBG;
			g.openBoxPanel = openBox;
			g.openedBoxPanel = opened;
			g.confirmBuyPanel = confirm;
			g.objectiveStatsPanel = stats;
			g.purchasePanel = store.gameObject;
			g.purchaseConfirmedPanel = store.purchaseConfirmedPanel;
			g.purchaseFailedPanel = store.purchaseFailedPanel;
		});
		// The screen's exit animation ends by switching it off (after LootboxGUI, so that a click on Close reaches LootboxGUI).
		Anim(screen, "Exit");
		B.Add<LootboxGenericClose>(screen, c => c.popupBG = popupBG);
		return gui;
	}

	/// <summary>Resource/Lootbox: the pickup an asteroid may drop; the tractor beam claims it and it adds a box.</summary>
	static partial void LootboxPrefabs()
	{
		Engine.Prefab("Resource/Lootbox", () =>
		{
			var go = B.Obj("Lootbox"); go.layer = Layer("Resource");
			B.Add<Rigidbody>(go);
			B.Add<SphereCollider>(go, c => c.isTrigger = true);
			B.Add<LootboxPickup>(go, p => { p.typeOfResource = ResourceType.lootbox; p.despawnTime = 0.5f; });
			return go;
		});
	}
}
