/*
 * Scatters objects around a circle in the x/z plane at this spawner's height when it wakes. It
 * places spawnCount random picks from spawnItems, then spawnCountUniques picks from
 * spawnItemsUnique without repeating an item while unused ones remain. Each spot gets two random
 * tries to keep clear of earlier spots in the same batch; if both are too close, that spawn is
 * skipped. The circle radius grows with the scene width and the spawner's distance from y = 0.
 */
using UnityEngine;
using System.Linq;

public class Spawner : MonoBehaviour {

	public bool allowOverlap;
    public int spawnCount;
    public int spawnCountUniques;
    public GameObject[] spawnItems;
    public GameObject[] spawnItemsUnique;
    public LevelController levelController;

    private float radius;
    private Vector2[] locations;
    private bool okToAdd;
    private float tooCloseRadius;

    private Transform transformcache;

    private void Awake() {
        transformcache = this.transform;
        // Example: sceneWidth 10 at y = -20 gives (10 + 0.268 × 20) × 1.3, which is about 19.97.
        this.radius = ( levelController.sceneWidth + Mathf.Tan(15 * Mathf.Deg2Rad) * Mathf.Abs(this.transform.position.y) ) * 1.3f;
        if ( allowOverlap ) {
        	// Minimum spacing is 20% of the radius with overlap allowed and 50% without.
        	tooCloseRadius = radius * 0.2f;
        } else {
        	tooCloseRadius = radius * 0.5f;
        }
        if (spawnCount > 0) {
	        SpawnShit( spawnItems, spawnCount, false );
	    }

        if( spawnCountUniques > 0 ) {
        	SpawnShit( spawnItemsUnique, spawnCountUniques, true );
        }
    }

    private void SpawnShit( GameObject[] localSpawnArray, int localSpawnCount, bool uniqueSpawn ) {

    	// Rebuilt for each call, so unique spawns are spaced only from each other and not from the
    	// first batch. Slot 0 stays at (0,0), keeping spawns away from the world x/z origin, as do
    	// unfilled slots.
    	locations = new Vector2[localSpawnCount+1];

    	//used to store unique values
    	int[] valuesUsed = new int[localSpawnCount];
    	for ( int j = 0; j < valuesUsed.Length; j++ ) {
    		valuesUsed[j] = -1;
    	}
    	int count = localSpawnArray.GetLength(0);
    	GameObject gm;
    	GameObject spawn;

        for (int i = 0; i < localSpawnCount; i++) {
        	//need to double loop to make sure we're not spawning anything near other spawns - 2 goes
        	okToAdd = false;
 			// Two tries per spawn; if the second is also too close, nothing is placed for this
 			// index and fewer objects spawn.
 			Vector2 loc = Random.insideUnitCircle * this.radius;

 			if( locationCloseToOthers( loc ) ) {
 				loc = Random.insideUnitCircle * this.radius;
 				if( !locationCloseToOthers( loc ) ) {
 					okToAdd = true;
 				}
 			}else {
 				okToAdd = true;
 			}
 			if( okToAdd ) {
        		locations[i+1] = loc;
        		int num = Random.Range( 0, count );
        		if( uniqueSpawn ) { //if we're allowing unique spawn - make sure we aren't spawning the same thing
        			int startNum = num;
	        		// Steps forward with wrap-around to the next unused index. Example: 3 items
	        		// with 1 and 2 used and num 1 gives 2, then 0, which is accepted. If every
	        		// index is used, it stops back at the start and that item repeats.
	        		while( valuesUsed.Contains(num)) {
	        			num++;
	        			if( num >= count ) {
	        				num = 0;
	        			}
	        			if( num == startNum ) {
	        				break;
	        			}
	        		}
	        		valuesUsed[i] = num; //store what we just spawned
        		}
        		gm = localSpawnArray[ num ];
	            // The circle's x and y become world x and z; height comes from the spawner.
	            spawn = Instantiate(gm, new Vector3( loc.x, this.transform.position.y, loc.y ), gm.transform.rotation);
	            // Parented to the spawner so the spawned objects sit under it in the hierarchy.
	            spawn.transform.parent = transformcache;
            }
        }

    }

    /// <summary>
    /// Scans every slot, including unfilled ones at (0,0), against tooCloseRadius.
    /// </summary>
    private bool locationCloseToOthers( Vector2 location ) {
    	for ( int i = 0; i < locations.GetLength(0); i++) {
    		float dist = Vector2.Distance( location, locations[i] );
    		if ( dist < tooCloseRadius ) {
    			return true;
    		}
    	}
    	return false;
    }
}
