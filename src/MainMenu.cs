/*
 * Runs the main menu: the buttons fly the camera along one of three paths, ship, warp or tech.
 * Update opens the matching screen once that path reaches the end. curPath records which screen is
 * current, so the next button can close it, or close the main menu on the first choice. Update
 * also shows the quit dialog on Escape and keeps every resource label in step with the banked
 * resource total. Quitting saves first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	[Header("Menu Screens")]
	public GameObject shipEditor;
	public GameObject warpScreen;
	public GameObject techScreen;

	public CameraPathAnimator shipPath;
	public CameraPathAnimator warpPath;
	public CameraPathAnimator techPath;
	public GameObject menuScreen;

	private bool menuLoaded;

	public GameObject quitGame;

	[Header("Menu Data")]
	public Text[] resourceAmounts;

	/// <summary>
	/// Starts as None, meaning the main menu itself is the screen on show.
	/// </summary>
	private CurrentPath curPath = CurrentPath.None;
	private enum CurrentPath {
		Ship,
		Warp,
		Tech,
		None
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// The checks are separate ifs, but curPath holds one value, so at most one screen is
		// opened per frame.
		if( curPath == CurrentPath.Ship && shipPath.percentage >= 1) {
			// Activates the screen only once, on the first frame the path reports it is finished.
			if(!this.shipEditor.activeInHierarchy) {
				this.shipEditor.SetActive(true);
			}
		} if( curPath == CurrentPath.Warp && warpPath.percentage >= 1) {
			if(!this.warpScreen.activeInHierarchy) {
				this.warpScreen.SetActive(true);
			}
		} if( curPath == CurrentPath.Tech && techPath.percentage >= 1) {
			if(!this.techScreen.activeInHierarchy) {
				this.techScreen.SetActive(true);
			}
		}

		if( Input.GetKeyDown (KeyCode.Escape) ) {
			DisplayQuit();
		}

		// Redrawn every frame with thousands separators, so 12345 becomes "12,345" under an
		// English culture.
		foreach ( Text resText in resourceAmounts ) {
			resText.text = ShipController.control.Resources.ToString("N0");
		}
	}

	/// <summary>
	/// The first choice plays the ship path from its start. Later choices seek it to 1 first, the
	/// value Update treats as finished. curPath is set only after DisableCurrentScreen, so that
	/// call still closes the previous screen.
	/// </summary>
	public void LoadShip() {
		if( !this.menuLoaded) {
			this.shipPath.Play();
			this.DisableCurrentScreen();
			this.menuLoaded = true;
		} else {
			this.shipPath.Seek(1);
			this.shipPath.Play();
			this.DisableCurrentScreen();
		}
		curPath = CurrentPath.Ship;
	}
	/// <summary>
	/// On None it hides the main menu; otherwise it deactivates the screen for the current path.
	/// </summary>
	void DisableCurrentScreen() {
		if( curPath == CurrentPath.None ) {
			DisableMainMenu();
		} else if ( curPath == CurrentPath.Ship ) {
			this.shipEditor.SetActive(false);
		} else if ( curPath == CurrentPath.Warp ) {
			this.warpScreen.SetActive(false);
		} else if ( curPath == CurrentPath.Tech ) {
			this.techScreen.SetActive(false);
		}
	}
	/// <summary>
	/// Same flow as LoadShip, using the warp path and screen.
	/// </summary>
	public void LoadWarp() {
		if( !this.menuLoaded) {
			this.warpPath.Play();
			this.DisableCurrentScreen();
			this.menuLoaded = true;
		} else {
			this.warpPath.Seek(1);
			this.warpPath.Play();
			this.DisableCurrentScreen();
		}
		curPath = CurrentPath.Warp;
	}
	/// <summary>
	/// Same flow as LoadShip, using the tech path and screen.
	/// </summary>
	public void LoadTech() {
		if( !this.menuLoaded) {
			this.techPath.Play();
			this.DisableCurrentScreen();
			this.menuLoaded = true;
		} else {
			this.techPath.Seek(1);
			this.techPath.Play();
			this.DisableCurrentScreen();
		}
		curPath = CurrentPath.Tech;
	}

	void DisplayQuit() {
		if(!this.quitGame.activeInHierarchy) {
			this.quitGame.SetActive(true);
		}
	}
	void HideQuit() {
		if(this.quitGame.activeInHierarchy) {
			this.quitGame.SetActive(false);
		}
	}
	public void CancelQuit() {
		this.HideQuit();
	}
	/// <summary>
	/// Saves progress before the application quits.
	/// </summary>
	public void QuitGame() {
        ShipController.control.Save();
		Application.Quit();
	}

	void DisableMainMenu() {
		this.menuScreen.SetActive(false);
	}
}
