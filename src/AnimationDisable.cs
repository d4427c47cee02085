/*
 * Hides this object and closes the MothershipGUI panel from disableMe.
 */
using UnityEngine;

public class AnimationDisable : MonoBehaviour
{

    public void disableMe()
    {
        this.gameObject.SetActive(false);
        MothershipGUI.instance.DisablePanel();
    }

}
