/*
 * A collectible that, once claimed, follows the ship and shrinks like a Resource. When despawnTime
 * runs out, it writes setFlagToValue into the story flag named by flagToSet before deactivating.
 */
using UnityEngine;
using System;

public class WarpKey : Resource
{
    public string flagToSet;
    public bool setFlagToValue;

    private StoryFlag flag;


    void Start()
    {
        cacheTransform = transform;
        rb = GetComponent<Rigidbody>();
        startingScale = transform.localScale;

        // The flag is resolved once here and reused when the pickup expires.
        flag = StoryController.controller.findFlagByTag(flagToSet);
    }

    new public int Claim()
    {

        // Returns Value only on the first claim; later calls return 0 but still refresh the offset
        // from the ship.
        collectPosition = transform.position - SetStaticShipObject.ship.transform.position;
        CancelInvoke();
        if (!spent)
        {
            spent = true;
            return Value;
        }
        return 0;
    }
 
    void Update()
    {
        if (spent)
        {
            transform.position = SetStaticShipObject.ship.transform.position + collectPosition;
            despawnTimer += Time.deltaTime;
            if (despawnTimer >= despawnTime)
            {
                //try to set flag
                flag.set = setFlagToValue;
                gameObject.SetActive(false);
            }
            if (collectingAnimation == collectAnimation.Shrink)
            {
                transform.localScale = Vector3.Slerp(startingScale, animationEndScale, despawnTimer / despawnTime);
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
