/*
 * Lets a component react to a named story flag: Start looks up the flag (and, when checkOtherFlag
 * is on, a second one) and may deactivate the GameObject, based on the states found. Each frame
 * Update then latches the protected spent field to true once the flag equals triggerState (and the
 * other flag equals otherTriggerState when checked). Subclasses call base.Start and base.Update
 * and act when spent is true.
 */
using UnityEngine;

public class BaseFlagWatcher : MonoBehaviour {
	protected bool spent;
	
	public string flag;

	public bool triggerState;

	public bool disableIfStateAtStart;
	public bool disableIfOtherStateAtStart;

	[Header("Optional Must be set")]
	public bool checkOtherFlag = false;
	public string otherflag;
	public bool otherTriggerState;
	public bool disableIfOtherFlagStateMatches;

	protected StoryFlag flagCache;
	protected StoryFlag otherFlage;
	// Use this for initialization
	public virtual void Start () {
	
		flagCache = StoryController.controller.findFlagByTag(flag);
		if (checkOtherFlag)
		{
			otherFlage = StoryController.controller.findFlagByTag(otherflag);
		}
		// A flag that cannot be found deactivates the object, so Update never runs with a null
		// cache.
		if (flagCache == null || (checkOtherFlag && otherFlage == null))
		{
			gameObject.SetActive(false);
		}
		else {
			if (disableIfStateAtStart)
			{
				// With the other flag checked, a matching main flag disables the object if the
				// other flag differs from otherTriggerState, or if it matches and
				// disableIfOtherFlagStateMatches is on.
				if (flagCache.set == triggerState && checkOtherFlag && otherFlage.set != otherTriggerState)
				{
					gameObject.SetActive(false);
				}
				else if (flagCache.set == triggerState && checkOtherFlag == false)
				{
					gameObject.SetActive(false);
				}
				else if (flagCache.set == triggerState && checkOtherFlag && otherFlage.set == otherTriggerState && disableIfOtherFlagStateMatches == true)
				{
					gameObject.SetActive(false);
				}
			}
			else if (disableIfOtherStateAtStart)
			{
				if (flagCache.set != triggerState)
				{
					gameObject.SetActive(false);
				}
			}
		}
	}

	public virtual void Update () {
	
		if (flagCache.set == triggerState && spent == false && checkOtherFlag == false)
		{
			spent = true;			
		}
		else if (flagCache.set == triggerState && spent == false && checkOtherFlag == true && otherFlage.set == otherTriggerState)
		{
			spent = true;			
		}
		else if (flagCache.set != triggerState)
		{
			spent = false;
		}
	}
}
