/*
 * Once at Start, checks each listed flag against its expected state and, if all match, writes
 * stateToSetFlagTo into FlagToSet.
 */
using UnityEngine;

public class SetFlagOnStartCheck : MonoBehaviour {
	
	
	[System.Serializable]
	public class FlagSet
	{
		public string flagToCheck;
		public bool stateOfFlag;
		
	}
	
	public FlagSet[] flags;
	
	public string FlagToSet;
	public bool stateToSetFlagTo;
	
	
	
	void Start () {
		
		

		// With an empty flags array nothing clears this, so the flag is always set.
		bool allmatched = true;

			for (int j = 0; j < flags.Length; j++)
			{
                if (StoryController.controller.findFlagByTag(flags[j].flagToCheck).set != flags[j].stateOfFlag)
                {
                    allmatched = false;

                    break;

                }
			}


        if (allmatched)
        {
            StoryController.controller.findFlagByTag(FlagToSet).set = stateToSetFlagTo;
        }
		
		
		
	}
}
