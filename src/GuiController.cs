/*
 * Drives the in-game HUD and makes itself reachable through the static report field, which the
 * first instance to wake claims. Every LateUpdate it turns ShipController.control's current values
 * into fractions of their maximums for the hull, cargo, shield and fuel sliders, and switches
 * warning objects on or off against inspector thresholds. Update runs a queue of pickup,
 * cargo-full and wave messages, showing one at a time for the duration tied to its type. Gameplay
 * code calls the other methods to report boost, out-of-bounds, resource drop-offs and objective
 * progress, and to take ObjectiveSlider instances from a fixed pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GuiController : MonoBehaviour {

    public Slider shieldsSlider;
    public ShieldFlasher shieldFlasher;
    public GameObject shieldWarning;
    /// <summary>
    /// Threshold as a fraction of full shields; the warning shows while the shield slider is below
    /// it.
    /// </summary>
    [Range(0,1)]
    public float shieldWarningPercentage;
    public Slider hullSlider;
    [Range(0, 1)]
    public float hullSparkWarningPercentage;
    [Range(0, 1)]
    public float hullSmokeWarningPercentage;
    public Slider boostChargeSlider;
    public Slider boostChargeSlider2;
    public Slider boostChargedSlider;
    public Slider boostChargedSlider2;

    public Slider fuelSlider;
    public GameObject fuelWarning;
    [Range(0,1)]
    public float fuelWarningPercentage;

    public Slider cargoSlider;
    public TextMeshProUGUI resourceQuantity;
    public GameObject healthWarning;
    public GameObject outofBoundsText;
    public Animator[] outOfBoundsAnimators;
    /// <summary>
    /// Hull fraction below which healthWarning is shown; being out of bounds also shows it.
    /// </summary>
    public float healthWarningFlash;
    public bool outofBounds;

    public ObjectiveSlider[] objectiveSliders;
    public GameObject returnToBaseGO;
    public GameObject GUI3GO;
    public GameObject DeathScreenGO;

    [Header("Objectives Text")]
    public TextMeshProUGUI infoReadOut;

    [Header("Message Time")]
    public float messageTime;
    private float messageTimer;

    [Header("Resource Notifications")]
    public float resourceTime;

    //message  handlers
    System.Collections.Queue messageQueue;

    // Resource Notifications
    public GameObject ResourcePickup;
    public TextMeshProUGUI resourcePickupText;
    
    [Header("Resouce Dropoff")]
    public float dropoffDisplayTimer;
    public TextMeshProUGUI dropOffText;
    public GameObject dropOffGO;
    public GameObject cargoFull;
    public float cargoFullTime;

    //Wave Info
    [Header("Wave Info")]
    public GameObject waveWarning;
    public TextMeshProUGUI waveWarningText;
    public float waveTime;

    //Get rid of these when the mothership is active
    [Header("Disable these GOs when mothership is active")]
    public GameObject[] disableInsideMothership;

    private bool OutOfBoundsTextActive;

    /// <summary>
    /// Set to the last message taken from the queue and cleared once the queue is empty and its
    /// time is up. QueueWave checks it to append to a wave warning still on screen.
    /// </summary>
    MessageItem currentMessage;
    public static GuiController report;

    private string rcache;
    bool ResourceScreenActive;

    void Awake ()
    {
        // Only the first instance becomes report; later instances keep running but are not
        // reachable through it.
        if (report == null)
        {
            report = this;
        }
        messageTimer = 0;
        messageQueue = new System.Collections.Queue();



    }

    void LateUpdate () {
        // Each bar shows current over maximum, e.g. 30 health out of 100 gives 0.3, which is below
        // a spark threshold of 0.4.
        hullSlider.value = ShipController.control.gameHealth / ShipController.control.ShipHealth();
        cargoSlider.value = ShipController.control.gameCargo / ShipController.control.ShipCargo();
        shieldsSlider.value = ShipController.control.gameShield / ShipController.control.ShipShield();
        fuelSlider.value = ShipController.control.gameFuel / ShipController.control.ShipFuel();
        resourceQuantity.text = string.Format("{0:N0}", ShipController.control.Resources);

        if (hullSlider.value < healthWarningFlash || outofBounds)
        {
            // Checking activeInHierarchy first avoids calling SetActive every frame when the state
            // already matches.
            if (!healthWarning.activeInHierarchy) healthWarning.SetActive(true);
           
        }
        else if (healthWarning.activeInHierarchy) healthWarning.SetActive(false);
        if(hullSlider.value < hullSparkWarningPercentage)
        {
            if (!ShipGraphics.instance.hullSparkWarning.activeInHierarchy) ShipGraphics.instance.hullSparkWarning.SetActive(true);
        }
        else if (ShipGraphics.instance.hullSparkWarning.activeInHierarchy) ShipGraphics.instance.hullSparkWarning.SetActive(false);
        if (hullSlider.value < hullSmokeWarningPercentage)
        {
            if (!ShipGraphics.instance.hullSmokeWarning.activeInHierarchy) ShipGraphics.instance.hullSmokeWarning.SetActive(true);
        }
        else if (ShipGraphics.instance.hullSmokeWarning.activeInHierarchy) ShipGraphics.instance.hullSmokeWarning.SetActive(false);

        if (shieldWarningPercentage > shieldsSlider.value)
        {
            if (!shieldWarning.activeInHierarchy) shieldWarning.SetActive(true);
        }
        else if (shieldWarning.activeInHierarchy) shieldWarning.SetActive(false);

        if(fuelWarningPercentage > fuelSlider.value)
        {
            if (!fuelWarning.activeInHierarchy) fuelWarning.SetActive(true);
        }
        else if (fuelWarning.activeInHierarchy) fuelWarning.SetActive(false);

        // Shown only when cargo exactly equals capacity; otherwise this hides cargoFull each
        // frame, including one opened by a queued message.
        if (ShipController.control.gameCargo == ShipController.control.ShipCargo())
        {
            if (!cargoFull.activeInHierarchy) cargoFull.SetActive(true);
        }
        else if (cargoFull.activeInHierarchy) cargoFull.SetActive(false);



    }

    private void Update()
    {
        QueueMessageHandler();
    }

    public void enterMothership()
    {
        // Hides each listed object on entering; exitMothership shows every one again, whatever its
        // state was beforehand.
        for(int i = 0; i < disableInsideMothership.Length; i++)
        {
            disableInsideMothership[i].SetActive(false);
        }
    }

    public void exitMothership()
    {
        for (int i = 0; i < disableInsideMothership.Length; i++)
        {
            disableInsideMothership[i].SetActive(true);
        }
    }

    void QueueMessageHandler ()
    {
        // The timer stops counting once it reaches messageTime, and a new message is taken only
        // after it passes it.
        if (messageTimer < messageTime) messageTimer += Time.deltaTime;

        //if the message timer is exceeded, then the next message can be put up.
        if (messageTimer > messageTime)
        {
            if (messageQueue.Count > 0)
            {
                MessageItem queueItem = (MessageItem)messageQueue.Dequeue();
                
                //set the current message to the message queue
                currentMessage = queueItem;

                switch (queueItem.messageType)
                {
                    case GuiMessageType.resourceAdd:
                        // Switching the pickup off before on re-enables it even when it is already
                        // showing, and the cancelled invoke restarts its hide countdown.
                        if (ResourcePickup.activeInHierarchy) ResourcePickup.SetActive(false);
                        CancelInvoke("TurnOffResourcePickup");
                        ResourcePickup.SetActive(true);
                        // Appends a TextMeshPro inline sprite tag with index 11 after the amount
                        // text.
                        resourcePickupText.text = queueItem.message + " <sprite=11>";
                        Invoke("TurnOffResourcePickup", resourceTime);
                        // The next message waits as long as this one is shown.
                        messageTime = resourceTime;
                        break;
                    case GuiMessageType.resourceFull:
                        if (!cargoFull.activeInHierarchy)
                        {
                            cargoFull.SetActive(true);
                        }
                        CancelInvoke("DisableResouceFull");
                        Invoke("DisableResouceFull", cargoFullTime);
                        messageTime = cargoFullTime;
                        break;
                    case GuiMessageType.wave:
                        if (waveWarning.activeInHierarchy)
                        {
                            waveWarning.SetActive(false);
                        }
                        CancelInvoke("TurnOffWaveWarning");
                        MessageItem newwave;
                        System.Collections.Queue newQueue = new System.Collections.Queue();
                        string additional = string.Empty;
                        // Drains the queue, merging every other wave message into this one's text
                        // on new lines and keeping the rest in order. For example, [wave "3 A",
                        // pickup, wave "2 B"] takes "3 A" first, then shows "3 A" and "2 B" and
                        // leaves [pickup].
                        if (messageQueue.Count > 0)
                        {
                            while (messageQueue.Count > 0)
                            {
                                newwave = (MessageItem)messageQueue.Dequeue();
                                if(newwave.messageType == GuiMessageType.wave)
                                {
                                    additional += "\r\n" + newwave.message;
                                }
                                else
                                {
                                    newQueue.Enqueue(newwave);
                                }
                            }
                            messageQueue = newQueue;
                        }

                        waveWarning.SetActive(true);
                        waveWarningText.text = queueItem.message + additional;
                        Invoke("TurnOffWaveWarning", waveTime);
                        messageTime = waveTime;
                        break;
                }
                messageTimer = 0;
            }
            else
                if(currentMessage != null)
            {
                // With nothing left to show, clearing the current message stops QueueWave from
                // appending to the old wave text.
                currentMessage = null;
            }


        }
    }

    void TurnOffWaveWarning ()
    {
        waveWarning.SetActive(false);
    }

    void TurnOffResourcePickup ()
    {
        ResourcePickup.SetActive(false);
    }

    public void ReportOutOfBounds (bool outof)
    {
        // outofBounds also keeps healthWarning on in LateUpdate.
        outofBounds = outof;
        if (outof)
        {
            OutOfBoundsTextActive = true;
            if (!outofBoundsText.activeInHierarchy) outofBoundsText.SetActive(true);
        }
        else if (OutOfBoundsTextActive){
            OutOfBoundsTextActive = false;
            foreach (Animator a in outOfBoundsAnimators)
            {
                a.SetTrigger("Exit");
            }
            // Cancelling first keeps only one hide pending, 0.5 s after the "Exit" triggers.
            CancelInvoke("TurnOffOutOfBoundsText");
            Invoke("TurnOffOutOfBoundsText", 0.5f);
        }
    }

    private void TurnOffOutOfBoundsText ()
    {
        outofBoundsText.SetActive(false);
    }

    public void reportObjectiveInfo (string objectiveInfo)
    {
        infoReadOut.text = objectiveInfo;
    }


    public void ReportBoost(float booster)
    {
        boostChargeSlider.value = booster;
        boostChargeSlider2.value = booster;
    }

    public void ReportBoostChargeAvailable(float booster)
    {
        // Stops any running value tweens on this object, so a new report replaces an older
        // animation instead of running alongside it.
        iTween.Stop(this.gameObject, "value");
        
        // A lower value falls over 0.15 s with easeInExpo; an equal or higher one moves over 0.25
        // s with easeInCubic.
        if(booster < boostChargedSlider.value)
        {
            //If losing boost charge, drop quickly
            iTween.ValueTo(gameObject, iTween.Hash(
            "time", 0.15,
            "from", boostChargedSlider.value,
            "to", booster,
            "easetype", iTween.EaseType.easeInExpo,
            "onupdate", "BoostPosition")
            );
            // Both tweens call BoostPosition, which writes the same value to both sliders.
            iTween.ValueTo(gameObject, iTween.Hash(
             "time", 0.15,
             "from", boostChargedSlider2.value,
             "to", booster,
             "easetype", iTween.EaseType.easeInExpo,
             "onupdate", "BoostPosition")
            );
        }
        else
        {
            //if replenishing boost charge, drop slowly
            iTween.ValueTo(gameObject, iTween.Hash(
            "time", 0.25,
            "from", boostChargedSlider.value,
            "to", booster,
            "easetype", iTween.EaseType.easeInCubic,
            "onupdate", "BoostPosition")
            );
            iTween.ValueTo(gameObject, iTween.Hash(
             "time", 0.25,
             "from", boostChargedSlider2.value,
             "to", booster,
             "easetype", iTween.EaseType.easeInCubic,
             "onupdate", "BoostPosition")
            );

        }

    }

    void BoostPosition(float position)
    {
        boostChargedSlider.value = position;
        boostChargedSlider2.value = position;
    }

    public void SetBoostChargeAvailableMaxValue(int val)
    {
        // Sets the top of both charged bars, so values passed to ReportBoostChargeAvailable are
        // read against this maximum.
        boostChargedSlider.maxValue = val;
        boostChargedSlider2.maxValue = val;
    }

    public void QueueResource(ResourceType rt, int amount)
    {
        // All six scrap types show as "Scrap", and others use their enum name. The whole label is
        // upper-cased, so 25 of scraptwo reads "+25 SCRAP".
        switch(rt)
        {
            case ResourceType.scrapone:
                rcache = "Scrap";
                break;
            case ResourceType.scraptwo:
                rcache = "Scrap";
                break;
            case ResourceType.scrapthree:
                rcache = "Scrap";
                break;
            case ResourceType.scrapfour:
                rcache = "Scrap";
                break;
            case ResourceType.scrapfive:
                rcache = "Scrap";
                break;
            case ResourceType.scrapsix:
                rcache = "Scrap";
                break;
            default:
                rcache = rt.ToString().ToUpper();
                break;

        }

        messageQueue.Enqueue(new MessageItem(GuiMessageType.resourceAdd, "+"+amount + " " + rcache.ToUpper()));
        
    }

    //printed on the Queue
    public void QueueWave (string et, int amount)
    {
        // If a wave warning is the current message, the new entry is added straight to its text
        // and the queue timer restarts, holding back the next message for another messageTime.
        if(currentMessage != null && (currentMessage.messageType == GuiMessageType.wave))
        {
            waveWarningText.text = waveWarningText.text + "\r\n" + amount + " " + et;
            messageTimer = 0;
        }
        else
        {
            messageQueue.Enqueue(new MessageItem(GuiMessageType.wave, amount + " " + et));
        }
    }

    public void FlashShield (float percentage)
    {
        shieldFlasher.TookDamage(percentage);
    }

    public void ReportResourceTransfer(int amount)
    {
        // Cancelling the pending hide restarts the dropoffDisplayTimer countdown when transfers
        // arrive back to back.
        CancelInvoke("DisableResourceReport");
        if (!dropOffGO.activeInHierarchy) dropOffGO.SetActive(true);
        dropOffText.text = "+"+amount+" RU";
        Invoke("DisableResourceReport", dropoffDisplayTimer);
        ResourceScreenActive = true;
    }

    public void ReportResourceFull()
    {
        if(!cargoFull.activeInHierarchy)
        {
            cargoFull.SetActive(true);
        }
        // cargoFull must carry an Animator; "Ping" plays on it whether or not it was already
        // shown.
        Animator animate = cargoFull.GetComponent<Animator>();
        animate.SetTrigger("Ping");
    }

    void DisableResouceFull ()
    {
        cargoFull.SetActive(false);
    }

    public void FinishResourceTransfer()
    {
        // Only plays "Exit"; dropOffGO is still switched off by the DisableResourceReport invoke.
        if(ResourceScreenActive)
        {
            ResourceScreenActive = false;
            dropOffGO.GetComponent<Animator>().SetTrigger("Exit");
        }
    }

    void DisableResourceReport ()
    {
        dropOffGO.SetActive(false);
    }

    public void RestartLevel ()
    {
        // The coroutine runs on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(ShipController.control.NewGame(ShipController.control.currentLevel));
    }

    public ObjectiveSlider GetFreeObjectiveSlider()
    {
        // Hands out the first free slider from the pool, marking it taken and showing it; returns
        // null when all are taken.
        for (int i = 0; i < objectiveSliders.Length; i++)
        {
            if (objectiveSliders[i].isTaken == false)
            {
                objectiveSliders[i].isTaken = true;
                objectiveSliders[i].gameObject.SetActive(true);
                return objectiveSliders[i];
            }
        }
        return null;
    }

    public void ReturnObjectiveSlider(ObjectiveSlider returnee)
    {
        // Hides the slider and frees it for GetFreeObjectiveSlider.
        returnee.gameObject.SetActive(false);
        returnee.isTaken = false;
    }

    //Cheats
    public void WipeLevelProgression()
    {

    }
    public void AddFiftyThousandResourcesToLevelController()
    {
        // Adds 50,000 to the collected resources of the level data matching the current level's
        // tag.
        ShipController.control.FindLevelDataByTag(LevelController.levelcontroller.levelTag).resourcesCollected += 50000;
    }
}
