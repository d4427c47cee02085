/*
 * Serializable records used by the story system: a tagged boolean flag, a setter giving the value
 * to write to a tag, and a watcher giving the value a tag must hold.
 */
using UnityEngine;

[System.Serializable]
public class StoryFlag {
	public string tag;
	public bool set;
}


[System.Serializable]
public class StoryFlagSetter {
    public string tag;
    public bool setFlagTo = false;
    public bool spent = false;

}

[System.Serializable]
public class StoryFlagWatcher {
    public string tagToWatch;
    public bool flagSwitched = false;
    [Tooltip("What value will this flag watcher consider a valid state for the flag value")]
    public bool triggerIfTrue = false;
}
