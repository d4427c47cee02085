/*
 * Story objective kept as a first-instance singleton, holding a de-duplicated list of lines. Its
 * text is each line followed by a size-reduced glyph, with the lines joined by CRLF, and it is
 * complete when the public storydone flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryObjective : Objective {
	public static StoryObjective instance;
	private List<string> storyobjective= new List<string>();

	public bool storydone;
	// Use this for initialization
	void Start () {
		if(instance==null){
			instance=this;
		}else{
			// Destroy(this) removes only this extra component, not its GameObject.
			Destroy(this);
		}
	}
	
	public void AddObjective(string obj){
		if(!storyobjective.Contains(obj)){
			storyobjective.Add(obj);
		}
	}

	public void RemoveObject(string obj){
		storyobjective.Remove( obj);
	}

	public override string ObjectiveText(){
		string final=string.Empty;
		for(int c=0;c<storyobjective.Count;c++){
			final+=storyobjective[c]+"   <size=-5>\uE132</size>";
			// No line break is added after the last entry, so the text has no trailing newline.
			if(c<storyobjective.Count-1){
				final+="\r\n";
			}
		}
		return final;
	}

	public override bool ObjectiveComplete(){
		return storydone;
	}
}
