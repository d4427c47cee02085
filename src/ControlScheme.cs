/*
 * Five control layouts, four Dpad placements plus Fullscreen, numbered 0 to 4.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public enum ControlScheme{
    DpadLowerLeft = 0,
    DpadLeft = 1,
    DpadLowerRight = 2,
    DpadRight = 3,
    Fullscreen = 4
}
