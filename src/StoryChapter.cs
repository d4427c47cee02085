/*
 * A serializable story chapter: a tag for lookup, its ordered frames, whether it has been told,
 * and whether combat is allowed during it.
 */
using Renvedex;
using System;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class StoryChapter
{
	
	public string tag;
	
	public StoryFrame[] frames;
	
	
	public bool told;

    public bool allowCombat;
	
}
