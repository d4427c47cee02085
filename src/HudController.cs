/*
 * Only holds four slider references, assigned in the inspector, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour
{
    public Slider Fuel;
    public Slider Health;
    public Slider Cargo;
    public Slider Shield;
}
