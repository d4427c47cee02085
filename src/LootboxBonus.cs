using UnityEngine;
using System;

[Serializable]
public class LootboxBonus
{
    /// <summary>
    /// Name of the bonuses.
    /// </summary>
    public string name = string.Empty;

    /// <summary>
    /// The type of bonus that will be loaded to game.
    /// </summary>
    public LootboxBonusType bonusType;

    /// <summary>
    /// The trash lootbox minimum bonus value.
    /// </summary>
    public float trashRangeMin;

    /// <summary>
    /// The trash lootbox maximum bonus value.
    /// </summary>
    public float trashRangeMax = 0.01f;

    /// <summary>
    /// The elite lootbox minimum bonus value.
    /// </summary>
    public float eliteRangeMin;

    /// <summary>
    /// The elite lootbox maximum bonus value.
    /// </summary>
    public float eliteRangeMax = 0.01f;

    /// <summary>
    /// Description for UI use.
    /// </summary>
    public string description;

    /// <summary>
    /// The category that this upgrade bonus belongs to.
    /// </summary>
    public LootboxBonusTypeCategory typeCategory;

    /// <summary>
    /// How much this value will influence the score roll.
    /// </summary>
    public int rollScore = 1;

    /// <summary>
    /// How much this value will influence the elite score roll.
    /// </summary>
    public int eliteRollScore = 1;

    /// <summary>
    /// Max value that this bonus can reach.
    /// </summary>
    public float maximumValue = 0.5f;
}
