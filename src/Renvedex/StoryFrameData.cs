namespace Renvedex
{
    // Class to represent a story frame.
    public class StoryFrameData
    {
        // Speaker sprites
        public StorySpeaker leftSpeaker;
        public bool leftFrame = true; // Is the frame visible.

        public StorySpeaker rightSpeaker = StorySpeaker.theAI;
        public bool rightFrame = true; // Is the frame visible.

        // GUI Frame effects. static, wiggle etc.
        public StoryEffect leftEffect;
        public bool leftIsSpeaking;

        public StoryEffect rightEffect;
        public bool rightIsSpeaking;

        // Actual text.
        public string textBoxText = "new";

        // Story Flags to Set
        public StoryFlagSetter[] setFlagOnFrame;

        //  Return the camera to the player if it has been disabled during this frame
        public bool returnCameraToPlayer;
        public bool lerpCameraReturn;

        public StoryFrameData()
        {
            setFlagOnFrame = new StoryFlagSetter[0];
        }
    }

    public class StoryFlagSetter
    {
        public string tag = "new";
        public bool setFlagTo = false;
    }
}
