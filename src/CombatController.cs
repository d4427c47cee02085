/*
 * Runs the per-frame combat bookkeeping for a level and exposes the calls other game objects use
 * for damage, fuel, kills, pickups and ship specials. Start registers the static instance and,
 * outside the main menu, schedules a recurring enemy strafe flip and sizes the kill counters. Each
 * Update, unless in a menu, does these steps in order: clear dockCache, apply out-of-bounds
 * damage, stop stale dock effects, process the fuel dock, process the resource dock, force a
 * periodic GC while docked, regenerate health and shields, then advance objectives, end events and
 * end triggers. Most of the state it reads and writes lives on the ShipController.control
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Diagnostics;

/// <summary>
/// Option of Doom's overall control of the world. Tracks the player counter and handles the various code of execution through different rules.
/// </summary>
public class CombatController : MonoBehaviour
{

    /// <summary>
    /// Static instance; Start assigns it only while it is null, so the first CombatController to
    /// start keeps it.
    /// </summary>
    public static CombatController combatcontroller;

    //Used for game editions that don't rely on player actions for main menu
    public bool isMainMenuController;

    //Controls how out of bounds damage works
    public float OutOfBoundsTotalhealthPercentagePerSecond;
    /// <summary>
    /// Seconds that DamageTimer must exceed while out of bounds before CheckBounds starts deducting
    /// health each frame.
    /// </summary>
    public float OutOfBoundsDamageTime;
    /// <summary>
    /// Accumulates time spent out of bounds and stops growing once past OutOfBoundsDamageTime;
    /// reset to zero as soon as the ship is back in bounds.
    /// </summary>
    float DamageTimer;

    /// <summary>
    /// Set by other code to request docking for the next Update. CalcFuelDock clears fuelDocked
    /// every frame it handles it. CalcResourceDock clears resourceDocked only when the transfer
    /// runs, so in bossMode or with disallowCargoDrop it stays set.
    /// </summary>
    public bool resourceDocked;
    public bool fuelDocked;

    /// <summary>
    /// True on frames where CalcFuelDock handled a fuel dock, false otherwise.
    /// </summary>
    public bool isOnFuelDock;
    /// <summary>
    /// Blocks the dock health repair in CalcFuelDock; fuel still refills.
    /// </summary>
    public bool disallowRepair;

    /// <summary>
    /// Blocks the whole resource transfer in CalcResourceDock.
    /// </summary>
    public bool disallowCargoDrop;
    /// <summary>
    /// Seconds deductHealth puts on lastHitCounter; shields do not regenerate until it has counted
    /// down to zero.
    /// </summary>
    public float shieldHitRechargeCountdown = 3f;
    /// <summary>
    /// Seconds of accumulated docked time between forced GC.Collect calls.
    /// </summary>
    float GCCounter = 10f;
    //Percentage of cargo used per second
    public float resourcePercentagePerSecond;
    /// <summary>
    /// Fraction of maximum fuel added per second on the fuel dock; 0.1 with ShipFuel 200 adds 20
    /// per second.
    /// </summary>
    public float fuelPercentPerSecond; //Percentage of fuel tanks filled per second
    /// <summary>
    /// Fraction of maximum health repaired per second on the fuel dock.
    /// </summary>
    public float healthPercentPerSecond;

    /// <summary>
    /// The weapon references are fired by the ShipSpecials methods after their fuel checks pass.
    /// </summary>
    public DeathPulse deathPulseWeapon;

    public DeployableTurretWeapon deployableTurretWeapon;

    public ShotgunWeapon shotgunWeapon;

    public Cloak cloakWeapon;

    public MineWeapon mineWeapon;

    public MothershipStrikeWeapon mothershipStrikeWeapon;

    public PointDefenseWeapon pointDefenseWeapon;

    public BlackholeLauncher blackHoleGeneratorWeapon;

    //Level data
    public int[] currentEnemiesKilled;
    /// <summary>
    /// Running total of resources moved to the ship during the current resource dock, reported to
    /// the GUI; zeroed by StartResourceTransfer and when cargo empties.
    /// </summary>
    int resourceCache;
    /// <summary>
    /// Latch so PlayerIsDead runs once; it also forces the cloak off in SetCloakedStatus.
    /// </summary>
    bool playerDied = false;
    /// <summary>
    /// Gates CanEnemyFire, CanEnemyTrack and CanPlayerFire; changed only through SetCloakedStatus.
    /// </summary>
    bool playerCloaked = false;
    
    /// <summary>
    /// Square of LevelController's sceneWidth, computed once in Start.
    /// </summary>
    float levelDistance;

    /// <summary>
    /// Polled every frame until all report complete; after that every endingEvents entry is
    /// triggered, and once all are resolved every endingTriggers entry is activated.
    /// </summary>
    public Objective[] objectives;
    public EndEvent[] endingEvents;
    public EndTrigger[] endingTriggers;
    /// <summary>
    /// objectivesComplete stops LoopObjectives once every objective is done. levelFinish stops the
    /// end-event loop so triggers are activated on one frame only.
    /// </summary>
    bool objectivesComplete, levelFinish;

    //Boss scene info
    public bool bossMode;
    [HideInInspector]
    public Transform bossTransform;
    /// <summary>
    /// Shown by EndDemoInvokee.
    /// </summary>
    [HideInInspector]
    public GameObject bossDeathScreen;
    [HideInInspector]
    public bool bossWarning;

    //Communication modifiers
    float lastHitCounter;

    /// <summary>
    /// dockCache holds this frame's fuel gain in CalcFuelDock and is then overwritten by the
    /// resource transfer in CalcResourceDock. rechargeCache is scratch space for the health and
    /// shield regeneration amounts.
    /// </summary>
    float dockCache, rechargeCache;

    /// <summary>
    /// Docked seconds since the last forced GC; it is not reset when undocking, so it carries
    /// across docking sessions.
    /// </summary>
    float gctime;

    /// <summary>
    /// Frame countdown decremented once per frame in CalcResourceDock. During docking the transfer
    /// rate is recomputed when it is zero, and addResources recomputes it whenever it is non-zero.
    /// </summary>
    int resourceTransferTimeout;
    /// <summary>
    /// Resources moved to the ship per second, set by CalculateTransfer so that stored resources
    /// run out at the same moment as cargo.
    /// </summary>
    int transferAmountPerSecond;

    /// <summary>
    /// This frame's dock repair, zero when none. CheckDockAudio runs before CalcFuelDock resets it,
    /// so it sees the previous frame's value.
    /// </summary>
    float healthRecharge;

    /// <summary>
    /// Set by other code; CheckBounds reads it each frame.
    /// </summary>
    public bool outofBounds;

    /// <summary>
    /// Damage from the last deductHealth call after level and armor scaling.
    /// </summary>
    int cacheDamage;

    // Use this for initialization
    void Start()
    {

        // Keeps the first registered instance if another controller already exists.
        if (combatcontroller == null)
        {
            combatcontroller = this;
        }

        // A main-menu controller skips all level setup, leaving currentEnemiesKilled unallocated.
        if (isMainMenuController == false)
        {
            // Cache level distance
            levelDistance = Mathf.Pow(LevelController.levelcontroller.sceneWidth, 2);

            //Initiate Stafe Changer
            Invoke("changeStafeDirection", UnityEngine.Random.Range(LevelController.levelcontroller.enemyStafeChangeTimerMin, LevelController.levelcontroller.enemyStafeChangeTimerMax));

            // One counter per EnemyTypes value, indexed by casting the type to int in
            // RegisterEnemyDeath.
            currentEnemiesKilled = new int[Enum.GetValues(typeof(EnemyTypes)).Length];

            //Set Boost Charges
            GuiController.report.SetBoostChargeAvailableMaxValue(ShipController.control.ShipDashChargeQuantity());
        }
    }

    // Update is called once per frame
    void Update()
    {
        // In the main menu nothing below runs: no fuel drain, regeneration, docking or objective
        // checks.
        if (ShipController.control.isMainMenu == true || isMainMenuController)
        {
            return;
        }
        // Cleared every frame, so fuel effects only see a non-zero value on frames where
        // CalcFuelDock actually added fuel.
        dockCache = 0f;

        /// Checks whether the space ship is outside the combat boundaries. If so, reverse course
        CheckBounds();

        CheckStun();

        /// Calculates whether space ship recharges health and shields, as well as checks for graphical effects during fuel dock.
        CheckDockAudio();
        
        // Fuel docking runs before resource docking because both write dockCache, and the fuel
        // effects need their value before it is overwritten.
        CalcFuelDock();

        //Calculates resource transfers
        CalcResourceDock();

        // While either dock is active, a full collection is forced each time more than GCCounter
        // seconds of docked time have accumulated.
        if (resourceDocked == true || fuelDocked == true)
        {
            gctime += Time.deltaTime;

            if (gctime > GCCounter)
            {
                

                GC.Collect();

                gctime = 0;
                
            }
        }

        ShipController.control.IncrementTimers();

        // Health regenerates only while below maximum and with fuel left. For example, ShipHealth
        // 200 with a rate of 0.05 and a 0.02 s frame adds 0.2, and the total is capped at the
        // maximum.
        if (ShipController.control.gameHealth < ShipController.control.ShipHealth())
        {
            if (ShipController.control.HasFuel())
            {
                rechargeCache = ShipController.control.ShipHealth() * ShipController.control.ShipHealthRechargeRate() * Time.deltaTime;
                if (ShipController.control.gameHealth + rechargeCache > ShipController.control.ShipHealth())
                {
                    ShipController.control.gameHealth = ShipController.control.ShipHealth();
                }
                else
                {
                    ShipController.control.gameHealth += rechargeCache;
                }
            }
        }

        // Counts the post-hit delay down toward zero; it may end slightly negative, which still
        // satisfies the check below.
        if (lastHitCounter > 0)
        {
            lastHitCounter -= Time.deltaTime;
        }

        if (ShipController.control.gameShield < ShipController.control.ShipShield())
        {
            if (ShipController.control.HasFuel())
            {
                // Shields also need no recent hit, no stun, no active story and not being in the
                // main menu, on top of the fuel and below-maximum checks.
                if(lastHitCounter <= 0 && ShipController.control.IsStunned() == false && !StoryController.controller.BusyWithStory() && ShipController.control.isMainMenu == false)
                {
                    rechargeCache = ShipController.control.ShipShield() * ShipController.control.ShipShieldRechargeRate() * Time.deltaTime;
                    if (ShipController.control.gameShield + rechargeCache > ShipController.control.ShipShield())
                    {
                        ShipController.control.gameShield = ShipController.control.ShipShield();
                    }
                    else
                    {
                        ShipController.control.gameShield += rechargeCache;
                    }
                }
            }
        }

        if(!objectivesComplete)
            LoopObjectives();
        // Every frame after objectives finish, untriggered events are triggered, and the level
        // waits until each one reports resolved. With an empty endingEvents array, eventsDone
        // stays true and the triggers fire on the same frame.
        if(objectivesComplete && !levelFinish)
        {
            bool eventsDone = true;
            foreach(EndEvent ee in endingEvents)
            {
                if(ee.EventTriggered() == false)
                {
                    ee.TriggerEvent();
                }

                if(ee.EventResolved() == false)
                {
                    eventsDone = false;
                }
            }

            if (eventsDone == true)
            {
                // Latched before the triggers run, so this block never repeats; HasActivated also
                // skips triggers that already fired.
                levelFinish = true;
                UnityEngine.Debug.Log("Game Finished triggers occuring here");
                foreach (EndTrigger et in endingTriggers)
                {
                    if(et.HasActivated() == false)
                    {
                        et.Activate();
                    }
                }
            }
        }
    }

    private void CheckStun()
    {
        if (ShipController.control.IsStunned())
        {
        }
    }

    /// <summary>
    /// Divides the price by the lootbox bonus and truncates; 1000 with a bonus of 1.25 gives 800,
    /// and a bonus of 1 leaves the price unchanged.
    /// </summary>
    public int CalculateWeaponCost(int value)
    {
        float discount = LootboxController.instance.GetBonusValue(LootboxBonusType.ShipTurretUpgradesPriceDrop);

        return (int)(value / discount);
    }

    /// <summary>
    /// Same division and truncation as CalculateWeaponCost, using the research upgrade bonus.
    /// </summary>
    public int CalculateSystemUpgradeCost(int value)
    {
        float discount = LootboxController.instance.GetBonusValue(LootboxBonusType.ShipResearchUpgradePriceDrop);

        return (int)(value / discount);
    }

    private void LoopObjectives()
    {
        // Starts true so that an empty objectives array counts as complete straight away.
        bool weAreDone = true;
        string message = string.Empty;
        foreach(Objective o in objectives)
        {
            // Each objective's text is followed by CRLF, and the whole list is sent to the GUI
            // again every frame.
            message += o.ObjectiveText() + "\r\n";
            if(o.ObjectiveComplete() == false)
            {
                weAreDone = false;
            }
        }

        GuiController.report.reportObjectiveInfo(message);

        if(weAreDone == true)
        {
            objectivesComplete = true;
        }
    }

    void CalcResourceDock()
    {
        // Counts down on every frame, docked or not.
        if (resourceTransferTimeout > 0)
        {
            resourceTransferTimeout--;
        }
        // The transfer needs an active resource dock outside boss mode with cargo drop allowed.
        if (resourceDocked && !bossMode && !disallowCargoDrop)
        {
            //Transfers between cargo and ship resources gradually.

            if(resourceTransferTimeout == 0)
            {
                // Recomputes the per-second rate from the current resources and cargo.
                CalculateTransfer();
                resourceTransferTimeout = 2;
            }

            // Calculates total transfer
            dockCache = Convert.ToInt32(transferAmountPerSecond * Time.deltaTime);
            // Clamps a negative transfer to zero. Convert.ToInt32 on the line above rounds to the
            // nearest integer, so a rate of 300 over a 0.016 s frame gives 4.8, which becomes 5.
            if (dockCache < 0)
            {
                dockCache = 0;
            }

            // Calcualtes total cargo loss. Adjust the percentage drop per second to increase/decrease the time to unload.
            float cargoDrop = ShipController.control.ShipCargo() * resourcePercentagePerSecond * Time.deltaTime;
            // Clamps the cargo loss to zero.
            if (cargoDrop < 0)
            {
                cargoDrop = 0;
            }

            //Runs a check for the amount the player attempted to snag.
            int remainingResources = ShipController.control.gameResources - Convert.ToInt32(dockCache);
            //afterwards, check to ensure total cargo isn't less than zero
            float remainingCargo = ShipController.control.gameCargo - cargoDrop;

            // Adds this frame's amount to the running total even if the final-frame branch below
            // then resets it.
            resourceCache += Convert.ToInt32(dockCache);

            // If this frame would empty either store, every remaining resource is moved at once,
            // both stores are zeroed and the running total is reset, which makes the GUI finish
            // the transfer below.
            if (remainingResources <= 0 || remainingCargo <= 0)
            {
                resourceTransferTimeout++;
                ShipController.control.AddResources(ShipController.control.gameResources, false);
                // The moved amount is also counted into the level's collected-resources statistic.
                ThreatSpawn.spawncontrol.curlevel.resourcesCollected += ShipController.control.gameResources;
                ShipController.control.gameResources = 0;
                ShipController.control.gameCargo = 0; 

                resourceCache = 0;
            }
            else
            {
                resourceTransferTimeout++;
                // Normal frame: the rounded amount moves from the cargo resources to the ship, and
                // cargo space drops by the fractional cargoDrop.
                ShipController.control.AddResources(Convert.ToInt32(dockCache), false);
                ShipController.control.gameResources -= Convert.ToInt32(dockCache);
                ThreatSpawn.spawncontrol.curlevel.resourcesCollected += Convert.ToInt32(dockCache);
                ShipController.control.gameCargo -= cargoDrop;
            }

            // A positive running total keeps the transfer readout and effects going, starting
            // effects only if they are not already playing. A zero total ends the readout and
            // stops the effects.
            if (resourceCache > 0)
            {
                GuiController.report.ReportResourceTransfer(resourceCache);

                if (ShipGraphics.instance.resourceDropOff.isPlaying == false)
                {
                    ShipGraphics.instance.resourceDropOff.Play();
                    ShipGraphics.instance.resourceAudio.Play();
                }
            }
            else
            {
                GuiController.report.FinishResourceTransfer();
                ShipGraphics.instance.resourceDropOff.Stop();
                ShipGraphics.instance.resourceAudio.Stop();
                
            }
            // Cleared so docking continues only if other code sets the flag again before the next
            // Update.
            resourceDocked = false;
        }
    }

    void CalculateTransfer()
    {
        // fullUnloadRate is cargo removed per second. Dividing current cargo by it gives the
        // seconds left to empty, and dividing resources by those seconds makes both reach zero
        // together. For example, ShipCargo 100 at 0.2 unloads 20 per second, so 50 cargo takes 2.5
        // s, and 1000 resources gives a rate of 400 per second.
        float fullUnloadRate = ShipController.control.ShipCargo() * resourcePercentagePerSecond;
        float percentOfCargo = ShipController.control.gameCargo / fullUnloadRate;
        transferAmountPerSecond = (int)(ShipController.control.gameResources / percentOfCargo);
    }

    /// <summary>
    /// Calculates fuel docking and regenerates on-board fuel depending on the time in which the spaceship has collected fuel.
    /// </summary>
    void CalcFuelDock ()
    {
        // Reset every frame, so a non-zero value only ever comes from the repair branch below.
        healthRecharge = 0;
        // Check whether fuel transfer is active
        if (fuelDocked == true)
        {
            isOnFuelDock = true;
            // For example, 0.1 per second over a 0.02 s frame with ShipFuel 200 gives 0.4.
            dockCache = (fuelPercentPerSecond * Time.deltaTime) * ShipController.control.ShipFuel();
            //Calculate how much fuel to regenerate for the time in which fuel dock.
            if (ShipController.control.gameFuel + dockCache > ShipController.control.ShipFuel())
            {
                // Any fill that would overshoot snaps fuel to the maximum. Zeroing dockCache then
                // makes the fuel effects stop below.
                ShipController.control.gameFuel = ShipController.control.ShipFuel();
                dockCache = 0;
            }
            else
            {
                ShipController.control.gameFuel += dockCache;
            }

            //Recharges space ship's health
            if (bossMode == false && ShipController.control.gameHealth < ShipController.control.ShipHealth() && disallowRepair == false && !ShipController.control.IsStunned() && !StoryController.controller.BusyWithStory())
            {
                // Repair needs the ship below maximum health, outside boss mode, with repair
                // allowed, not stunned and no story running. Effects and audio start only if they
                // are not already playing.
                if (ShipGraphics.instance.repairEffects.isPlaying == false)
                {
                    ShipGraphics.instance.repairEffects.Play();
                    ShipGraphics.instance.repairAudio.Play();
                }
                
                // ShipHealth 200 at 0.05 per second over a 0.02 s frame repairs 0.2, capped at the
                // maximum.
                healthRecharge = (ShipController.control.ShipHealth() * healthPercentPerSecond) * Time.deltaTime;
                if (ShipController.control.gameHealth + healthRecharge > ShipController.control.ShipHealth())
                {
                    ShipController.control.gameHealth = ShipController.control.ShipHealth();
                }
                else
                {
                    ShipController.control.gameHealth += healthRecharge;
                }
            }
            else
            {
                // Stops repair effects on any docked frame where repair is not allowed or not
                // needed.
                ShipGraphics.instance.repairEffects.Stop();
                ShipGraphics.instance.repairAudio.Stop();
            }

            if (dockCache > 0)
            {
                if (ShipGraphics.instance.fuelCollection.isPlaying == false)
                {
                    ShipGraphics.instance.fuelCollection.Play();
                    ShipGraphics.instance.fuelAudio.Play();
                }
            }
            else
            {
                ShipGraphics.instance.fuelCollection.Stop();
                ShipGraphics.instance.fuelAudio.Stop();
            }

            // Cleared so fuel docking lasts only while other code keeps setting it.
            fuelDocked = false;
        }
        else
        {
            // Off the dock, fuel drains by fuelUsagePerSecond times the frame time. deductFuel
            // also applies the level fuel multiplier, and no lower limit is applied here.
            isOnFuelDock = false;
            //Deduct fuel for duration of time spent outside of fuel dock
            deductFuel(LevelController.levelcontroller.fuelUsagePerSecond * Time.deltaTime);
        }
    }

    void CheckDockAudio()
    {
        // Stops the dock effects whose flag was not set for this frame; Stop(true) also stops
        // child particle systems.
        if (resourceDocked == false && ShipGraphics.instance.resourceDropOff.isPlaying)
        {
            ShipGraphics.instance.resourceDropOff.Stop(true);
            ShipGraphics.instance.resourceAudio.Stop();
        }
        if (fuelDocked == false && ShipGraphics.instance.fuelCollection.isPlaying == true)
        {
            ShipGraphics.instance.fuelCollection.Stop(true);
            ShipGraphics.instance.fuelAudio.Stop();
        }
        // Repair effects stop only if last frame also did no repair, which keeps them from being
        // cut while the fuel dock still repairs.
        if (fuelDocked == false && ShipGraphics.instance.repairEffects.isPlaying == true && healthRecharge == 0)
        {
            ShipGraphics.instance.repairEffects.Stop(true);
            ShipGraphics.instance.repairAudio.Stop();
        }
    }

    /// <summary>
    /// Calculates effects of being outside of the game's combat space. Reverses course once done
    /// </summary>
    void CheckBounds()
    {
        if (outofBounds)
        {
            // Once past the grace time, each frame deducts (ShipHealth + ShipShield) times the
            // percentage times the frame time, rounded. For example, (1000 + 500) × 0.1 × 0.02
            // gives 3. The hit position is one unit above the ship.
            if (DamageTimer > OutOfBoundsDamageTime)
            {
                deductHealth(Convert.ToInt32((ShipController.control.ShipHealth()*OutOfBoundsTotalhealthPercentagePerSecond*Time.deltaTime)+(ShipController.control.ShipShield() * OutOfBoundsTotalhealthPercentagePerSecond * Time.deltaTime)), SetStaticShipObject.shipTransformCache.position+new Vector3(0,1,0));
              
            }
            else
            {
                DamageTimer += Time.deltaTime;
            }
            //Graphical representation of being out of bounds
            GuiController.report.ReportOutOfBounds(true);
        }
        else
        {
            // Returning in bounds resets the grace time, so the next excursion waits the full
            // OutOfBoundsDamageTime again.
            DamageTimer = 0f;
            GuiController.report.ReportOutOfBounds(false);
        }
    }

    /// <summary>
    /// Two parameters. Damage amount to deduct and position of asteroid/enemy to activate the flashing effect.
    /// </summary>
    public void deductHealth(int damage, Vector3 position)
    {
       
        // Scales damage by the level multiplier and divides by the armor bonus, rounding to
        // nearest; 20 × 1.5 / 1.2 gives 25.
        cacheDamage = Convert.ToInt32((damage*LevelController.levelcontroller.enemyDamageMultiplier)/LootboxController.instance.GetBonusValue(LootboxBonusType.ShipArmor));
        

        // Every hit restarts the shield regeneration delay, including hits taken while the shield
        // is empty.
        lastHitCounter = shieldHitRechargeCountdown;

        if (ShipController.control.gameShield > 0)
        {
            // Shields absorb damage first and overflow goes to health. Shield 10 against damage 25
            // leaves health 15 lower and the shield at 0; damage exactly equal to the shield takes
            // the else branch.
            if(ShipController.control.gameShield - cacheDamage <0)
            {
                ShipController.control.gameHealth -= cacheDamage - ShipController.control.gameShield;
                ShipController.control.gameShield = 0;
            }
            else
            {
                GuiController.report.FlashShield(cacheDamage / ShipController.control.ShipShield());
                ShipController.control.gameShield -= cacheDamage;
            }
            // The shield impact effect plays at the given position only when the shield was up
            // before the hit.
            PlayerShieldHit.pshit.ShieldHit(position);
        }
        else
        {
            ShipController.control.gameHealth -= cacheDamage;
        }

        // Check whether player is dead!
        if (ShipController.control.gameHealth <= 0 && playerDied == false)
        {
            // Runs the death animation once and marks death both locally and on ShipController,
            // which IsPlayerDead reads.
            PlayerIsDead();
            playerDied = true;
            ShipController.control.hasDied = true;
        }
    }

    public void StunHit(float time)
    {
        // Overwrites any current stun time instead of adding to it, so a shorter stun replaces a
        // longer one.
        ShipController.control.stunTime = time;
    }

    void changeStafeDirection()
    {
        // Reverses the sign of the enemy strafe direction and then reschedules itself after a new
        // random delay between the level's min and max; the first call is scheduled in Start.
        LevelController.levelcontroller.enemyStrafeDirection *= -1;
        Invoke("changeStafeDirection", UnityEngine.Random.Range(LevelController.levelcontroller.enemyStafeChangeTimerMin, LevelController.levelcontroller.enemyStafeChangeTimerMax));
    }

    public void deductFuel(float fuelUsage)
    {
        // Applies the level fuel multiplier; a usage of 5 with a multiplier of 1.2 removes 6.
        ShipController.control.gameFuel -= fuelUsage * LevelController.levelcontroller.fuelUsageMultiplier;
    }

    /// <summary>
    /// Checks whether fuel is available to use. Remember to deduct fuel when the weapon is actually used
    /// </summary>
    public bool checkFuel(float fuelUsage)
    {
        // Uses the same multiplier as deductFuel and requires fuel to stay strictly above zero; 6
        // fuel against usage 5 at 1.2 leaves 0, so this returns false.
        if(ShipController.control.gameFuel - fuelUsage*LevelController.levelcontroller.fuelUsageMultiplier > 0)
        {
            return true;
        }
        return false;
    }

    public void PlayerIsDead()
    {
        // Requires a PlayerDiedAnimation component on the ship object.
        PlayerDiedAnimation da = SetStaticShipObject.ship.GetComponent<PlayerDiedAnimation>();
        da.Run();
    }

    public bool IsPlayerCloaked()
    {
        return playerCloaked;
    }

    public bool IsPlayerDead()
    {
        return ShipController.control.hasDied;
    }

    public bool CanEnemyFire()
    {
        // Enemies may fire only at a visible, living player; tracking and player fire depend only
        // on the cloak.
        return IsPlayerCloaked() == false && IsPlayerDead() == false;
    }

    public bool CanEnemyTrack()
    {
        return IsPlayerCloaked() == false;
    }

    public bool CanPlayerFire()
    {
        return IsPlayerCloaked() == false;
    }

    public void SetCloakedStatus(bool status)
    {
        // After death the cloak is forced off and any requested status is ignored.
        if(playerDied == true)
        {
            playerCloaked = false;
            return;
        }
        playerCloaked = status;
    }

    public void RegisterEnemyDeath(EnemyTypes et)
    {
        // Ignored on a main-menu controller, whose counters are never allocated.
        if (isMainMenuController == false)
        {
            // Each kill raises the per-type counter, the ship total and the lootbox total. Only
            // the types listed in the switch also raise a per-type lootbox counter.
            currentEnemiesKilled[(int)et]++;
            ShipController.control.enemiesKilled++;

            LootboxController.instance.AddTotalKill();

            switch (et)
            {
                case EnemyTypes.ScoutShip:
                    LootboxController.instance.AddScoutKill();
                    break;
                case EnemyTypes.LightAttack:
                    LootboxController.instance.AddFighterKill();
                    break;
                case EnemyTypes.LightCorvette:
                    LootboxController.instance.AddCorvetteKill();
                    break;
                case EnemyTypes.HeavyCorvette:
                    LootboxController.instance.AddHeavyCorvetteKill();
                    break;
                case EnemyTypes.LightFrigate:
                    LootboxController.instance.AddLightFrigateKill();
                    break;
                case EnemyTypes.CapitalShip:
                    LootboxController.instance.AddCapitalKill();
                    break;
                case EnemyTypes.IonFrigate:
                    LootboxController.instance.AddIonKill();
                    break;
            }
        }
    }

    public void CleanUp()
    {
        BaseEnemy[] enemies = FindObjectsOfType<BaseEnemy>();
        BaseProjectile[] projectiles = FindObjectsOfType<BaseProjectile>();

        // Projectiles of both kinds are deactivated rather than destroyed.
        foreach (BaseProjectile bp in projectiles)
        {
            bp.gameObject.SetActive(false);
        }

        BaseEnemyProjectile[] enemyProjectiles = FindObjectsOfType<BaseEnemyProjectile>();

        foreach (BaseEnemyProjectile bp in enemyProjectiles)
        {
            bp.gameObject.SetActive(false);
        }

        LevelData ld = ShipController.control.FindLevelDataByTag(ShipController.control.currentLevel);

        // Removes this run's easy asteroid count from the current level's data, then saves
        // ShipController state.
        if(ld != null)
        {
            ld.easyAsteroids -= ShipController.control.gameEasyAsteroids;
        }

        ShipController.control.Save();
    }

    public void EndDemo()
    {
        // Delays the end screen by three seconds.
        Invoke("EndDemoInvokee", 3);
    }

    void EndDemoInvokee()
    {
        // Shows the boss death screen, hides and disables the pause menu, and ends both banner
        // ads.
        bossDeathScreen.SetActive(true);
        PauseMenu.pause.pauseMenu.SetActive(false);
        PauseMenu.pause.isEnabled = false;
        //Ads ends here
        AdHandler.ads.FinishBannerBottom();
        AdHandler.ads.FinishBannerTop();
    }

    public void addResources(Resource res)
    {
        //Code Below Has Been Changed to add points directly in and keep track of resources
        if(res.typeOfResource != ResourceType.warpkey && res.typeOfResource != ResourceType.lootbox)
        {
            
            // Regular resources are claimed, then scaled by the mined-value bonus with truncation,
            // then by the level and ship multipliers with rounding. For example, 10 at 1.5 gives
            // 15, and 15 × 2 × 1.1 gives 33.
            int resourcesAmount = res.Claim();
            resourcesAmount = (int)(resourcesAmount * LootboxController.instance.GetBonusValue(LootboxBonusType.MinedResourceValue));

            //Effects resources acquired in a level
            float amountRequired = res.spaceRequired;
            resourcesAmount = Convert.ToInt32(resourcesAmount * LevelController.levelcontroller.levelResourceMultiplier * ShipController.control.ResourceMultiplier());
            
            if(res.isGemResource == true)
            {
                LootboxController.instance.AddGemFound();
            }

            // Recomputes the transfer rate whenever the countdown is running, so an active dock
            // accounts for the newly added resources.
            if (resourceTransferTimeout != 0)
            {
                CalculateTransfer();
            }

            // If the pickup fits, both resources and cargo increase. If cargo is already exactly
            // full, only the full report is shown and the resources are not added.
            if (ShipController.control.gameCargo + amountRequired <= ShipController.control.ShipCargo())
            {
                ShipController.control.gameResources += resourcesAmount;
                ShipController.control.gameCargo += amountRequired;

                GuiController.report.QueueResource(res.typeOfResource, resourcesAmount);
            }
            else if (ShipController.control.ShipCargo() == ShipController.control.gameCargo)
            {
                //Ship is at max capacity
                GuiController.report.ReportResourceFull();
            }
            else
            {
                //Fills remaining cargo space and places leftover resources into stockpile
                ShipController.control.gameCargo = ShipController.control.ShipCargo();
                // A partial fit fills cargo to the maximum but still adds the whole resource
                // amount.
                ShipController.control.gameResources += resourcesAmount;
                GuiController.report.QueueResource(res.typeOfResource, resourcesAmount);
            }
        }
        else if (res.typeOfResource == ResourceType.warpkey)
        {
            ((WarpKey)res).Claim();
        }
        else if (res.typeOfResource == ResourceType.lootbox)
        {
            ((LootboxPickup)res).Claim();
        }
        
        
    }

    public void CheckCargo()
    {
        // Reports full only when cargo equals capacity exactly.
        if (ShipController.control.gameCargo == ShipController.control.ShipCargo())
        {
            GuiController.report.ReportResourceFull();
        }
    }

    /// <summary>
    /// Used for testing. Grants a large amount of resources.
    /// </summary>
    public void SummonBoss()
    {
        // Overwrites stored resources instead of adding to them.
        ShipController.control.gameResources = 99999999;
    }

    public bool PlayerDied()
    {
        return playerDied;
    }

    public void StartResourceTransfer()
    {
        // Resets the running transfer total so the GUI readout for a new dock starts from zero.
        resourceCache = 0;
    }

    #region ShipSpecials
    /// <summary>
    /// Each special follows the same pattern: it checks availability and that fuel stays above zero
    /// after the multiplied cost, deducts that cost, activates the effect, and returns whether it
    /// fired.
    /// </summary>
    public bool ActivateDeathPulse()
    {
        if(ShipController.control.DeathPulseAvailable()==true && checkFuel(ShipController.control.DeathPulseFuelUsage()) == true)
        {
            deductFuel(ShipController.control.DeathPulseFuelUsage());
            deathPulseWeapon.FireDeathPulse();
            return true;
        }
        return false;
    }
    public bool ActivateMothershipStrike()
    {
        if (ShipController.control.MothershipStrikeAvailable() == true && checkFuel(ShipController.control.MothershipStrikeFuelUsage()) == true)
        {
            deductFuel(ShipController.control.MothershipStrikeFuelUsage());
            mothershipStrikeWeapon.Fire(SetStaticShipObject.shipTransformCache.position);
            return true;
        }
        return false;
    }

    public bool ActivateDeployableTurret()
    {
        if (ShipController.control.DeployableTurretAvailable() == true && checkFuel(ShipController.control.DeployableTurretFuelUsage()) == true)
        {
            deductFuel(ShipController.control.DeployableTurretFuelUsage());
            deployableTurretWeapon.Deploy();
            return true;
        }
        return false;
    }

    public bool ActivateShotgun()
    {
        if (ShipController.control.ShotgunAvailable() == true && checkFuel(ShipController.control.ShotgunFuelUsage()) == true)
        {
            deductFuel(ShipController.control.ShotgunFuelUsage());
            shotgunWeapon.Activate();
            return true;
        }
        return false;
    }

    public bool ActivateCloak()
    {
        if (ShipController.control.CloakAvailable() == true && checkFuel(ShipController.control.CloakFuelUsage()) == true)
        {
            deductFuel(ShipController.control.CloakFuelUsage());
            cloakWeapon.Activate();
            return true;
        }
        return false;
    }

    public bool ActivateMine()
    {
        if (ShipController.control.MineAvailable() == true && checkFuel(ShipController.control.MineFuelUsage()) == true)
        {
            deductFuel(ShipController.control.MineFuelUsage());
            mineWeapon.Activate();
            return true;
        }
        return false;
    }

    public bool ActivatePointDefense()
    {
        if (ShipController.control.PointDefenseAvailable() == true && checkFuel(ShipController.control.PointDefenseFuel()) == true)
        {
            deductFuel(ShipController.control.PointDefenseFuel());
            // Spawns one unit behind the ship, since forward is a unit vector.
            pointDefenseWeapon.Spawn(SetStaticShipObject.shipTransformCache.position- SetStaticShipObject.shipTransformCache.forward);
            return true;
        }
        return false;
    }

    public bool ActivateBlackHoleGenerator()
    {
        if (ShipController.control.BlackHoleAvailable() == true && checkFuel(ShipController.control.BlackHoleFuelUsage()) == true)
        {
            deductFuel(ShipController.control.BlackHoleFuelUsage());
            blackHoleGeneratorWeapon.Activate();
            return true;
        }
        return false;
    }

    public bool ActivateEmergencyRepair()
    {
        if (ShipController.control.RepairAvailable() == true && checkFuel(ShipController.control.RepairFuelUsage()) == true)
        {
            deductFuel(ShipController.control.RepairFuelUsage());
            ShipGraphics.instance.NanobotRepair.Play();
            ShipGraphics.instance.NanobotRepairSound.Play();

            // Restores a fraction of maximum health, capped at the maximum; ShipHealth 200 with
            // RepairValue 0.25 restores 50.
            float value = ShipController.control.ShipHealth()* ShipController.control.RepairValue();

            if(ShipController.control.gameHealth + value > ShipController.control.ShipHealth())
            {
                ShipController.control.gameHealth = ShipController.control.ShipHealth();
            }
            else
            {
                ShipController.control.gameHealth += value;
            }

            return true;
        }
        return false;
    }

    public bool ActivateBatteryRecharge()
    {
        if (ShipController.control.BatteryAvailable() == true && checkFuel(ShipController.control.BatteryFuelUsage()) == true)
        {
            deductFuel(ShipController.control.BatteryFuelUsage());

            ShipGraphics.instance.GeneratorActivate.Play();
            ShipGraphics.instance.NanobotRepairSound.Play();

            // The fuel cost is deducted before the refill, which is a fraction of maximum fuel
            // capped at the maximum; ShipFuel 200 with BatteryValue 0.3 adds 60.
            float value = ShipController.control.ShipFuel() * ShipController.control.BatteryValue();

            if (ShipController.control.gameFuel + value > ShipController.control.ShipFuel())
            {
                ShipController.control.gameFuel = ShipController.control.ShipFuel();
            }
            else
            {
                ShipController.control.gameFuel += value;
            }

            return true;
        }
        return false;
    }
    #endregion
}
