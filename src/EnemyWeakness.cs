/*
 * A serializable pair of a damage type and a float bonus, editable in Inspector arrays.
 */
using UnityEngine;

[System.Serializable]
public class EnemyWeakness {
	public DamageType typeOfDamage;
	public float damageBonus;
}
