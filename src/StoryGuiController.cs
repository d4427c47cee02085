/*
 * Draws the story dialogue: loadFrame sets the speaker frames, avatars and effects for one frame,
 * and Update types its text out one character at a time with pauses for marker characters. A click
 * first completes the text and a second click calls StoryController.ScreenClicked, which loads the
 * next frame or ends the book. StartPerformance and EndPerformance show and hide the overlay, and
 * the overlay's enabled state is what HasActiveStory reports.
 */
using UnityEngine;
using TMPro;                      

public class StoryGuiController : MonoBehaviour {

	public GameObject leftFrame;
	public UnityEngine.UI.Image leftFrameSpeaking;
	public GameObject leftFrameStatic;
	public GameObject rightFrame;
	public UnityEngine.UI.Image rightFrameSpeaking;
    public UnityEngine.UI.Image leftAvatar;
    public UnityEngine.UI.Image rightAvatar;
	public GameObject rightFrameStatic;
	public GameObject textFrame;
	public GameObject textString;
    public GameObject tapToContinue;
    public Color active;
    public Color inactive;
    /// <summary>
    /// Set by StartPerformance and EndPerformance, but HasActiveStory reads overlay.enabled, not
    /// this field.
    /// </summary>
    public bool isactive = false;

    public CharacterSprite[] characterSprites;
    public UnityEngine.UI.Image overlay;
    public static StoryGuiController storyGui;

    private TextMeshProUGUI text;
    private float frameDelay = 0f;
    private int curchar = 0;
    private float charDelay;

    public float characterDelay = .1f;
    public float smallDelay = .3f;
    public float largeDelay = 1f;

    /// <summary>
    /// Each array is indexed by ShipController.control.textSpeed in Start; for example textSpeed 1
    /// gives 0.014 s per character, 0.05 s small pause, 0.2 s large pause and 0.2 s between frames,
    /// and textSpeed 3 gives no delays at all.
    /// </summary>
    public float[] characterArrDelay = { 0.028f, 0.014f, 0.007f, 0f };
    public float[] smallArrDelay = { 0.1f, 0.05f, 0.025f, 0.0125f, 0f };
    public float[] largeArrDelay = { 0.4f, 0.2f, 0.1f, 0f };
    public float[] frameArrDelay = {0.4f, .2f, 0.1f, 0f};

    /// <summary>
    /// These marker characters are never shown; in the text they only insert the small or large
    /// pause.
    /// </summary>
    public string smallDelayChar = "`";
    public string largeDelaychar = "~";

    public float betweenFrameDelay = .4f;
    
    private string frametext = string.Empty;

    private StorySpeaker leftStorySpeaker = StorySpeaker.theAI;
    private StorySpeaker rightStorySpeaker;

	void Start () {
        // The first instance becomes storyGui; a later instance leaves it unchanged.
        if (storyGui == null)
        {
            storyGui = this;
        }
        // The delays are read once here, so a later change to textSpeed does not affect this
        // instance.
        characterDelay = characterArrDelay[ShipController.control.textSpeed];
        smallDelay = smallArrDelay[ShipController.control.textSpeed];
        largeDelay = largeArrDelay[ShipController.control.textSpeed];
        betweenFrameDelay = frameArrDelay[ShipController.control.textSpeed];
        text = textString.GetComponent<TextMeshProUGUI>();
	}
	
	void Update () {
        // While paused, neither the typing timers nor the click delay count down.
        if (PauseMenu.pause.paused)
            return;
        if (frameDelay > 0f)
            frameDelay -= Time.deltaTime;
		if (HasActiveStory())
        {
            if (charDelay > 0f)
                charDelay -= Time.deltaTime;
            // At most one character is handled per Update, and it sets the wait before the next
            // one. For "Hi`!" at textSpeed 0: H, wait 0.028, i, wait 0.028, the marker adds
            // nothing and waits 0.1, then !.
            if (charDelay <= 0f && curchar < frametext.Length)
            {
                if (frametext.Substring(curchar, 1) == smallDelayChar)
                {
                    charDelay = smallDelay;
                }
                else if (frametext.Substring(curchar, 1) == largeDelaychar)
                {
                    charDelay = largeDelay;
                }
                else
                {
                    charDelay = characterDelay;
                    text.text += frametext.Substring(curchar, 1);
                }
                
                curchar++;
            }
        }
        
		if (HasActiveStory() && frameDelay <= 0f)
        {
            // textSpeed 3 completes the text at once without a click, but moving on still needs a
            // real click.
            if (Input.GetMouseButtonDown(0) || ShipController.control.textSpeed == 3)
            {
                // Shows the whole text with the markers removed and moves curchar to the end, so
                // the typing loop stops.
                if (curchar != frametext.Length)
                {
                    string tmp = frametext;
                    tmp = tmp.Replace(smallDelayChar, string.Empty);
                    tmp = tmp.Replace(largeDelaychar, string.Empty);
                    text.text = tmp;
                    curchar = frametext.Length;
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    StoryController.controller.ScreenClicked();
                    // Blocks a further click for betweenFrameDelay so one click cannot skip
                    // several frames.
                    frameDelay = betweenFrameDelay;
                }
            }
        }
	}
	
