/*
 * Two connection kinds, with Connection at zero and so the type's default value.
 */
using UnityEngine;
public enum ConnectionType { Connection = 0, ModifyNode = 1}
