/*
 * After the base watcher is spent and no story is locked, locks the story controller and starts
 * storyTag, either at once or after TimeToStart seconds. Before starting, it can set ship hull and
 * shield values, and afterwards it can write setFlagTo to the watched flag.
 */
using UnityEngine;

public class TriggerFlagStateStartStory : BaseFlagWatcher {
	
	public bool setHealth = false;
	public float hullValue = 0f;
	public bool setShield = false;
	public float shieldValue = 0f;
	public bool delayStart = false;
	public float TimeToStart;
	public string storyTag;
	public bool setFlagAfterTrigger = false;
	public bool setFlagTo = false;
	// Use this for initialization
	void Start () {
		// Init
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		
		// If spent run it unless busy.
		if (spent && !delayStart && !StoryController.controller.StoryLocked())
		{
			// Locking here makes StoryLocked return true for other triggers, including during a
			// TimeToStart wait.
			StoryController.controller.LockStory();
			DelayedStart();
			this.gameObject.SetActive(false);
			if (this.setFlagAfterTrigger)
			{
				this.flagCache.set = setFlagTo; 
			}
		}
		else if (spent && delayStart && !StoryController.controller.StoryLocked())
		{
			StoryController.controller.LockStory();
			Invoke("DelayedStart", TimeToStart);
			this.gameObject.SetActive(false);
			if (this.setFlagAfterTrigger)
			{
				this.flagCache.set = setFlagTo; 
			}
		}
	}
	
	void DelayedStart()
	{
		if (setHealth)
		{
			ShipController.control.gameHealth = hullValue;
		}
		if (setShield)
		{
			ShipController.control.gameShield = shieldValue;
		}
		StoryController.controller.LoadBook(storyTag);
	}
}