    [System.Serializable]
    public class CharacterSprite
    {
        public StorySpeaker speaker;
        public Sprite sprite;

    }
	// Load the frame.
	public void loadFrame(StoryFrame frame){
		frame.told = true;
        if (frame.leftFrame)
        {
            this.leftFrame.SetActive(true);
        }
        else
        {
            this.leftFrame.SetActive(false);
        }

        if (frame.leftIsSpeaking)
        {
            leftFrameSpeaking.color = active;
        }
        else
        {
            leftFrameSpeaking.color = inactive;
        }
        
        if (frame.leftEffect == StoryEffect.Static)
        {
            leftFrameStatic.SetActive(true);
        }
        else
        {
            leftFrameStatic.SetActive(false);
        }
        if (frame.rightFrame)
        {
            this.rightFrame.SetActive(true);
        }
        else
        {
            this.rightFrame.SetActive(false);
        }

        if (frame.rightIsSpeaking)
        {
            rightFrameSpeaking.color = active;
        }
        else
        {
            rightFrameSpeaking.color = inactive;
        }


        if(frame.rightEffect == StoryEffect.Static)
        {
            rightFrameStatic.SetActive(true);
        }
        else
        {
            rightFrameStatic.SetActive(false);
        }

		// The sprite lookup only runs when the speaker changes. leftStorySpeaker starts as theAI,
		// so a first frame with theAI on the left keeps whatever sprite leftAvatar already had.
		if (frame.leftIsSpeaking || frame.leftFrame)
        {
            if (leftStorySpeaker != frame.leftSpeaker)
            {
                leftAvatar.sprite = getCharacterSprite(frame.leftSpeaker);
                leftStorySpeaker = frame.leftSpeaker;
            }
        }
        if (frame.rightIsSpeaking || frame.rightFrame)
        {   
            if (rightStorySpeaker != frame.rightSpeaker)
            {
                rightAvatar.sprite = getCharacterSprite(frame.rightSpeaker);
                rightStorySpeaker = frame.rightSpeaker;
            }
		}
        


		textFrame.SetActive(true);
		text.text = string.Empty;
		frametext = frame.textBoxText;
		curchar = 0;
		// With charDelay at zero, the next Update types the first character.
		charDelay = 0f; // Start now!

        tapToContinue.SetActive(true);

        // The story controlled who it says, so return the camera to the player.
        if (frame.returnCameraToPlayer)
        {
            // Lets the frame give the camera back to the player, tweened when lerpCameraReturn is
            // set.
            StoryController.controller.enableFollow(frame.lerpCameraReturn);
        }


	}

    /// <summary>
    /// Linear search over characterSprites; an unknown speaker falls back to the first entry's
    /// sprite.
    /// </summary>
    private Sprite getCharacterSprite(StorySpeaker speaker)
    {
        foreach(CharacterSprite s in this.characterSprites)
        {
            if (s.speaker == speaker)
                return s.sprite;
        }
        // Failsafe if the speaker is invalid.
        return this.characterSprites[0].sprite;
    }

	// Start displaying the GUI.
	public void StartPerformance(){
        isactive = true;
		overlay.enabled = true;
        // Holds back the first click for betweenFrameDelay after the story opens.
        frameDelay = betweenFrameDelay;
    }
	
	// End the guis perofrmance
	public void EndPerformance(){
		overlay.enabled = false;
		leftFrame.SetActive(false);
        isactive = false;
        rightFrame.SetActive(false);
		textFrame.SetActive(false);
        tapToContinue.SetActive(false);
	}
	
	// Whether the story GUI is active.
	public bool HasActiveStory(){
		return overlay.enabled;
	}
}
