/*
 * Drops a mine prefab chosen by the ship's mine level at this position, then emits the birth
 * effect if one was found.
 */
using UnityEngine;

public class MineWeapon : MonoBehaviour {

    public GameObject mineLevelOne;
    public GameObject mineLevelTwo;
    public GameObject mineLevelThree;

    public string birthEffectString;
    private EffectsItem birthEffect;

    private GameObject curMine;

    void Start() {
        CheckWeapon();
        birthEffect = EffectsController.effectscontroller.GetParticleByID(birthEffectString);
    }

    void CheckWeapon() {
        switch (ShipController.control.mineLevel) {
            case 1:
                curMine = mineLevelOne;
                break;
            case 2:
                curMine = mineLevelTwo;
                break;
            case 3:
                curMine = mineLevelThree;
                break;
            // Levels other than 1 to 3 leave curMine unchanged, so the previous choice is kept, or
            // null if none was ever set.
            default:
                break;
        }
    }

    public void Activate() {
        // The level is rechecked on every activation, so a level change made after Start is picked
        // up.
        CheckWeapon();
        Instantiate(curMine, transform.position, Quaternion.identity);
        if (birthEffect != null) {
            birthEffect.Emit(transform.position, transform.forward, 10);
        }
    }

}
