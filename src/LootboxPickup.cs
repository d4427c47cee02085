/*
 * A collectible lootbox built on Resource: once claimed it rides along with the ship for
 * despawnTime, optionally shrinking, then grants a lootbox through LootboxController and
 * deactivates itself and disableOnPickup. Level lootboxes ask LootboxController on Start and on
 * every unclaimed frame whether this level's box should exist, and hide themselves when it should
 * not.
 */
using UnityEngine;
using System;

public class LootboxPickup : Resource
{
    public GameObject disableOnPickup;
    /// <summary>
    /// When true, the existence checks and the awarded lootbox use the current level's tag; when
    /// false, an untagged lootbox is awarded and no check is made.
    /// </summary>
    public bool isLevelLootbox = true;
    


    void Start()
    {
        cacheTransform = transform;
        rb = GetComponent<Rigidbody>();
        startingScale = transform.localScale;

        if (isLevelLootbox)
        {
            CheckExistance();
        }
        
    }

    new public int Claim()
    {

        // The offset from the ship is frozen here so Update can keep the box at the same spot
        // relative to the moving ship.
        collectPosition = transform.position - SetStaticShipObject.ship.transform.position;
        CancelInvoke();
        if (!spent)
        {
            spent = true;
            return Value;
        }
        return 0;
    }

    void CheckExistance()
    {
        if (!LootboxController.instance.CheckLootboxPickupShouldExist(LevelController.levelcontroller.levelTag))
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (spent)
        {
            transform.position = SetStaticShipObject.ship.transform.position + collectPosition;
            despawnTimer += Time.deltaTime;
            if (despawnTimer >= despawnTime)
            {
                if (isLevelLootbox)
                {
                    LootboxController.instance.AddLootbox(LevelController.levelcontroller.levelTag);
                }
                else
                {
                    LootboxController.instance.AddLootbox();
                }
                

                gameObject.SetActive(false);

                if (disableOnPickup != null)
                {
                    disableOnPickup.SetActive(false);
                }
            }
            if (collectingAnimation == collectAnimation.Shrink)
            {
                transform.localScale = Vector3.Slerp(startingScale, animationEndScale, despawnTimer / despawnTime);
            }
        }
        else
        {
            if (isLevelLootbox)
            {
                CheckExistance();
            }
        }
    }

    public new void AddForce(Vector3 direction, float force)
    {
        Vector3 forceDir = direction - transform.position;
        forceDir.Normalize();
        rb.AddForce(forceDir * force);
    }
}
