namespace Renvedex
{
    // Class to represent a book.
    public class StoryChapterData
    {
        public string tag = "new"; // Tag of the story
        public StoryFrameData[] frames; // frames with data of the story.
        public bool allowCombat = false; // Whether combat is allowed during this book.

        public StoryChapterData()
        {
            frames = new StoryFrameData[0];
        }
    }

    public class LevelTextData
    {
        public string tag;
        public StoryChapterData[] chapters;

        public LevelTextData()
        {
            chapters = new StoryChapterData[0];
        }
    }

}
