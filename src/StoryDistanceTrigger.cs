/*
 * Starts a tagged book once when the ship comes within triggerDistance of this object and every
 * watched flag has reached its wanted value. Update checks only every checkEverySeconds seconds,
 * and only after FillTrigWatch has looked up the watched flags through StoryController. After the
 * book is started the trigger is spent, and it then waits for the story lock to clear before
 * writing its triggersToSet flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryDistanceTrigger : MonoBehaviour {
    private bool goodtogo = false;
    private bool storyTold = false;
    public bool spent = false;
    /// <summary>
    /// Compared with sqrMagnitude to avoid a square root: triggerDistance 5 gives 25, so an offset
    /// of (3,4,0), which has sqrMagnitude 25, does not trigger because the test is strictly less.
    /// </summary>
    private float squaredTriggerDistance;
    public float checkEverySeconds = .5f;
    private float checkTimer;
    private Vector3 distanceMemHolder;
    public float triggerDistance;
    [Tooltip("Triggers to watch. When all triggers are the listed value this trigger is valid to start the tagged book")]
    public StoryFlagWatcher[] triggersToWatch;
    [Tooltip("Triggers to set after being spent. Allows the book trigger to set others triggers for story event control")]
    public StoryFlagSetter[] triggersToSet;
    [Tooltip("Story tag to trigger ")]
    public string storyTrigger;

    List<StoryFlag> trigWatch;
	
	void Start () {
        checkTimer = 0f;
        // Deferred by 0.2 s, less than the default 0.5 s check interval, so trigWatch is normally
        // filled before the first check; the list is created on the next line, before the call
        // fires.
        Invoke("FillTrigWatch", .2f);
        trigWatch = new List<StoryFlag>();
        squaredTriggerDistance = triggerDistance * triggerDistance;
	}

    private void FillTrigWatch()
    {
        foreach (StoryFlagWatcher s in triggersToWatch)
        {
            trigWatch.Add(StoryController.controller.findFlagByTag(s.tagToWatch));
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (!spent)
        {
            checkTimer += Time.deltaTime;
            if (checkTimer > checkEverySeconds)
            {
                goodtogo = true; // Assume we are good to go.

                distanceMemHolder = SetStaticShipObject.ship.transform.position - this.transform.position;
                for (int i = 0; i < trigWatch.Count; i++)
                {
                    // A watcher that matched once latches flagSwitched and is never checked again,
                    // even if its flag changes later. The first unmet watcher stops the loop, so
                    // later watchers are not checked that tick.
                    if (!triggersToWatch[i].flagSwitched)
                    {
                        if (trigWatch[i].set == triggersToWatch[i].triggerIfTrue)
                        {
                            // The trigger flag is set. So t has met the trigger and valid!
                            triggersToWatch[i].flagSwitched = true;
                        }
                        else
                        {
                            goodtogo = false;
                            break;
                        }
                    }
                }
                
                // Check if the trigger is valid.
                if (distanceMemHolder.sqrMagnitude < squaredTriggerDistance && goodtogo &&
                    !StoryController.controller.BusyWithStory())
                {
                    StoryController.controller.LoadBook(this.storyTrigger);
                    spent = true;
                }
                checkTimer = 0f;
            }
        }
        else if(!storyTold && !StoryController.controller.StoryLocked()) {
            storyTold = true;
            SetTriggersAfterSpent();
        }
	}

    private void SetTriggersAfterSpent()
    {
        foreach (StoryFlagSetter s in triggersToSet)
        {
            StoryController.controller.setFlagByTag(s.tag, s.setFlagTo);
            // Marks the shared setter object itself as spent.
            s.spent = true;
        }
    }
}
