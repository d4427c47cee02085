/*
 * Holds one objective: Text is shown when tagToWatch equals tagValue and removed when
 * removeTagWhen equals removeTagValue.
 */
using UnityEngine;

[System.Serializable]
public class StoryObjectiveData
{
    public bool objectivesent = false;
        public string tagToWatch;
        public bool tagValue;

    public string Text;

    public string removeTagWhen;
    public bool removeTagValue;
    [HideInInspector]
    public bool active = true;

}
