/*
 * Spawns enemy waves that scale with a threat level derived from collected resources. Each frame,
 * for every non-boss wave, it counts live enemies. Once the ship is far enough from the world
 * origin and the threat is within the wave's band, it advances the wave timer. When a timer
 * expires, it tops the wave up to a threat-scaled target count. Enemies come from the pool and are
 * placed by staggered coroutines at random offsets around the ship, and a few may carry split
 * reward resources. Optionally, due waves are held until all are ready. deductEnemy keeps the live
 * counts in step as enemies leave, and music follows whether any are alive.
 */
using UnityEngine;
using System.Collections;

public class ThreatSpawn : MonoBehaviour
{
    public ThreatWave[] waves;
    public LevelData curlevel;
    /// <summary>
    /// Set by the first instance's Start; later instances leave it unchanged.
    /// </summary>
    public static ThreatSpawn spawncontrol;
    // Ship Bonus can offset threat level if it a level has minimum threat, but plenty of resources
    public float threatBonus;

    public float minimumSpawnRadius;
    public float maximumSpawnRadius;

    /// <summary>
    /// Squared in Start and compared with the sqrMagnitude of the ship's position, which is its
    /// distance from the world origin.
    /// </summary>
    public float spawnDistanceFromBase;
    // Debug
    public bool blockSpawn;

    // If true, will wait for slowest wave to catch up before spawning... ie, attempts to synconise wave time for group spawn
    public bool waitForSlowestWave;
    public bool demoLevel;

    string readOutInfo;
    ThreatWave w;

    // Forcing waves to synchronise up
    bool waveSync = false;
    /// <summary>
    /// waveReady counts due waves held back for sync; waveCount counts those plus waves still
    /// timing.
    /// </summary>
    int waveReady = 0;
    int waveCount = 0;
    bool wavewent = false;
    // Use this for initialization

