using UnityEngine;

// Class to represent a story frame.
[System.Serializable]
public class StoryFrame {
	// Speaker sprites
	public StorySpeaker leftSpeaker = StorySpeaker.AxelInterested;
	public bool leftFrame = true; // Is the frame visible.
	
	public StorySpeaker rightSpeaker = StorySpeaker.theAI;
	public bool rightFrame = true; // Is the frame visible.
	
	// GUI Frame effects. static, wiggle etc.
	public StoryEffect leftEffect;
	public bool leftIsSpeaking;
	
	public StoryEffect rightEffect;
	public bool rightIsSpeaking;
	
	// Actual text.
	public string textBoxText;
	
	// Sound effect to play on this frame for fun sounds.
	public AudioClip soundEffect;
	
	// Whether or not the frame has been told
	public bool told = false;

	// Story Flags to Set
	public StoryFlagSetter[] setFlagOnFrame;

	//  Return the camera to the player if it has been disabled during this frame
	public bool returnCameraToPlayer;
	public bool lerpCameraReturn;

}
