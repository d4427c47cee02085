/*
 * Four kinds of GUI message, numbered 0 to 3, with resourceAdd as the default value.
 */
using UnityEngine;

public enum GuiMessageType{resourceAdd = 0, resourceFull = 1, energyLow = 2, wave = 3}
