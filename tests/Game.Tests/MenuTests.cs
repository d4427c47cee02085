/*
 * Drives the main menu through the TestGame harness and checks what it shows and what it stores.
 * Most tests keep the directory TestGame.Start returns and change state through menu clicks or
 * ShipController. They then pass that directory back to TestGame.Start to boot again and read the
 * state back. Labels are compared as formatted text, while panels, opened URLs, console output,
 * PlayerPrefs and Engine flags show the other effects.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static string Text(string path) => TestGame.Find<TextMeshProUGUI>(path).text;

	[Fact]
	public void BootLoadsSavedProgressIntoTheMenu()
	{
		var dir = TestGame.Start();
		Assert.Equal("2,000 RU", Text("Canvas/resourceText"));
		Assert.Equal("0 / 1000", Text("Canvas/progressPointText"));
		Assert.Equal("0", Text("Canvas/availableText"));
		// The state is changed straight on the controllers, and only the StartGame click comes
		// before the reboot, so that click is what stores both ship and story state; with L3
		// unlocked, the menu then reports sector 3 of 3.
		ShipController.control.Resources = 54321;
		ShipController.control.FindLevelDataByTag("L3").unlocked = true;
		ShipController.control.hardPoints[3].currentWeaponType = WeaponType.MassAccel1;
		StoryController.controller.levelStory[0].flags[0].set = true;
		TestGame.Do("click Canvas StartGame");

		TestGame.Start(dir);
		Assert.Equal("54,321 RU", Text("Canvas/resourceText"));
		Assert.Equal("3 of 3", Text("Canvas/sectorText"));
		Assert.Equal(WeaponType.MassAccel1, ShipController.control.hardPoints[3].currentWeaponType);
		Assert.True(StoryController.controller.levelStory[0].flags.First(f => f.tag == "intro").set);
	}

	[Fact]
	public void ASaveInAnotherOrderPutsEachWeaponAndSubSystemInItsOwnSlot()
	{
		var dir = TestGame.Start();
		var ship = ShipController.control;
		ship.hardPoints[3].currentWeaponType = WeaponType.MassAccel1;
		ship.subSystemData[0].subSystemType = SubSystemType.Mine;
		// Reversing both arrays before Save writes every slot at another position. After the
		// reboot each entry is back in its own slot, with Laser1 still first, so loading does not
		// follow the order the entries were written in.
		System.Array.Reverse(ship.hardPoints);
		System.Array.Reverse(ship.subSystemData);
		ship.Save();

		TestGame.Start(dir);
		Assert.Equal(WeaponType.MassAccel1, ShipController.control.hardPoints[3].currentWeaponType);
		Assert.Equal(SubSystemType.Mine, ShipController.control.subSystemData[0].subSystemType);
		Assert.Equal(WeaponType.Laser1, ShipController.control.hardPoints[0].currentWeaponType);
	}

	[Fact]
	public void AnUnreadableSaveLeavesTheStartingValues()
	{
		var dir = Directory.CreateTempSubdirectory().FullName;
		// Both save files hold text that is not a save, yet the boot still reaches MainMenu3 with
		// the starting 2,000 RU.
		File.WriteAllText(Path.Combine(dir, "PStats.dat"), "not a save");
		File.WriteAllText(Path.Combine(dir, "StoryState.dat"), "not a save");
		TestGame.Start(dir);
		Assert.Equal("2,000 RU", Text("Canvas/resourceText"));
		Assert.Equal("MainMenu3", Engine.activeScene);
	}

	[Fact]
	public void StartGameGoesThroughTheLoadingScreenIntoTheLevel()
	{
		TestGame.Start();
		// Cargo is set before launch so that the assert after loading shows that entering the
		// level clears it, while health starts at the full ShipHealth value.
		ShipController.control.gameCargo = 99f;
		TestGame.Do("click Canvas StartGame");
		TestGame.Do("tick 2");
		Assert.Equal("LoadingScene", Engine.activeScene);
		Assert.Equal("TRAVELLING TO CERES BELT", Text("LoadingScreen/levelName"));
		Assert.Equal("Tip: hold the pointer on an asteroid to mine it.", Text("LoadingScreen/bigTipText"));
		TestGame.Do("wait 1");
		Assert.Equal("Level1", Engine.activeScene);
		Assert.Equal(0f, ShipController.control.gameCargo);
		Assert.Equal(ShipController.control.ShipHealth(), ShipController.control.gameHealth);
	}

	[Fact]
	public void DeleteGameBringsBackAFreshMenu()
	{
		var dir = TestGame.Start();
		ShipController.control.Resources = 777777;
		ShipController.control.Save();
		TestGame.Do("click Canvas openOptionsScreen");
		// DeleteGame follows the confirmation panel reached through options; half a second later
		// the save file is gone and resources are back to 2000.
		TestGame.Do("click Options OpenConfirmResetScreen");
		Assert.True(Host.Find("Options/ConfirmReset").activeInHierarchy);
		TestGame.Do("click Canvas DeleteGame");
		TestGame.Do("wait 0.5");
		Assert.False(File.Exists(Path.Combine(dir, "PStats.dat")));
		Assert.Equal(2000, ShipController.control.Resources);
		Assert.Equal("2,000 RU", Text("Canvas/resourceText"));
	}

	[Fact]
	public void OptionsAreSavedAndSurviveARestart()
	{
		var dir = TestGame.Start();
		Assert.True(Host.Find("Canvas/Quality/QualityPanel").activeSelf);
		// Picking quality level 2 hides the first-boot picker and stores QualitySet in
		// PlayerPrefs, which keeps the picker hidden after the reboot; ChangeQuality later deletes
		// that key and reloads the menu with the picker showing.
		TestGame.Do("click Canvas/Quality SetQuality 2");
		Assert.False(Host.Find("Canvas/Quality/QualityPanel").activeSelf);
		TestGame.Do("click Canvas openOptionsScreen");
		TestGame.Do("click Options ToggleMusic");
		TestGame.Do("click Options ChangeTextSpeed");
		TestGame.Do("click Options ChangeControlLayout");
		Assert.Equal("D-pad lower left", Text("Options/controlSchemeText"));
		Assert.Equal("Diamond right", Text("Options/layoutText"));
		TestGame.Do("click Canvas closeOptionsScreen");
		TestGame.Do("wait 1");
		Assert.False(Host.Find("Options").activeSelf);

		TestGame.Start(dir);
		Assert.False(ShipController.control.musicEnabled);
		Assert.Equal(2, ShipController.control.textSpeed);
		Assert.Equal(ControlScheme.DpadLowerLeft, ShipController.control.controlscheme);
		Assert.Equal(SubsystemLayout.DiamondRight, ShipController.control.subSystemLayout);

		Assert.Equal(2, PlayerPrefs.GetInt("QualitySet"));
		Assert.False(Host.Find("Canvas/Quality/QualityPanel").activeSelf);
		TestGame.Do("click Canvas openOptionsScreen");
		TestGame.Do("click Options ChangeQuality");
		TestGame.Do("tick 2");
		Assert.False(PlayerPrefs.HasKey("QualitySet"));
		Assert.Equal("MainMenu3", Engine.activeScene);
		Assert.True(Host.Find("Canvas/Quality/QualityPanel").activeSelf);
	}

	[Fact]
	public void LinksOpenTheirPagesAndQuitSavesAndEnds()
	{
		var dir = TestGame.Start();
		TestGame.Do("click Canvas OpenInstructions");
		Assert.True(Host.Find("Canvas/Instructions").activeSelf);
		Assert.False(Host.Find("Canvas/Menu").activeSelf);
		// Cleared so the count covers only the two links clicked here.
		Application.openedUrls.Clear();
		TestGame.Do("click Canvas OpenFeedback");
		TestGame.Do("click Canvas OpenMarketPlace");
		Assert.Equal(2, Application.openedUrls.Count);
		Assert.StartsWith("market://", Application.openedUrls[1]);
		var printed = new StringWriter();
		var console = System.Console.Out;
		// The share click prints its intent calls to the console, so Console.Out is swapped for a
		// buffer and put back in finally even if the click throws.
		System.Console.SetOut(printed);
		try { TestGame.Do("click Canvas shareText"); }
		finally { System.Console.SetOut(console); }
		Assert.Contains("setAction(ACTION_SEND)", printed.ToString());
		Assert.Contains("putExtra(EXTRA_TEXT, Check out", printed.ToString());

		// QuitGame from the Mothership scene both requests quit and saves, as the 4242 read back
		// after the reboot shows.
		ShipController.control.Resources = 4242;
		SceneManagerLoad("Mothership");
		TestGame.Do("click Canvas QuitGame");
		Assert.True(Engine.quitRequested);
		TestGame.Start(dir);
		Assert.Equal(4242, ShipController.control.Resources);
		TestGame.Do("click Canvas Quit");
		Assert.True(Engine.quitRequested);
	}

	/// <summary>
	/// Unity finishes LoadScene on the following frame, so one tick lets the new scene's objects
	/// exist before the next click.
	/// </summary>
	static void SceneManagerLoad(string scene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		TestGame.Do("tick");
	}
}
