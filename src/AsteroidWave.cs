/*
 * A plain serializable record of an enemy type's wave counts, thresholds and timers, with no logic
 * of its own.
 */
using UnityEngine;
using System;

[Serializable]
public class AsteroidWave
{
    public EnemyTypes enemyType;
    public int quantityOfEnemy;
    public int waveQuantity;
    public int spawnWhenBelow;
    public int addToWaveQuantity;
    public int lastWaveNumber;
    public float waveTimer;
    public float currentTimer;
    public float timeBetweenSpawn;
}
