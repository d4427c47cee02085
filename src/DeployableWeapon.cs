/*
 * Three deployable slots plus None, which is zero and so the default value.
 */
using UnityEngine;

public enum DeployableWeapon{ None = 0, Deployable1 = 1, Deployable2 = 2, Deployable3 = 3}
