/*
 * Once the watched flag is spent, waits time seconds and then writes setTimerFlagTo into a second
 * flag, flagToSetAfterTime, then deactivates.
 */
using UnityEngine;

public class SetFlagAfterTimeOnFlagSet : BaseFlagWatcher {

	public string flagToSetAfterTime;
	public bool setTimerFlagTo;
	public float time;
	private float timer;
	private bool timerCountdown;
	
	private StoryFlag timerflag;
	// Use this for initialization
	void Start () {
		base.Start();

		timerflag = StoryController.controller.findFlagByTag(flagToSetAfterTime);
		timer = 0.0f;

	}
	
	// Update is called once per frame
	void Update () {

		base.Update();
		if (spent){

			// The first spent frame only starts the countdown. The timer grows from the next
			// frame, fires once it is strictly above time, and pauses while spent is false.
			if (!timerCountdown)
			{
				timer = 0;
				timerCountdown = true;
			}
			else
			{
				timer += Time.deltaTime;
				if (timer > time)
				{
					timerflag.set = setTimerFlagTo;
					gameObject.SetActive(false);
				}
			}	}
	}
}
