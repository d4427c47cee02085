/*
 * Singleton that owns the ship's weapon lists and drives their automatic targeting. On Awake it
 * instantiates a weapon prefab for each unlocked hardpoint and gives drone weapons their idle
 * positions. Weapons, mining lasers and tractor beams join the lists through the Add methods.
 * Every targetTime seconds, Update gives each idle weapon the nearest visible enemy in range, and
 * each idle tractor beam the nearest unclaimed clicked resource. Mining lasers are aimed, cleared
 * and faded together.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponControl : MonoBehaviour {

    /// <summary>
    /// Holds the one live instance; Awake sets it, and any later copy removes itself.
    /// </summary>
    public static WeaponControl weaponcontrol;

    public GameObject hardpointList;
	/// <summary>
	/// Line-of-sight rays use combinedMask unless a weapon ignores the ship collider, in which case
	/// only asteroidOnlyMask layers block the shot.
	/// </summary>
	public LayerMask combinedMask;
	public LayerMask asteroidOnlyMask;
    public AsteroidSelectionRing asteroidSelectionRing;
    

    IDrone idrone;

	List<BaseWeapon> weapons;
	List<BaseWeapon> mininglasers;
	List<TractorBeam> tractorBeams;


    private float targetTimer = 0;
    /// <summary>
    /// Targeting runs at most once per this many seconds rather than every frame.
    /// </summary>
    public float targetTime = 0.2f;

	void Awake () {
		if (weaponcontrol == null) {
			weaponcontrol = this;
		} else if(weaponcontrol != this) {
			// Removes only this duplicate component; its GameObject stays, and it loads no weapons.
			Destroy(this);
			return;
		}
		mininglasers = new List<BaseWeapon> ();
		weapons = new List<BaseWeapon>();
		tractorBeams = new List<TractorBeam> ();

        // GetComponentsInChildren skips inactive objects by default, so hardpoints hidden as
        // locked by an earlier load are not found again.
        Hardpoint[] hp = hardpointList.GetComponentsInChildren<Hardpoint>();

        LoadHardPointData(hp);
    }

    void Start() {
        
    }

    /// <summary>
    /// Runs the same hardpoint load as Awake against the hardpoints that are active now.
    /// </summary>
    public void ReloadHardPointData() {
        Hardpoint[] hp = hardpointList.GetComponentsInChildren<Hardpoint>();
        LoadHardPointData(hp);
    }

    void LoadHardPointData(Hardpoint[] hp) {
        HardpointData hd;
        GameObject loadedWeapon;
        // Drone idle positions are handed out in hardpoint order, one for each drone hardpoint
        // whose weapon has an IDrone component.
        DroneIdlePositions dip = FindObjectOfType<DroneIdlePositions>();
        int dronePointCount = 0;

        for (int i = 0; i < hp.Length; i++) {
            // Get the Hardpoint Data.
            hd = ShipController.control.GetHardpointData(hp[i].hardpointTag);

            // Locked hardpoints are hidden and skipped, so they neither mount a weapon nor use up
            // a drone idle position.
            if (hd.unlocked == false) {
                // This Hardpoint has been locked.  deactivate
                hp[i].gameObject.SetActive(false);
                continue;
            }

            // Prefab the weapon
            if (hd.currentWeaponType != WeaponType.Nothing) {



                // Loads the prefab from Resources under Weapon/ by the enum member's name, so each
                // WeaponType other than Nothing needs a prefab with exactly that name.
                loadedWeapon = (GameObject)Instantiate(Resources.Load("Weapon/" + System.Enum.GetName(typeof(WeaponType), hd.currentWeaponType), typeof(GameObject)));

                // Scale is saved before parenting and restored afterward, so the prefab keeps its
                // own local scale rather than one adjusted to the parent's.
                Vector3 originalScale = loadedWeapon.transform.localScale;
                loadedWeapon.transform.SetParent(hp[i].gameObject.transform);
                loadedWeapon.transform.position = new Vector3(0, 0, 0);
                loadedWeapon.transform.localPosition = new Vector3(0, 0, 0);
                loadedWeapon.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                loadedWeapon.transform.localScale = originalScale;

                // ASSIGN POSITION DATA
                if (hd.DronePoint == true) {
                    idrone = loadedWeapon.GetComponent<IDrone>();

                    if (idrone != null) {
                        // dronePointCount counts only drones actually placed, so the third drone
                        // takes IdlePositions[2] even if other hardpoints lie between the drones.
                        idrone.SetIdlePosition(dip.IdlePositions[dronePointCount]);
                        dronePointCount++;
                    }
                }
            }





        }
    }

	// Update is called once per frame
	private void Update () {
        // Skips targeting until an enemy controller exists, and while the main menu is showing.
        if (EnemyController.control == null) {
            return;
        }

        if (ShipController.control.isMainMenu) {
            return;
        }

        targetTimer += Time.deltaTime;

        // With targetTime at 0.2, the block below runs about five times a second; the timer resets
        // to zero and drops any overshoot.
        if (targetTimer > targetTime) {

            targetTimer = 0;

            List<BaseEnemy> LOE = EnemyController.control.EnemyRawList();

            // Auto-collection is checked at the same cadence, using the cached ship position.
            ResourceController.resourcecontroller.CheckAutoCollect(SetStaticShipObject.shipTransformCache.position);

            // As used below, column 0 of each row is compared against a beam's range as a
            // distance, and column 1 marks the row as claimed once a beam takes it.
            int[,] Cargo = ResourceController.resourcecontroller.playerClickedResource();


            BaseEnemy closestEnemy = null;
            float closestDist;
            Vector3 shipPos = SetStaticShipObject.ship.transform.position;
            BaseWeapon curWeapon = null;

            if (LOE != null) {
                float sqrDistance;
                float DesiredSqrDist;
                foreach (BaseWeapon bw in weapons) {
                    // Distances are compared squared to avoid square roots; a range of 10 gives
                    // 100.
                    DesiredSqrDist = Mathf.Pow(bw.Range, 2);
                    closestEnemy = null;
                    if (bw.Busy == false) {
                        // Starts from int.MaxValue, so the first eligible enemy within range
                        // always replaces it.
                        closestDist = int.MaxValue;
                        for (int i = 0; i < LOE.Count; i++) {
                            if (LOE[i].transformCache != null) {
                                if (bw.cacheTransform == null) {
                                    continue;
                                }
                                sqrDistance = (LOE[i].transformCache.position - bw.cacheTransform.position).sqrMagnitude;
                                if (sqrDistance < DesiredSqrDist && sqrDistance < closestDist) {
                                    // Only enemies with turretDamage or turretTargetting still
                                    // above zero qualify; both are reduced below each time a
                                    // weapon picks an enemy, so a used-up enemy is skipped by
                                    // later weapons.
                                    if (LOE[i].turretDamage > 0 || LOE[i].turretTargetting > 0) {
                                        // A ray hit between the weapon and the enemy means the
                                        // line of sight is blocked, so the enemy is not taken.
                                        if (Physics.Raycast(bw.cacheTransform.position,
                                                (LOE[i].transformCache.position - bw.cacheTransform.position).normalized,
                                                Vector3.Distance(LOE[i].transformCache.position, bw.cacheTransform.position),
                                                bw.ignoreShipCollider ? asteroidOnlyMask : combinedMask)) {
                                            // Nothing
                                        } else {
                                            closestEnemy = LOE[i];
                                            closestDist = sqrDistance;
                                        }
                                    }
                                }
                            }
                        }
                        if (closestEnemy != null) {
                            // Claims part of the enemy's budgets: a weapon with turretDamage 5
                            // against an enemy at 12 leaves 7, and the targeting count drops by
                            // one.
                            closestEnemy.turretDamage -= bw.turretDamage;
                            closestEnemy.turretTargetting -= 1;
                            bw.Target(closestEnemy);
                        }
                    }
                }
            }

            int closestResourceIndex = -1;

            // Tractor beams are assigned only when clicked resources exist and gameCargo differs
            // from ShipCargo().
            if (Cargo.Length > 0 && ShipController.control.gameCargo != ShipController.control.ShipCargo()) {
                foreach (TractorBeam tb in tractorBeams) {
                    closestResourceIndex = -1;
                    if (tb.Busy == false) {
                        closestDist = int.MaxValue;
                        for (int i = 0; i < Cargo.GetLength(0); i++) {
                            // Takes the nearest row within the beam's range that no beam has
                            // claimed yet in this pass.
                            if (tb.Range > Cargo[i, 0] && Cargo[i, 1] == 0 && Cargo[i, 0] < closestDist) {
                                closestDist = Cargo[i, 0];
                                closestResourceIndex = i;
                            }
                        }
                        if (closestResourceIndex > -1) {
                            tb.setResource(ResourceController.resourcecontroller.PlayerClickedIndex(closestResourceIndex));
                            // Marks the row as claimed so later beams in this same pass skip it.
                            Cargo[closestResourceIndex, 1] = 1;
                        }
                    }
                }
            }
        }
	}

    /// <summary>
    /// Clears the target of every weapon aimed at this enemy; tractor beams and mining lasers are
    /// not touched.
    /// </summary>
    internal void DeRegisterEnemy(BaseEnemy baseEnemy) {
        foreach (BaseWeapon curBW in weapons) {
            if (curBW.curTarget == baseEnemy) {
                curBW.curTarget = null;
            }
        }
    }

    /// <summary>
    /// Returns one slot per WeaponType member, indexed by the integer value, and sums
    /// ProjectileCount rather than counting weapons; two weapons of one type firing 3 each give 6
    /// in that slot.
    /// </summary>
    public int[] WeaponCounts() {
        int[] returnStats = new int[System.Enum.GetNames(typeof(WeaponType)).Length];
        System.Array.Clear(returnStats, 0, returnStats.Length);
        foreach (BaseWeapon bw in weapons) {
            returnStats[(int)bw.TypeOfWeapon()] += bw.ProjectileCount;
        }
        return returnStats;
    }

    /// <summary>
    /// The cast holds because entries reach this list only through AddMiningLaser, which accepts a
    /// MiningLaser.
    /// </summary>
    public void AimMiningLasers(Vector3 target, Asteroid roid) {
        foreach (BaseWeapon bw in mininglasers) {
            MiningLaser ml = (MiningLaser)bw;
            ml.setTarget(target);
            ml.setRoid(roid);
        }

		// The selection ring follows the same asteroid that the lasers were given.
		asteroidSelectionRing.SetAsteroidTarget (roid);
    }
    public void StopAimingMiningLasers() {
        foreach (BaseWeapon bw in mininglasers) {
            MiningLaser ml = (MiningLaser)bw;
            ml.clearTarget();
        }
    }

    /// <summary>
    /// Passes the same timer and total time to every laser, so all of them fade together.
    /// </summary>
    public void FadeOutMiningLasers (float aimTimer, float aimTime) {
        foreach (BaseWeapon bw in mininglasers) {
            MiningLaser ml = (MiningLaser)bw;
            ml.setFading (aimTimer, aimTime);
        }
    }

	public void AddMiningLaser (MiningLaser nML) {
		mininglasers.Add (nML);
	}

	public void AddWeapon (BaseWeapon bw) {
		weapons.Add (bw);
	}

	public void AddTractorBeam (TractorBeam tb) {
		tractorBeams.Add (tb);
	}

	public void Remove (BaseWeapon bw) {
		weapons.Remove (bw);
	}

	/// <summary>
	/// Keeps only static turrets in the weapon list and clears every weapon's target; tractor beams
	/// and mining lasers are dropped entirely and must register again.
	/// </summary>
	public void ClearWeapons () {
		List<BaseWeapon> deployableTurrets = new List<BaseWeapon> ();
		foreach (BaseWeapon bw in weapons) {
			if (bw.isStaticTurret) {
				deployableTurrets.Add (bw);
			}
			bw.ClearTarget ();
		}
		tractorBeams.Clear ();
		mininglasers.Clear ();
		weapons = deployableTurrets;
	}

	/// <summary>
	/// Returns the live list rather than a copy, so a caller's changes affect targeting.
	/// </summary>
	public List<BaseWeapon> RawWeaponList () {
		return weapons;
	}

    //  4/9/2018
    //  Public method to return the number of weapons of a certain type currently equipped
    public int WeaponCount(int weaponType) {
        // Reads each weapon's weaponType field, not the TypeOfWeapon() that WeaponCounts uses,
        // skips null entries, and counts weapons rather than projectiles.
        int count = 0;

        for(int i = 0; i < weapons.Count; i++) {
            if (weapons[i] !=null && (int)weapons[i].weaponType == weaponType) {
                count++;
            }
        }
        return count;
    }
}
