/*
 * Holds per-scene level settings for spawning, rarity, multipliers and enemy tuning, exposed
 * through one static instance. The resources array is filtered into three cached lists: normal
 * resources sorted by value, scrap resources sorted by value, and gem resources in inspector
 * order. Each list is built on its first request and reused after that through its own flag. The
 * normal and scrap lists are rebuilt on every call while they come out empty.
 */
using UnityEngine;
using System;

public class LevelController : MonoBehaviour {

    //instance reference 
    public static LevelController levelcontroller;

    //set values for level
    public string levelTag;
    public int resourcePerAsteroid;
    public int resourcePerScrapCache;
    public float sceneWidth;
    public float currentThreatLevel;

    //Random asteroid drop values.
    [Header("Random asteroid drops")]
    public float lootboxSpawnChance = 0.0001f;
    public float gemDropChance = 0.005f;

    //resources available in the scene
    public LevelResource[] resources;
    /// <summary>
    /// Non-scrap, non-gem resources, highest resourceValue first.
    /// </summary>
    private LevelResource[] sortedresources;    //list sorted from most valueable to least
    /// <summary>
    /// Scrap resources that are not also gems, highest resourceValue first.
    /// </summary>
    private LevelResource[] scrapsortedresources; //list sorted from most valueable to least of scrap
    /// <summary>
    /// Gem resources in the order they appear in resources; never sorted.
    /// </summary>
    private LevelResource[] gemresources;   //special resources


    [Header("Resources")]
    public int maxAsteroids;
    public int maxScrapCaches;
    public float minimumSpawnDistance;
    public float maximumSpawnDistance;
    public float minimumDistanceResourceMultiplier;
    public float maximumDistanceResourceMultiplier;

    //asteroids available in scene
    public LevelAsteroid[] asteroids;

    //Rare asteroid
    [Header("Rare Asteroid Values")]
    public Asteroid[] rareAsteroids;
    public int rareSpawns;
    public Color[] rareTintColours;
    public float rareMinScale;
    public float rareMaxScale;
    public float rareMinHealth;
    public float rareMaxhealth;
    public float rareMinResources;
    public float rareMaxResources;

    //Resource crates
    public GameObject[] RuCrates;

    //mulitpliers
    [Header("Mulitpliers")]
    public float levelResourceMultiplier;
    public float scrapResourceMultiplier;
    public float enemyStafeChangeTimerMin;
    public float enemyStafeChangeTimerMax;
    public float fuelUsagePerSecond;

    //level data values

    private bool damnitjustloadujerk;
    /// <summary>
    /// Set after the gem list has been built, even when it is empty.
    /// </summary>
    private bool gemsListMade;

    // Use this for initialization
    void Awake () {
        // The first LevelController to wake becomes the shared instance; later ones do not replace
        // it.
        if ( levelcontroller == null ) { 
            levelcontroller = this;
        } 
        // Gives both lists a value before sortedResources or sortedScrapResources replaces them
        // with filtered arrays.
        sortedresources = new LevelResource[resources.Length];
        scrapsortedresources = new LevelResource[0];
	}

	 /// <summary>
	 /// Counts matching entries, fills an exact-size array, then sorts it. An entry flagged as both
	 /// scrap and gem is left out here and in the scrap list.
	 /// </summary>
	 public LevelResource[] sortedResources() { //sorted descending
		 if(!this.damnitjustloadujerk) {
	        int itemCount = 0;
	        for ( int i = 0; i<resources.Length; i++) {
	            if(! resources[i].isScrapResource && !resources[i].isGemResource ) {
	                itemCount++;
	            }
	        }

	        // itemCount counts the non-scrap, non-gem entries. The same variable is then reused as
	        // the write index.
	        sortedresources = new LevelResource[itemCount];

	        // Returns before setting the cache flag, so an empty result is recounted on the next
	        // call.
	        if( itemCount == 0) {
	            Debug.Log("Uhhh, there's no resources added under level controller, try and add some eh?");
	            return sortedresources;
	        }

	        // Resets the counter so it now serves as the write index.
	        itemCount = 0;
	        for ( int i = 0; i<resources.Length; i++) {
	            if(! resources[i].isScrapResource && !resources[i].isGemResource ) {
	                sortedresources[itemCount] = resources[i];
	                itemCount++;
	            }
	        }

	        // Array.Sort orders ascending via LevelResource.CompareTo, and Reverse flips it. For
	        // values 5, 20, 10 this gives 5, 10, 20 and then 20, 10, 5.
	        System.Array.Sort(sortedresources);
	        System.Array.Reverse(sortedresources);
	        damnitjustloadujerk = true;
	    }
        return sortedresources;
    }


    /// <summary>
    /// Builds the gem list once with the same count-then-fill pattern. The flag is set even when no
    /// gems exist, so an empty list is cached.
    /// </summary>
    public LevelResource[] gemResources() {

        if (!this.gemsListMade) {
            int itemCount = 0;
            for ( int i = 0; i<resources.Length; i++) {
                if( resources[i].isGemResource ) {
                    itemCount++;
                }
            }

            gemresources = new LevelResource[itemCount];
            itemCount = 0;
            for ( int i = 0; i<resources.Length; i++) {
                if( resources[i].isGemResource ) {
                    gemresources[itemCount] = resources[i];
                    itemCount++;
                }
            }
             gemsListMade = true;
        }
        return gemresources;
    }


    private bool scrapSorted;
    /// <summary>
    /// Same two-pass pattern as sortedResources, but it keeps only scrap entries and excludes any
    /// that are also gems.
    /// </summary>
    public LevelResource[] sortedScrapResources() { //sorted descending
        if (!scrapSorted) {
            int scrapCount = 0;
            for ( int i = 0; i<resources.Length; i++) {
                if(resources[i].isScrapResource && !resources[i].isGemResource ) {
                    scrapCount++;
                }
            }

            scrapsortedresources = new LevelResource[scrapCount];

            // As with the normal list, an empty result is not cached and the scan repeats on later
            // calls.
            if(scrapCount == 0) {
                Debug.Log("Uhhh, there's no scrap resources available, you need to add some!");
                return scrapsortedresources;
            }

            scrapCount = 0;
            for ( int i = 0; i<resources.Length; i++) {
                if(resources[i].isScrapResource && !resources[i].isGemResource ) {
                    scrapsortedresources[scrapCount] = resources[i];
                    scrapCount++;
                }
            }

            // Sorted ascending by resourceValue and then reversed, giving the most valuable scrap
            // first.
            System.Array.Sort(scrapsortedresources);
            System.Array.Reverse(scrapsortedresources);
            scrapSorted = true;
        }
        return scrapsortedresources;
    }

    public float minAsteroidScale = 0.8f;
    public float maxAsteroidScale = 1.2f;
    public float fuelUsageMultiplier = 1;
    public float enemyHealthMultiplier = 1;
    public float enemyDamageMultiplier = 1;
    public float enemyStrafeDirection = 1;
    public float enemyProjectileSpeedMultiplier = 1;
    public float minimumHealth = 50;
    public float maximumHealth = 400;

}
