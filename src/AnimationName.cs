/*
 * Names two animation styles, Pulse and Flicker, each with a fixed integer value.
 */
using UnityEngine;

public enum AnimationName{
    Pulse = 0,
    Flicker = 1
}
