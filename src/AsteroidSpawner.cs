/*
 * Builds a level's asteroids and scrap caches from the LevelController settings. GatherInfo sorts
 * the level's prefabs by kind, then picks a spaced-out position, easy and rare flags and a prefab
 * for every slot, and queues each one as a Mineable in spawnList. BuildMineables instantiates that
 * list, sets each Asteroid's health, resources, scale and icon, then rescans the A* graph.
 * GenerateAsteroids does the same work in one pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Spawn plan for one slot, filled by GatherInfo and read by BuildMineables; GatherInfo replaces
/// the default random spawnRotation with a fresh one.
/// </summary>
public class Mineable
{
    public bool easyRoid = false;
    public bool rareRoid = false;
    public Vector3 spawnLocation = Vector3.zero;
    public Quaternion spawnRotation = UnityEngine.Random.rotation;
    public bool scrapCache = false;
    public GameObject prefab;
}

public class AsteroidSpawner : MonoBehaviour {

    private LevelController lc;
    private LevelAsteroid[] mineables;
    private GameObject[] roidPrefab;
    private GameObject[] scrapPrefab;
    private LevelData curlevel;
    private int totalMineables;
    private int easyRoids;
    private int rareRoids;
    /// <summary>
    /// Only ever appended to here, so a second GatherInfo call queues another full field behind the
    /// first, and BuildMineables instantiates both.
    /// </summary>
    private List<Mineable> spawnList = new List<Mineable>();

    /// <summary>
    /// Minimum gap between any two spawn points; each placement loop keeps drawing candidates until
    /// one is at least this far from every point already taken.
    /// </summary>
    public float minSpawnDistance = 0.8f;

    /// <summary>
    /// When false, Start returns before gathering anything, so spawnList stays empty and nothing
    /// spawns.
    /// </summary>
    public bool GenerateAsteroidsForThisLevel = true;


	// Use this for initialization
	void Start () {
        if (!GenerateAsteroidsForThisLevel)
        {
            return;
        }
        GatherInfo();
        BuildMineables();
	}


    public void GatherInfo()
    {

        lc = LevelController.levelcontroller;
        mineables = LevelController.levelcontroller.asteroids;
        // The easy-asteroid count and distance come from the ship's LevelData for this level tag,
        // while the rare count and every other setting come from the LevelController.
        curlevel = ShipController.control.FindLevelDataByTag(lc.levelTag);
        // One slot per asteroid plus one per scrap cache; for example, maxAsteroids 20 and
        // maxScrapCaches 5 give 25 slots.
        totalMineables = lc.maxAsteroids + lc.maxScrapCaches;
        easyRoids = curlevel.easyAsteroids;
        rareRoids = lc.rareSpawns;
        // The first pass only counts each kind so both arrays can be sized exactly; for example, 5
        // entries with 2 marked isScrapRoid give 3 asteroid prefabs and 2 scrap prefabs.
        int roidcount = 0;
        int scrapcount = 0;

        //count what asteroid molds there are available and what are scrap molds
        for (int i = 0; i < mineables.Length; i++)
        {
            if (mineables[i].isScrapRoid)
            {
                scrapcount++;
            }
            else
            {
                roidcount++;
            }
        }

        //build the two arrays for each type of mined object
        roidPrefab = new GameObject[roidcount];
        scrapPrefab = new GameObject[scrapcount];

        // The counters are reused as write positions for the second pass, which copies each prefab
        // into the array of its kind in the order the level lists them.
        roidcount = 0;
        scrapcount = 0;

        for (int i = 0; i < mineables.Length; i++)
        {

            if (mineables[i].isScrapRoid)
            {
                scrapPrefab[scrapcount] = mineables[i].asteroidPrefab;
                scrapcount++;
            }
            else
            {
                roidPrefab[roidcount] = mineables[i].asteroidPrefab;
                roidcount++;
            }
        }

        // Create a list of Vector 3 to store all the Mineable locations
        List<Vector3> locationlist = new List<Vector3>();

        /*
         * cycle through all of the roids, find a location and test it's distance to see if it's been used
         * then generate the rest of the tags and values and add it to the spawn list
         */
        bool hasLocation = false, easyRoid = false, rareRoid = false, isScrapRoid = false;

        Vector3 location = Vector3.zero;

        // also produce a list of what mineable is on what location ( the index should correspond with the Location list for ease);
        for (int i = 0; i < totalMineables; i++)
        {

            // Flags reset for each slot, so a slot is easy or rare only if this iteration sets it.
            isScrapRoid = rareRoid = hasLocation = easyRoid = false;

            // Easy asteroids take the first easyRoids slots. Their point comes from StarMaths with
            // a random range of 0 to 2 and the level's easyAsteroidDistance, not from the level's
            // spawn distances.
            if (easyRoids > 0)
            {
                while (!hasLocation)
                {
                    location = StarMaths.randomPointInsideCircleMinDistance(UnityEngine.Random.Range(0f, 2f), curlevel.easyAsteroidDistance);

                    hasLocation = true;

                    foreach (Vector3 loc in locationlist)
                    {
                        // The candidate is rejected at the first earlier point closer than
                        // minSpawnDistance. The while loop then draws again, and it exits only
                        // once a candidate clears every stored point.
                        if ((loc - location).magnitude < minSpawnDistance)
                        {
                            hasLocation = false;
                            break;
                        }
                    }
                }

                easyRoids--;
                easyRoid = true;
            }
            else
            {
                while (!hasLocation)
                {
                    // Ordinary slots use the level's spawn band: with minimumSpawnDistance 10 and
                    // maximumSpawnDistance 50, StarMaths gets a range of 40 and a minimum distance
                    // of 10.
                    location = StarMaths.randomPointInsideCircleMinDistance(lc.maximumSpawnDistance - lc.minimumSpawnDistance, lc.minimumSpawnDistance);
                    hasLocation = true;
                    foreach (Vector3 loc in locationlist)
                    {
                        if ((loc - location).magnitude < minSpawnDistance)
                        {
                            hasLocation = false;
                            break;
                        }
                    }
                }

                // Rare status goes to the first rareRoids slots after the easy ones, so an easy
                // slot is never rare.
                if (rareRoids > 0)
                {
                    rareRoids--;
                    rareRoid = true;
                }
            }



            // Stored before the next slot so that later candidates are spaced against it.
            locationlist.Add(location);

            Mineable roid = new Mineable();
            roid.easyRoid = easyRoid;
            roid.rareRoid = rareRoid;
            roid.spawnLocation = location;
            roid.spawnRotation = UnityEngine.Random.rotation;

            // The slot index alone picks the kind: with 20 asteroids and 5 scrap caches, slots 0
            // to 19 get asteroid prefabs and slots 20 to 24 get scrap prefabs. Because easy and
            // rare flags are spent from slot 0, they land on asteroids unless their counts run
            // past maxAsteroids.
            if (i < lc.maxAsteroids)
            {
                roid.scrapCache = false;
                // The int overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to Length minus 1; Floor and ToInt32 leave it unchanged.
                roid.prefab = roidPrefab[Convert.ToInt32(Mathf.Floor(UnityEngine.Random.Range(0, roidPrefab.Length)))];
            }
            else
            {
                roid.prefab = scrapPrefab[Convert.ToInt32(Mathf.Floor(UnityEngine.Random.Range(0, scrapPrefab.Length)))];
                roid.scrapCache = true;
            }

            spawnList.Add(roid);

        }

    }

    /// <summary>
    /// The health and resource values written here are in place before Asteroid.Start copies health
    /// into startHealth.
    /// </summary>
    public void BuildMineables()
    {

        //run through all the asteroids and assign them health, values, colours
        for (int i = 0; i < spawnList.Count; i++)
        {
            // Each prefab must carry an Asteroid component, because its values are written
            // straight away.
            GameObject newroid = Instantiate(spawnList[i].prefab, spawnList[i].spawnLocation, spawnList[i].spawnRotation);
            
            Asteroid roidscript = newroid.GetComponent<Asteroid>();
            //calculate the distance percentage between the min and max values
            if (spawnList[i].rareRoid)
            {

                // Rare asteroids skip distance scaling: health, resource count and uniform scale
                // are drawn straight from the rare ranges, and they are never marked easy.
                roidscript.health = UnityEngine.Random.Range(lc.rareMinHealth, lc.rareMaxhealth);
                // Convert.ToInt32 rounds to the nearest whole number, with halves going to the
                // even neighbour, rather than truncating.
                roidscript.resourceQuantity = Convert.ToInt32(UnityEngine.Random.Range(lc.rareMinResources, lc.rareMaxResources));
                float roidscale = UnityEngine.Random.Range(lc.rareMinScale, lc.rareMaxScale);
                roidscript.transform.localScale = new Vector3(roidscale, roidscale, roidscale);

                Material m = roidscript.lavaEffect.GetComponent<MeshRenderer>().material;
                // Flooring a float drawn below Length minus 0.01 reaches every index; for example,
                // Length 3 yields 0, 1 or 2. Reading .material gives this renderer its own copy,
                // so only this asteroid takes the tint.
                m.SetColor("_EmissiveColour", lc.rareTintColours[Convert.ToInt32(Mathf.Floor(UnityEngine.Random.Range(0, lc.rareTintColours.Length-0.01f)))]);

            }
            else
            {
                // Worked example with minimumSpawnDistance 10 and maximumSpawnDistance 50: an
                // asteroid 30 units from the origin gets (30 - 10) / 50 = 0.4.
                float distancepercent = (roidscript.transform.position.magnitude - lc.minimumSpawnDistance) / lc.maximumSpawnDistance;
                // With multipliers 1 and 3 this gives 1 + 3 × 0.4 = 2.2, which is then clamped so
                // it stays between the two multipliers.
                float resourcepercent = Mathf.Clamp( lc.minimumDistanceResourceMultiplier + (lc.maximumDistanceResourceMultiplier * distancepercent), lc.minimumDistanceResourceMultiplier, lc.maximumDistanceResourceMultiplier);

                // Health grows with distance the same way: minimumHealth 100 and maximumHealth 200
                // give 100 + 200 × 0.4 = 180 before scaling.
                roidscript.health = lc.minimumHealth + (lc.maximumHealth * distancepercent);
               
                if (spawnList[i].scrapCache)
                {
                    roidscript.resourceQuantity = Convert.ToInt32(lc.resourcePerScrapCache * resourcepercent);
                }
                else
                {
                    // For example, resourcePerAsteroid 50 × 2.2 = 110 resources before scaling.
                    roidscript.resourceQuantity = Convert.ToInt32(lc.resourcePerAsteroid * resourcepercent);
                }
                float roidscale = UnityEngine.Random.Range(lc.minAsteroidScale, lc.maxAsteroidScale);
                // Health and resources both scale with the random size; for example, a scale of
                // 1.5 turns 180 health into 270 and 110 resources into 165. Scrap caches get the
                // multiplier but keep their prefab size.
                roidscript.health = roidscript.health * roidscale;
                roidscript.resourceQuantity = Convert.ToInt32(roidscript.resourceQuantity * roidscale);
                if (!spawnList[i].scrapCache)
                {
                    roidscript.transform.localScale = new Vector3(roidscale, roidscale, roidscale);
                }
                if (spawnList[i].easyRoid)
                {
                    // Asteroid.Explode counts flagged asteroids into
                    // ShipController.control.gameEasyAsteroids.
                    roidscript.isEasyAsteroid = true;
                }

            }
            if (roidscript.icon != null)
            {
                // Objects that don't spin are reset from their random rotation to the identity
                // rotation.
                if (roidscript.RotateObject == false)
                    roidscript.transform.rotation = Quaternion.Euler(Vector3.zero);
                // The field held the icon prefab; it is swapped for the new scene copy so that
                // Asteroid.Explode destroys this copy when the asteroid dies.
                GameObject icon = Instantiate(roidscript.icon);
                icon.transform.position = newroid.transform.position;
                roidscript.icon = icon;
            }

        }

        // Rebuilds the A* pathfinding graphs so they take the newly placed objects into account.
        AstarPath.active.Scan();
    }
    
    /// <summary>
    /// Builds its own prefab arrays, places each slot with the same spacing rules, and instantiates
    /// and configures each one at once without using spawnList.
    /// </summary>
    public void GenerateAsteroids()
    {

        LevelController lc = LevelController.levelcontroller;
        LevelAsteroid[] mineables = LevelController.levelcontroller.asteroids;
        //build the array of types of gameobjects that can be spawned in the field
        GameObject[] prefabs;
        GameObject[] scrapprefabs;
        int roidcount = 0;
        int scrapcount = 0;
        for (int i = 0; i < mineables.Length; i++)
        {
            if (mineables[i].isScrapRoid)
            {
                scrapcount++;
            }
            else
            {
                roidcount++;
            }
        }
        prefabs = new GameObject[roidcount];
        scrapprefabs = new GameObject[scrapcount];
        roidcount = 0;
        scrapcount = 0;
        for (int i = 0; i < mineables.Length; i++)
        {

            if (mineables[i].isScrapRoid)
            {
                scrapprefabs[scrapcount] = mineables[i].asteroidPrefab;
                scrapcount++;
            }
            else
            {
                prefabs[roidcount] = mineables[i].asteroidPrefab;
                roidcount++;
            }

        }

        LevelData curlevel = ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag);
        int getEasyRoids = 0;

        // Without LevelData the easy count stays 0, so the easy branch, the only place curlevel is
        // read after this, never runs.
        if(curlevel != null)
        {
            getEasyRoids = curlevel.easyAsteroids;
        }

        
        GameObject g;
        Asteroid roidscript;

        FracturedObject roidFractureScript;
        Vector3 location = Vector3.zero;
        bool locationvalid = false;
        float distancepercent;
        float resourcepercent;
        // Counts down as rare slots are handed out, so only the first rareSpawns non-easy slots
        // become rare.
        int rareChance = LevelController.levelcontroller.rareSpawns;
        bool rareRoid = false;
        bool isEasyAsteroid;
        bool spawnThisScrapCache = false;
        List<Vector3> vectorList = new List<Vector3>();
        //run through all the asteroids and assign them health, values, colours
        //generate random locations on the circle
        for (int i = 0; i < LevelController.levelcontroller.maxAsteroids + LevelController.levelcontroller.maxScrapCaches; i++)
        {
            locationvalid = false;
            isEasyAsteroid = false;
            rareRoid = false;
            spawnThisScrapCache = false;


            if(getEasyRoids > 0)
            {
                while (!locationvalid)
                {
                    location = StarMaths.randomPointInsideCircleMinDistance(UnityEngine.Random.Range(0f, 2f), curlevel.easyAsteroidDistance);
                    locationvalid = true;
                    foreach (Vector3 v in vectorList)
                    {
                        if ((v - location).magnitude < minSpawnDistance)
                        {
                            locationvalid = false;
                            break;
                        }
                    }
                }
                getEasyRoids = getEasyRoids - 1;
                isEasyAsteroid = true;
            }
            else
            {
                while (!locationvalid)
                {
                    location = StarMaths.randomPointInsideCircleMinDistance(lc.maximumSpawnDistance - lc.minimumSpawnDistance, lc.minimumSpawnDistance);
                    locationvalid = true;

                    foreach (Vector3 v in vectorList)
                    {
                        if ((v - location).magnitude < minSpawnDistance)
                        {
                            locationvalid = false;
                            break;
                        }
                    }
                }
                if (rareChance > 0)
                {
                    rareChance--;
                    rareRoid = true;
                }
            }

            vectorList.Add(location);

            //if there is something that isn't empty then spawn the asteroid to that location

            if (i < LevelController.levelcontroller.maxAsteroids)
            {
                // Uses the same slot rule as GatherInfo: indices below maxAsteroids use asteroid
                // prefabs, and the rest use scrap prefabs and set spawnThisScrapCache.
                g = Instantiate(prefabs[Convert.ToInt32(Mathf.Floor(UnityEngine.Random.Range(0, prefabs.Length)))], location, UnityEngine.Random.rotation);
            }
            else
            {
                g = Instantiate(scrapprefabs[Convert.ToInt32(Mathf.Floor(UnityEngine.Random.Range(0, scrapprefabs.Length)))], location, UnityEngine.Random.rotation);
                spawnThisScrapCache = true;

            }

            roidscript = g.GetComponent<Asteroid>();
            //calculate the distance percentage between the min and max values
            if (!rareRoid)
            {

                // Same distance-based health and resource formula as BuildMineables, so equal
                // settings and positions give equal values.
                distancepercent = (roidscript.transform.position.magnitude - LevelController.levelcontroller.minimumSpawnDistance) / LevelController.levelcontroller.maximumSpawnDistance;
                resourcepercent = Mathf.Clamp(LevelController.levelcontroller.minimumDistanceResourceMultiplier + (LevelController.levelcontroller.maximumDistanceResourceMultiplier * distancepercent), LevelController.levelcontroller.minimumDistanceResourceMultiplier, LevelController.levelcontroller.maximumDistanceResourceMultiplier);

                roidscript.health = LevelController.levelcontroller.minimumHealth + (LevelController.levelcontroller.maximumHealth * distancepercent);
                if (spawnThisScrapCache)
                {
                    roidscript.resourceQuantity = Convert.ToInt32(LevelController.levelcontroller.resourcePerScrapCache * resourcepercent);
                }
                else
                {
                    roidscript.resourceQuantity = Convert.ToInt32(LevelController.levelcontroller.resourcePerAsteroid * resourcepercent);
                }
                float roidscale = UnityEngine.Random.Range(LevelController.levelcontroller.minAsteroidScale, LevelController.levelcontroller.maxAsteroidScale);
                roidscript.health = roidscript.health * roidscale;
                roidscript.resourceQuantity = Convert.ToInt32(roidscript.resourceQuantity * roidscale);
                if (!spawnThisScrapCache)
                {
                    roidscript.transform.localScale = new Vector3(roidscale, roidscale, roidscale);
                }
                if (isEasyAsteroid)
                {
                    roidscript.isEasyAsteroid = true;
                }



            }
            else
            {
                roidscript.health = UnityEngine.Random.Range(LevelController.levelcontroller.rareMinHealth, LevelController.levelcontroller.rareMaxhealth);
                roidscript.resourceQuantity = Convert.ToInt32(UnityEngine.Random.Range(LevelController.levelcontroller.rareMinResources, LevelController.levelcontroller.rareMaxResources));
                float scale = UnityEngine.Random.Range(LevelController.levelcontroller.rareMinScale, LevelController.levelcontroller.rareMaxScale);
                roidscript.transform.localScale = new Vector3(scale, scale, scale);

                Material m = roidscript.lavaEffect.GetComponent<MeshRenderer>().material;
                m.SetColor("_EmissiveColour", LevelController.levelcontroller.rareTintColours[Convert.ToInt32(Mathf.Floor(UnityEngine.Random.Range(0, LevelController.levelcontroller.rareTintColours.Length-0.01f)))]);
            }

            roidFractureScript = g.GetComponent<FracturedObject>();

            if (roidscript.icon != null)
            {
                if (!roidscript.RotateObject)
                    roidscript.transform.rotation = Quaternion.Euler(Vector3.zero);
                // The icon prefab is replaced with its scene copy at the asteroid's position, so
                // Explode destroys the copy.
                GameObject icon = Instantiate(roidscript.icon);
                icon.transform.position = g.transform.position;
                roidscript.icon = icon;
            }

        }
        // the map will need to be rescanned as the asteroids and scrap caches have been spawned in after the map was generated!
        AstarPath.active.Scan();

    }
}
