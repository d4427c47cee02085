/*
 * Holds a level's story chapters and flags and converts chapters to and from the XML data types.
 * LoadXMLData reads a TextAsset named after levelTag from the Story resources folder, deserializes
 * it into LevelTextData, and rebuilds chapters, frames and flag setters through FillChapters and
 * FillFrame. SaveXMLData goes the other way through FillChaptersData and FillFrameData and writes
 * an XML file.
 */
using Renvedex;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;


[ System.Serializable]
public class LevelStory {

	public string levelTag;

	public StoryChapter[] chapters;

    
    public StoryFlag[] flags;
    
    public bool loadedConversations;

	/// <summary>
	/// Returns the first chapter whose tag equals the argument, or null when none matches.
	/// </summary>
	public StoryChapter findStoryByTag(string tag)
	{
		foreach (StoryChapter storyC in chapters)
		{
			if (storyC.tag == tag)
			{
				return storyC;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Copies each chapter's tag and frames into new data objects, then serializes them with
	/// XmlSerializer.
	/// </summary>
	public void SaveXMLData()
	{
	
		LevelTextData leveltextdata = new LevelTextData();
		leveltextdata.chapters = new StoryChapterData[chapters.Length];
		
		for (int i = 0; i < chapters.Length; i++)
		{
			
			leveltextdata.chapters[i] = new StoryChapterData();
			leveltextdata.chapters[i].tag = chapters[i].tag;
			FillChaptersData(leveltextdata.chapters[i], chapters[i]);
			
		}
		XmlSerializer serializer = new XmlSerializer(typeof(LevelTextData));
		// A relative path, so the file lands in the process's working directory.
		StreamWriter writer = new StreamWriter("levelone.xml");
		
		serializer.Serialize(writer, leveltextdata);
		writer.Close();
		
		
		
	}
	
	
	public void LoadXMLData()
	{
		// The flag is set before loading, so a load that throws is not retried on the next call.
		if (loadedConversations == false)
		{
			loadedConversations = true;
			XmlSerializer deserializer = new XmlSerializer(typeof(LevelTextData), new XmlRootAttribute("LevelTextData"));
			
			// The resource path is the Story folder plus levelTag; a missing asset leaves ta null.
			TextAsset ta = Resources.Load("Story/" + levelTag, typeof(TextAsset)) as TextAsset;
			LevelTextData leveltextdata;
			using(StringReader reader = new StringReader(ta.text))
				leveltextdata = (LevelTextData)deserializer.Deserialize(reader);
			
			// Replaces any existing chapters, so told resets to its default on the new objects.
			chapters = new StoryChapter[leveltextdata.chapters.Length];
			
			for (int i = 0; i < leveltextdata.chapters.Length; i++)
			{
				
				chapters[i] = new StoryChapter();
				chapters[i].tag = leveltextdata.chapters[i].tag;
                chapters[i].allowCombat = leveltextdata.chapters[i].allowCombat;
				FillChapters(chapters[i], leveltextdata.chapters[i]);
				
				
			}
		}
	}
	
	
	/// <summary>
	/// Builds one new StoryFrame per data frame, in the same order.
	/// </summary>
	private void FillChapters(StoryChapter sc, StoryChapterData fram)
	{
		
		sc.frames = new StoryFrame[fram.frames.Length];
		
		for (int i = 0; i < fram.frames.Length; i++)
		{
			
			sc.frames[i] = new StoryFrame();
			FillFrame(sc.frames[i], fram.frames[i]);
			
			
		}
		
	}
	
	/// <summary>
	/// Builds one new StoryFrameData per chapter frame, in the same order.
	/// </summary>
	private void FillChaptersData(StoryChapterData sc, StoryChapter fram)
	{
		
		sc.frames = new StoryFrameData[fram.frames.Length];
		
		for (int i = 0; i < fram.frames.Length; i++)
		{
			
			sc.frames[i] = new StoryFrameData();
			FillFrameData(sc.frames[i], fram.frames[i]);
			
			
		}
		
	}
	
	/// <summary>
	/// Copies each speaker, effect, camera and text field one to one from the data frame.
	/// </summary>
	private void FillFrame(StoryFrame sf, StoryFrameData sfd)
	{
		sf.leftEffect = sfd.leftEffect;
		sf.leftFrame = sfd.leftFrame;
		sf.leftIsSpeaking = sfd.leftIsSpeaking;
		sf.leftSpeaker = sfd.leftSpeaker;
		sf.lerpCameraReturn = sfd.lerpCameraReturn;
        sf.returnCameraToPlayer = sfd.returnCameraToPlayer;
        sf.rightEffect = sfd.rightEffect;
		sf.rightFrame = sfd.rightFrame;
		sf.rightIsSpeaking = sfd.rightIsSpeaking;
		sf.rightSpeaker = sfd.rightSpeaker;
		sf.textBoxText = sfd.textBoxText;

		// Flag setters are rebuilt as new objects with tag and setFlagTo copied, not shared with
		// the data.
		sf.setFlagOnFrame = new StoryFlagSetter[sfd.setFlagOnFrame.Length];
		
		for (int i = 0; i < sfd.setFlagOnFrame.Length; i++)
		{
			sf.setFlagOnFrame[i] = new StoryFlagSetter();
			var end = sf.setFlagOnFrame[i];
			var start = sfd.setFlagOnFrame[i];
			end.setFlagTo = start.setFlagTo;
			end.tag = start.tag;
		}
		
		
	}
	
	/// <summary>
	/// Mirror of FillFrame, copying runtime frame fields into a data frame for saving.
	/// </summary>
	private void FillFrameData(StoryFrameData sf, StoryFrame sfd)
	{
		sf.leftEffect = sfd.leftEffect;
		sf.leftFrame = sfd.leftFrame;
		sf.leftIsSpeaking = sfd.leftIsSpeaking;
		sf.leftSpeaker = sfd.leftSpeaker;
		sf.lerpCameraReturn = sfd.lerpCameraReturn;
        sf.returnCameraToPlayer = sfd.returnCameraToPlayer;
        sf.rightEffect = sfd.rightEffect;
		sf.rightFrame = sfd.rightFrame;
		sf.rightIsSpeaking = sfd.rightIsSpeaking;
		sf.rightSpeaker = sfd.rightSpeaker;
		sf.textBoxText = sfd.textBoxText;
		
		sf.setFlagOnFrame = new Renvedex.StoryFlagSetter[sfd.setFlagOnFrame.Length];
		
		for (int i = 0; i < sfd.setFlagOnFrame.Length; i++)
		{
			sf.setFlagOnFrame[i] = new Renvedex.StoryFlagSetter();
			var end = sf.setFlagOnFrame[i];
			var start = sfd.setFlagOnFrame[i];
			end.setFlagTo = start.setFlagTo;
			end.tag = start.tag;
		}
		
	}
		
}
