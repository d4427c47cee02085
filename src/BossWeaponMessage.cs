/*
 * Codes for boss weapon signals, with Nothing at zero, which is also the type's default value.
 */
using UnityEngine;
public enum BossWeaponMessage {Nothing = 0, Stunned = 1, Teleport = 2, FireEverything = 3}
