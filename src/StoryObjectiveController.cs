using UnityEngine;
using System.Collections.Generic;

public class StoryObjectiveController : MonoBehaviour {

    public StoryObjectiveData[] objectiveText;
    public bool debug = true;
    private Dictionary<string, StoryFlag> flags = new Dictionary<string, StoryFlag>();

	// Use this for initialization
	void Start () {
        // Find all the flags.
        foreach(StoryObjectiveData s in objectiveText)
        {
            StoryFlag sf = StoryController.controller.findFlagByTag(s.tagToWatch);
            // Flag Found.
            if (sf != null)
            {
                // Check the flag does not exist
                if (!flags.ContainsKey(s.tagToWatch))
                {
                    flags.Add(s.tagToWatch, sf);
                }
                // check the flag for removal when exists.
                sf = StoryController.controller.findFlagByTag(s.removeTagWhen);
                if (sf != null)
                {
                    if (!flags.ContainsKey(s.removeTagWhen))
                    {
                        flags.Add(s.removeTagWhen, sf);
                    }
                }
            }
            else
            {
                s.active = false;
            }
        }

        // now check to see if the state is at removal state already.
        foreach(StoryObjectiveData s in objectiveText)
        {
            if (flags.ContainsKey(s.removeTagWhen) && flags[s.removeTagWhen].set == s.removeTagValue)
            {
                s.active = false;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        if(ShipController.control.isMainMenu)
            return;

        if (StoryObjective.instance != null)
        {
            for (int i = 0; i < this.objectiveText.Length; i++)
            {
                StoryObjectiveData sobject = this.objectiveText[i];
                
                // If active.
                if (sobject.active)
                {
                    if(debug)
                    {
                        if (!this.flags.ContainsKey(sobject.tagToWatch))
                        {
                            Debug.Log("No Flag called " + sobject.tagToWatch);
                        }
                        if (!this.flags.ContainsKey(sobject.removeTagWhen))
                        {
                            Debug.Log("No Flag called on removal " + sobject.removeTagWhen);
                        }
                    }



                    // When switched to true and the objective has not been set
                    if (!sobject.objectivesent &&
                        this.flags[sobject.tagToWatch].set == sobject.tagValue)
                    {
                        // Set objective has been sent
                        sobject.objectivesent = true;
                        // Add text
                        StoryObjective.instance.AddObjective(sobject.Text);
                    }

                    if (this.flags.ContainsKey(sobject.removeTagWhen) && this.flags[sobject.removeTagWhen].set == sobject.removeTagValue)
                    {
                        sobject.active = false;
                        StoryObjective.instance.RemoveObject(sobject.Text);
                    }
                }
            }
        }
	}
}
