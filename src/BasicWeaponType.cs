/*
 * Numbers seven weapon kinds explicitly from 0 to 6, with the deployable pulse laser last.
 */
using UnityEngine;

public enum BasicWeaponType{
    PulseLaser = 0,
    IonBeam = 1,
    MassAcc = 2,
    Missile = 3,
    Plasma = 4,
    Railgun = 5,
    DeployablePulseLaser = 6
}
