/*
 * Types the current level's zone name onto a TextMeshPro label one character at a time, with a
 * blinking underscore cursor. Start waits startWaitTime before typing begins. Once the whole name
 * is shown, it waits endWaitTime, fires the animator's Exit trigger and deactivates the object 1.5
 * seconds later.
 */
using UnityEngine;
using TMPro;

public class LevelZoneName : MonoBehaviour {

	public string textToPrint;

	private TextMeshProUGUI textmesh;
	private Animator animator;

	private string currentString = string.Empty;
	private int curchar;
	private float charDelay;
	private float tempFlashDelay;
	private bool toggle = true;
	private string extra = string.Empty;
	private bool okToStart;
	private bool finished;

	public float characterDelay = 0.05f;
	public float flashDelay = 0.2f;
	public float startWaitTime = 2f;
	public float endWaitTime = 2f;

	// Use this for initialization
	void Start () {
		textmesh = this.GetComponent<TextMeshProUGUI>();
		animator = this.GetComponent<Animator>();
		// Typing starts only when begin runs after this delay; until then Update does nothing.
		Invoke("begin", startWaitTime);

		// Replaces any inspector value with the zone name of the level whose tag matches
		// LevelController's levelTag.
		textToPrint = ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag).zoneName;
	}

	// Update is called once per frame
	void Update () {
		if( okToStart ) {
			// Toggles the cursor between "_" and nothing every flashDelay seconds. With 0.2 it
			// blinks on and off each 0.2 s.
			if( tempFlashDelay > 0) {
				tempFlashDelay -= Time.deltaTime;
			} else {
				tempFlashDelay = flashDelay;
				if(toggle) {
					extra = "_";
					toggle = false;
				}else {
					extra = string.Empty;
					toggle = true;
				}
			}

			if( charDelay > 0) {
				charDelay -= Time.deltaTime;
			}
			// Reveals one character each time the countdown runs out. With characterDelay 0.05 at
			// 60 fps this is about one character every three frames.
			if( charDelay <= 0) {
				charDelay = characterDelay;
				if( curchar < textToPrint.Length ) {
					currentString += ( textToPrint.Substring( curchar, 1 ) );
					textmesh.text = currentString + extra;
					curchar++;
					charDelay = characterDelay;
				}else {
					// Redrawn after all characters are shown so the cursor keeps blinking.
					textmesh.text = currentString + extra;
					// Guards against scheduling finish on every later frame.
					if( !finished ) {
						Invoke("finish", endWaitTime);
						finished = true;
					}
				}
			}
		}
	}

	void begin() {
		okToStart = true;
	}

	/// <summary>
	/// Gives the Exit animation 1.5 seconds to play before the object is deactivated.
	/// </summary>
	void finish() {
		animator.SetTrigger("Exit");
		Invoke("disable", 1.5f);
	}

	void disable() {
		this.gameObject.SetActive(false);
	}
}
