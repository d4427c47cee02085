/*
 * After the base watcher reports spent, optionally stops all camera following, then moves the main
 * camera to this object, tweened over lerpCameraTime or instantly. The object then deactivates
 * itself, so this runs once.
 */
using UnityEngine;

public class StoryTriggerCamera : BaseFlagWatcher {
	
	public bool disableFollowScript = false;
	public bool lerpCamera = false;
    public float lerpCameraTime = 0f;

    bool goodtogo = false;

    // Use this for initialization
    void Start()
    {
        base.Start();
    }


	// Update is called once per frame
	void Update () {
        base.Update();
        if (spent)
        {
            
            if (disableFollowScript)
            {
                StoryController.controller.disableFollow();
            }
                
            if (lerpCamera)
            {
                StoryController.controller.LerpMainCamera(this.transform.position, true, lerpCameraTime);
            }
            else
            {
                StoryController.controller.LerpMainCamera(this.transform.position, false, 0f);
            }
            gameObject.SetActive(false);
        }
	}
}