    void Start()
    {
        if (spawncontrol == null)
        {
            spawncontrol = this;
        }
        curlevel = ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag);
        spawnDistanceFromBase = Mathf.Pow(spawnDistanceFromBase, 2f);
    }

    void Update()
    {

        if (ShipController.control.isMainMenu)
            return;
        // 200 collected plus 300 held, over a maximum of 1000, gives 500, before threatBonus is
        // added.
        LevelController.levelcontroller.currentThreatLevel = (((float)curlevel.resourcesCollected + ShipController.control.gameResources) / curlevel.maximumResources) * 1000 + threatBonus; // Can get over 1000 with threat bonus
        float threatLevel = LevelController.levelcontroller.currentThreatLevel;
        wavewent = false;
        bool hasEnemies = false;
        readOutInfo = string.Empty;
        float lastTime = 0f;
        waveReady = 0;
        waveCount = 0;
        {
            // Decide if a wave needs to launch based on wave time

            float factor; // temperary for spawn timing
            int quantityJump;
            float adjustSpawnTime;
            if (!CombatController.combatcontroller.bossMode && !blockSpawn)
            {
                for (int i = 0; i < waves.Length; i++)
                {
                    w = waves[i];
                    if (!w.isBossWave)
                    {

                        if (w.currentEnemies > 0)
                        {
                            // Only set inside this loop, so during boss mode or blockSpawn it
                            // stays false.
                            hasEnemies = true;
                            readOutInfo += w.currentEnemies + " " + w.name + "\r\n";
                        }



                        if (SetStaticShipObject.ship.transform.position.sqrMagnitude > spawnDistanceFromBase)
                        {
                            // Each wave's spawn stagger starts from zero.
                            lastTime = 0;
                            if (w.minimumThreatLevel < threatLevel)
                            {
                                if (w.stopWavesAfterMaxThreatLevelReached == false || w.maximumSpawnThreatLevel >= threatLevel)
                                {
                                    if (!demoLevel && CombatController.combatcontroller.CanEnemyFire() == true)
                                        w.waveTimer += Time.deltaTime;
                                    if (w.waveTimer > w.waveTime)
                                    {
                                        // With waitForSlowestWave, a due wave keeps its expired
                                        // timer and only counts as ready. When every wave counted
                                        // this frame is ready, waveSync lets them all spawn
                                        // through the else branch on the next frame.
                                        if (waitForSlowestWave && !waveSync)
                                        {
                                            waveCount++;
                                            waveReady++;
                                        }
                                        else
                                        {
                                            wavewent = true;
                                            // The threat's position within the wave's band, capped
                                            // at 1. A minimum of 200, a maximum of 800 and a
                                            // threat of 550 give 0.583.
                                            factor = (threatLevel - w.minimumThreatLevel) / (w.maximumSpawnThreatLevel - w.minimumThreatLevel);
                                            if (factor > 1)
                                                factor = 1;
                                            // Target count. Minimum 2, maximum 8 and factor 0.583
                                            // give 5 after truncation. With 2 alive the wave adds
                                            // 3; with 5 or more it adds none, though its timer
                                            // still resets below.
                                            quantityJump = (int)(w.minimumQuantity + ((w.maximumQuantity - w.minimumQuantity) * factor));
                                            if (quantityJump > w.currentEnemies)
                                            {
                                                quantityJump -= (int)w.currentEnemies;
                                                if (quantityJump < 0)
                                                    quantityJump = 0;
                                                if (quantityJump > w.maximumQuantity)
                                                    quantityJump = w.maximumQuantity;

                                                if (quantityJump != 0)
                                                    GuiController.report.QueueWave(w.name, quantityJump);

                                                int realCurrentSpawnFragment = 0;
                                                int fragRes = 0;
                                                if (!CombatController.combatcontroller.bossMode && w.waveGivesReward)
                                                {
                                                    // Integer Random.Range excludes its upper bound, so
                                                    // the value runs from minEnemiesToSplit to
                                                    // maxEnemiesToSplit minus one, then is capped at the
                                                    // spawn count.
                                                    realCurrentSpawnFragment = UnityEngine.Random.Range(w.minEnemiesToSplit, w.maxEnemiesToSplit);
                                                    if (realCurrentSpawnFragment > quantityJump)
                                                        realCurrentSpawnFragment = quantityJump;
                                                    
                                                    // The resource pool is interpolated by factor and
                                                    // scaled by the share of the new total not already
                                                    // alive. It is then divided evenly among the
                                                    // carriers.
                                                    fragRes = (int) ((w.minThreatResources + (w.maxThreatResources - w.minThreatResources) * factor) * (1f-(w.currentEnemies/(quantityJump + w.currentEnemies))));
                                                    if (realCurrentSpawnFragment > 0)
                                                    {
                                                        fragRes = fragRes / realCurrentSpawnFragment;
                                                    }
                                                }

                                                // The gap between successive spawns shrinks as
                                                // threat rises. A maximum of 2 s, a minimum of 0.5 s
                                                // and factor 0.5 give 1.25 s, so enemies appear at
                                                // 0, 1.25 and 2.5 s.
                                                adjustSpawnTime = w.maximumSpawnTime - (w.maximumSpawnTime - w.minimumSpawnTime) * factor;
                                                for (int en = 0; en < quantityJump; en++)
                                                {
                                                    BaseEnemy e = EnemyPoolController.poolControl.inactiveEnemy(w.typeOfEnemy);
                                                    // A null from the pool skips that enemy and does not
                                                    // count it, but lastTime still advances.
                                                    if (e != null)
                                                    {
                                                        // Marked as spawning at once, before the coroutine
                                                        // delay has passed.
                                                        e.isSpawning = true;
                                                        if (realCurrentSpawnFragment > 0)
                                                        {
                                                            // The first realCurrentSpawnFragment enemies the
                                                            // pool supplies carry the resources.
                                                            e.resourcesToDrop = fragRes;
                                                            realCurrentSpawnFragment--;
                                                        }

                                                        StartCoroutine(SpawnEnemy(lastTime, SetStaticShipObject.ship.transform.position + StarMaths.randomPointInsideCircleMinDistance(maximumSpawnRadius, minimumSpawnRadius), e, w));
                                                        w.currentEnemies++;
                                                    }
                                                    lastTime += adjustSpawnTime;
                                                }
                                            }
                                            // The next interval also shrinks with threat. Factor
                                            // 0.583 gives waveTimeMin plus 41.7% of the range.
                                            w.waveTime = w.waveTimeMin + (w.waveTimeMax - w.waveTimeMin) * Mathf.Clamp(1f - factor, 0f, 1f);
                                            w.waveTimer = 0f;
                                        }
                                    }
                                    else
                                    {
                                        // Counts a wave still timing, so sync waits for it.
                                        waveCount++;
                                    }
                                }
                            }
                        }
                    }
                }

                // If all of the waves are ready to spawn, then force waves to synchronise the next frame
                if (waveSync == false && waveCount != 0 && waveCount == waveReady)
                {
                    waveSync = true;
                }

                // If wave has gone on, then turn off wave synchronisation.
                if (wavewent && waveSync)
                {
                    waveSync = false;
                }

            }
            // Combat music plays while any wave has live enemies; otherwise ambient music returns.
            // Neither changes in boss mode.
            if (hasEnemies && !CombatController.combatcontroller.bossMode)
            {
                if (!AudioController.music.isCombatPlaying())
                {
                    AudioController.music.SetMusic("combat");
                }
            }
            else
            {
                if (AudioController.music.isCombatPlaying() && !CombatController.combatcontroller.bossMode)
                {
                    AudioController.music.SetMusic("ambient");
                }
            }

        }
    }

    public Vector3 RequestNewPosition()
    {
        // A fresh spawn point offset from the ship, using the same radii as wave spawns.
        return SetStaticShipObject.ship.transform.position + StarMaths.randomPointInsideCircleMinDistance(maximumSpawnRadius, minimumSpawnRadius); 
    }

    IEnumerator SpawnEnemy(float wait, Vector3 position, BaseEnemy spawnee, ThreatWave wave)
    {
        // The wait is the enemy's stagger offset, and threatWave is assigned only after Spawn has
        // run.
        yield return new WaitForSeconds(wait);
        spawnee.Spawn(position);
        spawnee.threatWave = wave;

    }

    /// <summary>
    /// Decrements the first wave, in array order, that has this enemy type and a live count. If
    /// none match, nothing changes.
    /// </summary>
    public void deductEnemy(EnemyTypes et)
    {
        int index = 0;
        bool enemyfound = false;
        for (int i = 0; i < waves.Length; i++)
        {
            if (waves[i].typeOfEnemy == et && waves[i].currentEnemies > 0)
            {
                index = i;
                enemyfound = true;
                break;
            }
        }
        if (enemyfound)
        {
            waves[index].currentEnemies--;
        }
    }

    /// <summary>
    /// Sums maximumQuantity per enemy type index, boss waves included. Two waves of one type with 4
    /// and 6 give 10.
    /// </summary>
    public int[] QuantitiesOfEnemies()
    {
        int[] enemyQuanities = new int[System.Enum.GetNames(typeof(EnemyTypes)).Length];
        System.Array.Clear(enemyQuanities, 0, enemyQuanities.Length);

        foreach (ThreatWave wave in waves)
        {
            int indexEnemy = (int)wave.typeOfEnemy;
            int quanity = wave.maximumQuantity;
            enemyQuanities[indexEnemy] += quanity;
        }
        return enemyQuanities;
    }

    /// <summary>
    /// Zeroes the live counts and leaves the timers as they are.
    /// </summary>
    internal void CleanUp()
    {

        foreach (ThreatWave wave in waves)
        {
            wave.currentEnemies = 0;
        }
    }
}
