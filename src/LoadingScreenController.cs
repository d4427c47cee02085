/*
 * Drives the loading screen. It starts the new game for the current level, shows "TRAVELLING TO"
 * and that level's zone name, and picks a random tip. Tips come from the sayings for the current
 * level tag when one matches, otherwise from the general list.
 */
using UnityEngine;
using TMPro;

public class LoadingScreenController : MonoBehaviour {

    private AsyncOperation levelload;

    [System.Serializable]
    public class LevelStrings
    {
        public string levelTag;
        public string[] sayings;
    }

    public string[] randomSayings;
    public LevelStrings[] levelStrings;

    public TextMeshProUGUI bigTipText;
    public TextMeshProUGUI levelName;

    // Use this for initialization
    void Start () {

        // Starts the game coroutine for ShipController's current level while this screen is shown.
        StartCoroutine(ShipController.control.NewGame(ShipController.control.currentLevel));

        string tagName = ShipController.control.currentLevel;

        LevelData data = ShipController.control.FindLevelDataByTag( tagName );
        levelName.text = "TRAVELLING TO " + data.zoneName.ToUpper();

        bool didIFindAnyStrings = false;

        foreach( LevelStrings strings in levelStrings ) {
            if( tagName == strings.levelTag ) {
                didIFindAnyStrings = true;
                // The float range tops out at Length minus 0.01, so truncating gives 0 to
                // Length-1. With 3 sayings the range is 0 to 2.99, giving index 0, 1 or 2.
                bigTipText.text = strings.sayings[(int)(Random.Range(0, strings.sayings.Length - 0.01f))];
                break;
            }
        }

        // Only falls back to the general list when no levelStrings entry matched the tag.
        if( !didIFindAnyStrings ) {
            bigTipText.text = randomSayings[(int)(Random.Range(0, randomSayings.Length - 0.01f))];
        }
	}
	
	// Update is called once per frame
	void Update () {

	}
}
