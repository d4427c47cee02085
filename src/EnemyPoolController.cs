/*
 * Pre-creates inactive enemies of each type so spawners can reuse them instead of instantiating
 * during play. Start builds one empty list per EnemyTypes value across four tiers. On the first
 * Update, the counts from ThreatSpawn become that many deactivated instances loaded from
 * Resources. inactiveEnemy then hands out the first idle member of a type's list. The switch
 * statements tie each enum value to its list, so the enum, the lists, the quantity array and the
 * prefab names must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyPoolController : MonoBehaviour
{
    /// <summary>
    /// Static access point set by the first instance to run Start; because it is assigned in Start,
    /// code running in Awake cannot rely on it.
    /// </summary>
    public static EnemyPoolController poolControl;

    /// <summary>
    /// The only public list, so it appears in the Inspector, but Start replaces anything assigned
    /// there with a new empty list.
    /// </summary>
    public List<BaseEnemy> scoutShip;

    /// <summary>
    /// Unprefixed lists form the first tier; each holds enemies of a single EnemyTypes value, is
    /// filled once and is never shrunk by this class.
    /// </summary>
    List<BaseEnemy> lightAttack;

    List<BaseEnemy> heavyAttack;

    List<BaseEnemy> lightCorvette;

    List<BaseEnemy> heavyCorvette;

    List<BaseEnemy> lightFrigate;

    List<BaseEnemy> heavyFrigate;

    List<BaseEnemy> capitalShip;

    List<BaseEnemy> ionFrigate;

    List<BaseEnemy> destroyer;

    List<BaseEnemy> assassin;
    
    List<BaseEnemy> protector;

    List<BaseEnemy> carrier;

    /// <summary>
    /// The T2, T3 and T4 lists mirror the first tier's types in the same order, and each is fed
    /// from a prefab named after its own enum value.
    /// </summary>
    List<BaseEnemy> T2scoutShip;

    List<BaseEnemy> T2lightAttack;

    List<BaseEnemy> T2heavyAttack;

    List<BaseEnemy> T2lightCorvette;

    List<BaseEnemy> T2heavyCorvette;

    List<BaseEnemy> T2lightFrigate;

    List<BaseEnemy> T2heavyFrigate;

    List<BaseEnemy> T2capitalShip;

    List<BaseEnemy> T2ionFrigate;

    List<BaseEnemy> T2destroyer;

    List<BaseEnemy> T2assassin;

    List<BaseEnemy> T2protector;

    List<BaseEnemy> T2carrier;

    List<BaseEnemy> T3scoutShip;

    List<BaseEnemy> T3lightAttack;

    List<BaseEnemy> T3heavyAttack;

    List<BaseEnemy> T3lightCorvette;

    List<BaseEnemy> T3heavyCorvette;

    List<BaseEnemy> T3lightFrigate;

    List<BaseEnemy> T3heavyFrigate;

    List<BaseEnemy> T3capitalShip;

    List<BaseEnemy> T3ionFrigate;

    List<BaseEnemy> T3destroyer;

    List<BaseEnemy> T3assassin;

    List<BaseEnemy> T3protector;

    List<BaseEnemy> T3carrier;

    List<BaseEnemy> T4scoutShip;

    List<BaseEnemy> T4lightAttack;

    List<BaseEnemy> T4heavyAttack;

    List<BaseEnemy> T4lightCorvette;

    List<BaseEnemy> T4heavyCorvette;

    List<BaseEnemy> T4lightFrigate;

    List<BaseEnemy> T4heavyFrigate;

    List<BaseEnemy> T4capitalShip;

    List<BaseEnemy> T4ionFrigate;

    List<BaseEnemy> T4destroyer;

    List<BaseEnemy> T4assassin;

    List<BaseEnemy> T4protector;

    List<BaseEnemy> T4carrier;

    /// <summary>
    /// Set after the one-time pool build so later Update calls do nothing; the pools are never
    /// topped up afterwards.
    /// </summary>
    bool done = false;
	// Use this for initialization
	void Start () {
	    // The check keeps an instance that already claimed poolControl from being replaced.
	    if (poolControl == null)
        {
            poolControl = this;
        }
        
        // Every list is created here, before any Update runs, so the first frame's pool build has
        // a list for each type.
        scoutShip = new List<BaseEnemy>();

        lightAttack = new List<BaseEnemy>();

        heavyAttack = new List<BaseEnemy>();

        lightCorvette = new List<BaseEnemy>();

        heavyCorvette = new List<BaseEnemy>();

        lightFrigate = new List<BaseEnemy>();

        heavyFrigate = new List<BaseEnemy>();

        capitalShip = new List<BaseEnemy>();

        ionFrigate = new List<BaseEnemy>();

        destroyer = new List<BaseEnemy>();

        assassin = new List<BaseEnemy>();

        protector = new List<BaseEnemy>();

        carrier = new List<BaseEnemy>();

        T2scoutShip = new List<BaseEnemy>();

        T2lightAttack = new List<BaseEnemy>();

        T2heavyAttack = new List<BaseEnemy>();

        T2lightCorvette = new List<BaseEnemy>();

        T2heavyCorvette = new List<BaseEnemy>();

        T2lightFrigate = new List<BaseEnemy>();

        T2heavyFrigate = new List<BaseEnemy>();

        T2capitalShip = new List<BaseEnemy>();

        T2ionFrigate = new List<BaseEnemy>();

        T2destroyer = new List<BaseEnemy>();

        T2assassin = new List<BaseEnemy>();

        T2protector = new List<BaseEnemy>();

        T2carrier = new List<BaseEnemy>();

        T3scoutShip = new List<BaseEnemy>();

        T3lightAttack = new List<BaseEnemy>();

        T3heavyAttack = new List<BaseEnemy>();

        T3lightCorvette = new List<BaseEnemy>();

        T3heavyCorvette = new List<BaseEnemy>();

        T3lightFrigate = new List<BaseEnemy>();

        T3heavyFrigate = new List<BaseEnemy>();

        T3capitalShip = new List<BaseEnemy>();

        T3ionFrigate = new List<BaseEnemy>();

        T3destroyer = new List<BaseEnemy>();

        T3assassin = new List<BaseEnemy>();

        T3protector = new List<BaseEnemy>();

        T3carrier = new List<BaseEnemy>();

        T4scoutShip = new List<BaseEnemy>();

        T4lightAttack = new List<BaseEnemy>();

        T4heavyAttack = new List<BaseEnemy>();

        T4lightCorvette = new List<BaseEnemy>();

        T4heavyCorvette = new List<BaseEnemy>();

        T4lightFrigate = new List<BaseEnemy>();

        T4heavyFrigate = new List<BaseEnemy>();

        T4capitalShip = new List<BaseEnemy>();

        T4ionFrigate = new List<BaseEnemy>();

        T4destroyer = new List<BaseEnemy>();

        T4assassin = new List<BaseEnemy>();

        T4protector = new List<BaseEnemy>();

        T4carrier = new List<BaseEnemy>();

	}

    /// <summary>
    /// Builds the pools on the first frame instead of in Start, so any setup other scripts do in
    /// their Start has already run when the quantities are read.
    /// </summary>
    void Update()
    {
        if (!done)
        {
            // One count per enemy type, indexed by the type's integer enum value; an array shorter
            // than the enum leaves the later types with empty pools.
            int[] enemyQuantities = ThreatSpawn.spawncontrol.QuantitiesOfEnemies();
            List<BaseEnemy> currentList = null;

            // Index i is cast to EnemyTypes, so the count at position i goes to the enum value
            // whose integer is i.
            for (int i = 0; i < enemyQuantities.Length; i++)
            {
                // Picks the list for this index; the tier-two to tier-four cases follow the first
                // tier's order.
                switch ((EnemyTypes)i)
                {
                    case EnemyTypes.ScoutShip:
                        currentList = scoutShip;
                        break;
                    case EnemyTypes.LightAttack:
                        currentList = lightAttack;
                        break;
                    case EnemyTypes.HeavyAttack:
                        currentList = heavyAttack;
                        break;
                    case EnemyTypes.LightCorvette:
                        currentList = lightCorvette;
                        break;
                    case EnemyTypes.HeavyCorvette:
                        currentList = heavyCorvette;
                        break;
                    case EnemyTypes.LightFrigate:
                        currentList = lightFrigate;
                        break;
                    case EnemyTypes.HeavyFrigate:
                        currentList = heavyFrigate;
                        break;
                    case EnemyTypes.CapitalShip:
                        currentList = capitalShip;
                        break;
                    case EnemyTypes.IonFrigate:
                        currentList = ionFrigate;
                        break;
                    case EnemyTypes.Destroyer:
                        currentList = destroyer;
                        break;
                    case EnemyTypes.Assassin:
                        currentList = assassin;
                        break;
                    case EnemyTypes.Protector:
                        currentList = protector;
                        break;
                    case EnemyTypes.Carrier:
                        currentList = carrier;
                        break;
                    // Each tier's cases must point at that tier's fields, because the prefab name
                    // comes from i and not from the list. A case aimed at another tier's list
                    // would fill it with the wrong prefab's instances.
                    case EnemyTypes.T2ScoutShip:
                        currentList = T2scoutShip;
                        break;
                    case EnemyTypes.T2LightAttack:
                        currentList = T2lightAttack;
                        break;
                    case EnemyTypes.T2HeavyAttack:
                        currentList = T2heavyAttack;
                        break;
                    case EnemyTypes.T2LightCorvette:
                        currentList = T2lightCorvette;
                        break;
                    case EnemyTypes.T2HeavyCorvette:
                        currentList = T2heavyCorvette;
                        break;
                    case EnemyTypes.T2LightFrigate:
                        currentList = T2lightFrigate;
                        break;
                    case EnemyTypes.T2HeavyFrigate:
                        currentList = T2heavyFrigate;
                        break;
                    case EnemyTypes.T2CapitalShip:
                        currentList = T2capitalShip;
                        break;
                    case EnemyTypes.T2IonFrigate:
                        currentList = T2ionFrigate;
                        break;
                    case EnemyTypes.T2Destroyer:
                        currentList = T2destroyer;
                        break;
                    case EnemyTypes.T2Assassin:
                        currentList = T2assassin;
                        break;
                    case EnemyTypes.T2Protector:
                        currentList = T2protector;
                        break;
                    case EnemyTypes.T2Carrier:
                        currentList = T2carrier;
                        break;
                    case EnemyTypes.T3ScoutShip:
                        currentList = T3scoutShip;
                        break;
                    case EnemyTypes.T3LightAttack:
                        currentList = T3lightAttack;
                        break;
                    case EnemyTypes.T3HeavyAttack:
                        currentList = T3heavyAttack;
                        break;
                    case EnemyTypes.T3LightCorvette:
                        currentList = T3lightCorvette;
                        break;
                    case EnemyTypes.T3HeavyCorvette:
                        currentList = T3heavyCorvette;
                        break;
                    case EnemyTypes.T3LightFrigate:
                        currentList = T3lightFrigate;
                        break;
                    case EnemyTypes.T3HeavyFrigate:
                        currentList = T3heavyFrigate;
                        break;
                    case EnemyTypes.T3CapitalShip:
                        currentList = T3capitalShip;
                        break;
                    case EnemyTypes.T3IonFrigate:
                        currentList = T3ionFrigate;
                        break;
                    case EnemyTypes.T3Destroyer:
                        currentList = T3destroyer;
                        break;
                    case EnemyTypes.T3Assassin:
                        currentList = T3assassin;
                        break;
                    case EnemyTypes.T3Protector:
                        currentList = T3protector;
                        break;
                    case EnemyTypes.T3Carrier:
                        currentList = T3carrier;
                        break;
                    case EnemyTypes.T4ScoutShip:
                        currentList = T4scoutShip;
                        break;
                    case EnemyTypes.T4LightAttack:
                        currentList = T4lightAttack;
                        break;
                    case EnemyTypes.T4HeavyAttack:
                        currentList = T4heavyAttack;
                        break;
                    case EnemyTypes.T4LightCorvette:
                        currentList = T4lightCorvette;
                        break;
                    case EnemyTypes.T4HeavyCorvette:
                        currentList = T4heavyCorvette;
                        break;
                    case EnemyTypes.T4LightFrigate:
                        currentList = T4lightFrigate;
                        break;
                    case EnemyTypes.T4HeavyFrigate:
                        currentList = T4heavyFrigate;
                        break;
                    case EnemyTypes.T4CapitalShip:
                        currentList = T4capitalShip;
                        break;
                    case EnemyTypes.T4IonFrigate:
                        currentList = T4ionFrigate;
                        break;
                    case EnemyTypes.T4Destroyer:
                        currentList = T4destroyer;
                        break;
                    case EnemyTypes.T4Assassin:
                        currentList = T4assassin;
                        break;
                    case EnemyTypes.T4Protector:
                        currentList = T4protector;
                        break;
                    case EnemyTypes.T4Carrier:
                        currentList = T4carrier;
                        break;
                    default: break;
                }
                // Reset for each type so the prefab is loaded at most once per type, and not at
                // all when its count is zero.
                GameObject pfToLoad = null;
                GameObject tempEnemy;
                // Runs enemyQuantities[i] times; a count of zero or less creates nothing.
                for (int j = 0; j < enemyQuantities[i]; j++)
                {
                    if (pfToLoad == null)
                    {
                        // The path is Enemy/ plus the enum member's name, for example
                        // Enemy/T2Destroyer for T2Destroyer, so prefab file names must match the
                        // enum names exactly.
                        pfToLoad = (GameObject)Resources.Load("Enemy/" + System.Enum.GetName(typeof(EnemyTypes), i), typeof(GameObject));
                    }
                    tempEnemy = Instantiate(pfToLoad);
                    // Deactivated right after creation so the instance stays idle until handed out
                    // and inactiveEnemy treats it as available.
                    tempEnemy.SetActive(false);
                    // Stores the BaseEnemy component; callers reach the GameObject through it.
                    currentList.Add(tempEnemy.GetComponent<BaseEnemy>());
                }
            }
            done = true;
        }
    }

    /// <summary>
    /// Returns the first pooled enemy of the type that is inactive and not spawning, or null when
    /// the list is empty or every member is busy. It marks nothing itself, so the caller must
    /// activate the enemy or set isSpawning before the next call, or the same enemy is returned
    /// again. The pool never grows, so the count from ThreatSpawn caps how many of a type can be
    /// out at once.
    /// </summary>
    public BaseEnemy inactiveEnemy(EnemyTypes eType)
    {
        List<BaseEnemy> listOfTypes = null;
        BaseEnemy enemyToObtain = null;
        // Same mapping as in Update, but keyed by the enum value directly instead of by index.
        switch (eType)
        {
            case EnemyTypes.ScoutShip:
                listOfTypes = scoutShip;
                break;
            case EnemyTypes.LightAttack:
                listOfTypes = lightAttack;
                break;
            case EnemyTypes.HeavyAttack:
                listOfTypes = heavyAttack;
                break;
            case EnemyTypes.LightCorvette:
                listOfTypes = lightCorvette;
                break;
            case EnemyTypes.HeavyCorvette:
                listOfTypes = heavyCorvette;
                break;
            case EnemyTypes.LightFrigate:
                listOfTypes = lightFrigate;
                break;
           case EnemyTypes.HeavyFrigate:
                listOfTypes = heavyFrigate;
                break;
            case EnemyTypes.CapitalShip:
                listOfTypes = capitalShip;
                break;
            case EnemyTypes.IonFrigate:
                listOfTypes = ionFrigate;
                break;
            case EnemyTypes.Destroyer:
                listOfTypes = destroyer;
                break;
            case EnemyTypes.Assassin:
                listOfTypes = assassin;
                break;
            case EnemyTypes.Protector:
                listOfTypes = protector;
                break;
            case EnemyTypes.Carrier:
                listOfTypes = carrier;
                break;
            case EnemyTypes.T2ScoutShip:
                listOfTypes = T2scoutShip;
                break;
            case EnemyTypes.T2LightAttack:
                listOfTypes = T2lightAttack;
                break;
            case EnemyTypes.T2HeavyAttack:
                listOfTypes = T2heavyAttack;
                break;
            case EnemyTypes.T2LightCorvette:
                listOfTypes = T2lightCorvette;
                break;
            case EnemyTypes.T2HeavyCorvette:
                listOfTypes = T2heavyCorvette;
                break;
            case EnemyTypes.T2LightFrigate:
                listOfTypes = T2lightFrigate;
                break;
            case EnemyTypes.T2HeavyFrigate:
                listOfTypes = T2heavyFrigate;
                break;
            case EnemyTypes.T2CapitalShip:
                listOfTypes = T2capitalShip;
                break;
            case EnemyTypes.T2IonFrigate:
                listOfTypes = T2ionFrigate;
                break;
            case EnemyTypes.T2Destroyer:
                listOfTypes = T2destroyer;
                break;
            case EnemyTypes.T2Assassin:
                listOfTypes = T2assassin;
                break;
            case EnemyTypes.T2Protector:
                listOfTypes = T2protector;
                break;
            case EnemyTypes.T2Carrier:
                listOfTypes = T2carrier;
                break;
            case EnemyTypes.T3ScoutShip:
                listOfTypes = T3scoutShip;
                break;
            case EnemyTypes.T3LightAttack:
                listOfTypes = T3lightAttack;
                break;
            case EnemyTypes.T3HeavyAttack:
                listOfTypes = T3heavyAttack;
                break;
            case EnemyTypes.T3LightCorvette:
                listOfTypes = T3lightCorvette;
                break;
            case EnemyTypes.T3HeavyCorvette:
                listOfTypes = T3heavyCorvette;
                break;
            case EnemyTypes.T3LightFrigate:
                listOfTypes = T3lightFrigate;
                break;
            case EnemyTypes.T3HeavyFrigate:
                listOfTypes = T3heavyFrigate;
                break;
            case EnemyTypes.T3CapitalShip:
                listOfTypes = T3capitalShip;
                break;
            case EnemyTypes.T3IonFrigate:
                listOfTypes = T3ionFrigate;
                break;
            case EnemyTypes.T3Destroyer:
                listOfTypes = T3destroyer;
                break;
            case EnemyTypes.T3Assassin:
                listOfTypes = T3assassin;
                break;
            case EnemyTypes.T3Protector:
                listOfTypes = T3protector;
                break;
            case EnemyTypes.T3Carrier:
                listOfTypes = T3carrier;
                break;
            case EnemyTypes.T4ScoutShip:
                listOfTypes = T4scoutShip;
                break;
            case EnemyTypes.T4LightAttack:
                listOfTypes = T4lightAttack;
                break;
            case EnemyTypes.T4HeavyAttack:
                listOfTypes = T4heavyAttack;
                break;
            case EnemyTypes.T4LightCorvette:
                listOfTypes = T4lightCorvette;
                break;
            case EnemyTypes.T4HeavyCorvette:
                listOfTypes = T4heavyCorvette;
                break;
            case EnemyTypes.T4LightFrigate:
                listOfTypes = T4lightFrigate;
                break;
            case EnemyTypes.T4HeavyFrigate:
                listOfTypes = T4heavyFrigate;
                break;
            case EnemyTypes.T4CapitalShip:
                listOfTypes = T4capitalShip;
                break;
            case EnemyTypes.T4IonFrigate:
                listOfTypes = T4ionFrigate;
                break;
            case EnemyTypes.T4Destroyer:
                listOfTypes = T4destroyer;
                break;
            case EnemyTypes.T4Assassin:
                listOfTypes = T4assassin;
                break;
            case EnemyTypes.T4Protector:
                listOfTypes = T4protector;
                break;
            case EnemyTypes.T4Carrier:
                listOfTypes = T4carrier;
                break;
            default: break;
        }

        // An inactive enemy that is still flagged isSpawning is skipped, so both conditions must
        // hold.
        foreach (BaseEnemy b in listOfTypes)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                if (!b.isSpawning)
                {
                    enemyToObtain = b;
                    break;
                }    
            }
        }
        // null reaches the caller as is, with no fallback to another type or to a new instance.
        return enemyToObtain;
    }
}
