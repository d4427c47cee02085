using UnityEngine;

/// <summary>
/// The pause screen. The pause button or Escape stops and restarts game time while isEnabled;
/// the demo end and the ship's death switch it off.
/// </summary>
public class PauseMenu : MonoBehaviour {
	public static PauseMenu pause;
	public GameObject pauseMenu;
	public bool isEnabled = true;
	public bool paused;

	void Awake () {
		pause = this;
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			TogglePause();
		}
	}

	// Called by the pause button.
	public void TogglePause () {
		if (!isEnabled || !enabled) {
			return;
		}
		paused = !paused;
		pauseMenu.SetActive(paused);
		Time.timeScale = paused ? 0f : 1f;
	}
}
