// The scenes and prefabs that Unity would load: each builder creates the objects and sets the fields the game's code uses.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static readonly string[] LevelScenes = { "Level1", "Level2", "Level3" };

	/// <summary>Registers every scene and prefab, then loads scene 0.</summary>
	public static void Boot()
	{
		Engine.Reset();
		Engine.RegisterScene("MainMenu3", MainMenu3);
		Engine.RegisterScene("LoadingScene", LoadingScene);
		Engine.RegisterScene("Mothership", Mothership);
		// A foreach variable is fresh on every iteration, so each registered lambda builds its own
		// level, and each name in LevelScenes becomes a scene built by Level.
		foreach (var name in LevelScenes) Engine.RegisterScene(name, () => Level(name));
		// The prefab registrations run before LoadSceneNow, so they are in place when the first
		// scene loads.
		RegisterMore();
		LootboxPrefabs();
		Engine.LoadSceneNow(Engine.sceneNames[0]);
	}

	/// <summary>
	/// A partial method with no body in any file compiles away together with its calls.
	/// </summary>
	static partial void RegisterMore();
	static partial void LootboxPrefabs();
	static partial void MenuExtras(GameObject canvas, MainMenuGui gui);
	static partial void LevelContents(string scene, LevelController level);
	static partial void MothershipExtras(GameObject canvas, MainMenu menu);

	/// <summary>Scene 0, the main menu: it also holds the objects that outlive every scene.</summary>
	static void MainMenu3()
	{
		// Each controller's fields are filled by the Data method passed with it.
		B.Add<ShipController>(B.Obj("ShipController"), Data.Ship);
		B.Add<StoryController>(B.Obj("StoryController"), Data.Story);
		B.Add<LootboxController>(B.Obj("LootboxController"), Data.Lootbox);
		B.Add<AdHandler>(B.Obj("AdHandler"));
		B.Add<PlaystoreController>(B.Obj("PlaystoreController"));

		var canvas = B.Obj("Canvas");
		var menu = B.Obj("Menu", canvas);
		var instructions = B.Obj("Instructions", canvas, false);
		var options = B.Obj("Options", canvas, false);
		var confirmReset = B.Obj("ConfirmReset", options, false);
		// The Options exit clip calls disableMe at 0.5 s, as Anim does at 0.3 s for the menu's
		// popups.
		B.Add<Animator>(options).AddClipEvent("Exit", 0.5f, "disableMe");
		B.Add<GUIOptionsScreen>(options, o =>
		{
			o.enabledColor = Color.green; o.disabledColour = Color.gray;
			o.musicButton = B.Child<Button>(options, "Music");
			B.Add<Image>(o.musicButton.gameObject);
			// There are four text-speed sprites, named speed0 to speed3.
			o.textSpeedLevels = Enumerable.Range(0, 4).Select(i => new Sprite { name = "speed" + i }).ToArray();
			o.confirmResetScreen = confirmReset;
			o.layoutData = new[]
			{
				new GUIOptionsScreen.SubsystemLayoutData { text = "Diamond left", layout = SubsystemLayout.DiamondLeft },
				new GUIOptionsScreen.SubsystemLayoutData { text = "Diamond right", layout = SubsystemLayout.DiamondRight },
				new GUIOptionsScreen.SubsystemLayoutData { text = "Split", layout = SubsystemLayout.Split },
			};
			// A D-pad on the left pairs only with DiamondRight and one on the right only with
			// DiamondLeft, while Fullscreen accepts all three layouts.
			var all = new[] { SubsystemLayout.DiamondLeft, SubsystemLayout.DiamondRight, SubsystemLayout.Split };
			o.controlLayoutData = new[]
			{
				new GUIOptionsScreen.ControlLayoutData { text = "D-pad lower left", scheme = ControlScheme.DpadLowerLeft, validLayouts = new[] { SubsystemLayout.DiamondRight } },
				new GUIOptionsScreen.ControlLayoutData { text = "D-pad left", scheme = ControlScheme.DpadLeft, validLayouts = new[] { SubsystemLayout.DiamondRight } },
				new GUIOptionsScreen.ControlLayoutData { text = "D-pad lower right", scheme = ControlScheme.DpadLowerRight, validLayouts = new[] { SubsystemLayout.DiamondLeft } },
				new GUIOptionsScreen.ControlLayoutData { text = "D-pad right", scheme = ControlScheme.DpadRight, validLayouts = new[] { SubsystemLayout.DiamondLeft } },
				new GUIOptionsScreen.ControlLayoutData { text = "Fullscreen", scheme = ControlScheme.Fullscreen, validLayouts = all },
			};
		});
		// The quality picker: its panel asks on the first boot and after Options -> Quality.
		B.Add<GUIQualityScreen>(B.Obj("Quality", canvas), q => q.qualityPanel = B.Obj("QualityPanel", q.gameObject, false));
		// Opening the instructions turns the instructions panel on and the menu off. The lootbox
		// and purchase screens created here are finished by MenuExtras, which lifts the purchase
		// screen out of the canvas to the scene root.
		var gui = B.Add<MainMenuGui>(canvas, g =>
		{
			g.InstructionsActivateTurnOn = new[] { instructions };
			g.InstructionsActivateTurnOff = new[] { menu };
			g.optionScreen = options;
			g.loadingScreen = B.Obj("LoadingScreen", canvas, false);
			g.lootboxScreen = B.Obj("LootboxScreen", canvas, false);
			g.purchaseScreen = B.Obj("PurchaseScreen", canvas, false);
			g.shopStrings = new[] { "Fresh stock from the belt.", "Every credit counts out here." };
			g.lootboxVideoAvailable = "Watch a video";
			g.lootboxVideoUnavailable = "No video available";
			g.lootboxrewardPointsText = "+<points> Points";
			g.lootboxrewardPointsTextUnavailable = "Video unavailable.";
			g.loadAdErrorTooManyAds = "Too many videos today";
			g.loadAdErrorNoNetwork = "No network";
			g.loadAdErrorGeneric = "Video error";
		});
		// MenuExtras builds the store before the lootbox screen, since LootboxGUI takes the
		// store's panels.
		MenuExtras(canvas, gui);
	}

	/// <summary>The Mothership scene that a finished mission returns to: camera paths lead to its screens.</summary>
	static void Mothership()
	{
		var canvas = B.Obj("Canvas");
		// MothershipExtras reads menu.shipEditor, so it is called only after this init has set it.
		var menu = B.Add<MainMenu>(canvas, m =>
		{
			m.shipEditor = B.Obj("ShipEditor", canvas, false);
			m.warpScreen = B.Obj("WarpScreen", canvas, false);
			m.techScreen = B.Obj("TechScreen", canvas, false);
			m.menuScreen = B.Obj("MenuScreen", canvas);
			m.quitGame = B.Obj("QuitGame", canvas, false);
			// A single Text holds the resource amounts.
			m.resourceAmounts = new[] { B.Child<Text>(canvas, "ResourceAmount") };
		});
		MothershipExtras(canvas, menu);
	}

	/// <summary>The loading screen: its controller starts the level load and shows the zone name and a tip.</summary>
	static void LoadingScene()
	{
		B.Add<LoadingScreenController>(B.Obj("LoadingScreen"), l =>
		{
			// These sayings serve every level; levelStrings adds sayings tied to one level tag,
			// here L1.
			l.randomSayings = new[] { "Tip: dock at the mothership to bank your cargo.", "Tip: a full cargo hold mines nothing more." };
			l.levelStrings = new[]
			{
				new LoadingScreenController.LevelStrings { levelTag = "L1", sayings = new[] { "Tip: hold the pointer on an asteroid to mine it." } },
			};
		});
	}

	/// <summary>A level scene: its LevelController names the level; the mission's contents come from LevelContents.</summary>
	static void Level(string scene)
	{
		// Data.LevelFor maps the scene name to level data whose leveltag becomes the controller's
		// levelTag; LevelContents then fills the scene.
		var levelData = Data.LevelFor(scene);
		var level = B.Add<LevelController>(B.Obj("LevelController"), l => { l.levelTag = levelData.leveltag; });
		LevelContents(scene, level);
	}
}
