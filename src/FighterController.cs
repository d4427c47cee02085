/*
 * Drives looping animations. The engine animator's Speed toggles between 5 and 0 every second,
 * starting after one second. Every laser animator receives the Fire trigger every two seconds,
 * starting after two seconds.
 */
using UnityEngine;

public class FighterController : MonoBehaviour {

    public Animator EngineEffects;
    public Animator[] LaserEffects;

    private float Speed;

    // Use this for initialization
    void Start () {
        Invoke("ActivateEngines", 1);
        Invoke("FireTheLasers", 2);
    }

    // Update is called once per frame
    void Update () {

    }

    private void FireTheLasers()
    {
        foreach (Animator laser in LaserEffects)
        {
            laser.SetTrigger("Fire");
        }
        Invoke("FireTheLasers", 2);
    }

    private void ActivateEngines()
    {
        Speed = 5;
        EngineEffects.SetFloat("Speed", Speed);
        Invoke("DeactivateEngines", 1);
    }

    private void DeactivateEngines()
    {
        Speed = 0;
        EngineEffects.SetFloat("Speed", Speed);
        Invoke("ActivateEngines", 1);
    }
}
