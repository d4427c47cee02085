/// <summary>
/// Lists enemy ship kinds in four tiers of thirteen, numbered without gaps. A ship's value is
/// thirteen times its tier minus one, plus its slot in tier one. For example, T3Destroyer is 26 + 9
/// = 35, and T4Carrier is 39 + 12 = 51. Every tier keeps the same order, so inserting an entry in
/// the middle would shift every later number and break this arithmetic.
/// </summary>
[System.Serializable]
public enum EnemyTypes{
    /* Tier 1 */
    // For Drone Logic Reasons make sure T1 Scout is the 0 spot.
    ScoutShip = 0,
    LightAttack = 1,
    HeavyAttack = 2,
    LightCorvette = 3,
    HeavyCorvette = 4,
    LightFrigate = 5,
    HeavyFrigate = 6,
    CapitalShip = 7,
    IonFrigate = 8,
    Destroyer = 9,
    Assassin = 10,
    Protector = 11,
    Carrier = 12,

    /* Tier 2 */
    T2ScoutShip = 13,
    T2LightAttack = 14,
    T2HeavyAttack = 15,
    T2LightCorvette = 16,
    T2HeavyCorvette = 17,
    T2LightFrigate = 18,
    T2HeavyFrigate = 19,
    T2CapitalShip = 20,
    T2IonFrigate = 21,
    T2Destroyer = 22,
    T2Assassin = 23,
    T2Protector = 24,
    T2Carrier = 25,

    /* Tier 3 */
    T3ScoutShip = 26,
    T3LightAttack = 27,
    T3HeavyAttack = 28,
    T3LightCorvette = 29,
    T3HeavyCorvette = 30,
    T3LightFrigate = 31,
    T3HeavyFrigate = 32,
    T3CapitalShip = 33,
    T3IonFrigate = 34,
    T3Destroyer = 35,
    T3Assassin = 36,
    T3Protector = 37,
    T3Carrier = 38,

    /* Tier 4 */
    T4ScoutShip = 39,
    T4LightAttack = 40,
    T4HeavyAttack = 41,
    T4LightCorvette = 42,
    T4HeavyCorvette = 43,
    T4LightFrigate = 44,
    T4HeavyFrigate = 45,
    T4CapitalShip = 46,
    T4IonFrigate = 47,
    T4Destroyer = 48,
    T4Assassin = 49,
    T4Protector = 50,
    T4Carrier = 51
}
