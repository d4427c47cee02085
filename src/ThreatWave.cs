/*
 * Serializable settings for one enemy wave: enemy type, threat thresholds, quantity and spawn-time
 * ranges, wave timing, reward ranges, a boss flag, and randomization ranges for tint, scale and
 * health. It has no methods, and every field is public.
 */
using UnityEngine;

[System.Serializable]
public class ThreatWave
{
    public string name;

    public EnemyTypes typeOfEnemy;

    [Range(0,1000)]
    public float minimumThreatLevel;
    /// <summary>
    /// Range only limits editing in the inspector, here keeping the value between 0.05 and 1000;
    /// values set from code are not clamped.
    /// </summary>
    [Range(0.05f, 1000)]
    public float maximumSpawnThreatLevel;

    [Header("Minimum and Maximum Quantities")]
    public int minimumQuantity;
    public int maximumQuantity;

    [Tooltip("The longest it will take to spawn 1 new ship")]
    public float maximumSpawnTime;
    [Tooltip("The shortest it will take to spawn 1 new ship")]
    public float minimumSpawnTime;

    public float waveTimeMin;
    public float waveTimeMax;

    public float waveTime;
    public float waveTimer;

    public float threatPercentage;

    public float currentEnemies;

    public bool stopWavesAfterMaxThreatLevelReached;

    [Header("Wave Resources")]
    public bool waveGivesReward;
    public int minThreatResources;
    public int maxThreatResources;
    public int minEnemiesToSplit;
    public int maxEnemiesToSplit;

    [Header("Boss Wave values")]
    public bool isBossWave;

    [Header("Randomization")]
    public bool RandomizeSpawns;
    public Color[] unitTint;
    public Vector3 minScale;
    public Vector3 maxScale;
    public float minHealthMultiplier;
    public float maxHealthMultiplier;
}
