/*
 * Once the ship's health ratio reaches healthpercentage, and the other flag matches
 * otherTriggerState when checkOtherFlag is on, writes setFlagOnReaching to the flag and
 * deactivates itself.
 */
using UnityEngine;

public class SetFlagOnFullHealth : BaseFlagWatcher 
{
    public float healthpercentage;
    public bool setFlagOnReaching;

    void Start()
    {
        base.Start();
    }

    void Update()
    {
        base.Update();
        // Compared against the ratio of gameHealth to ShipHealth(), so 0.75 means three quarters
        // of full health.
        if (ShipController.control.gameHealth / ShipController.control.ShipHealth() >= healthpercentage)
        {
			if (checkOtherFlag)
			{
				if(otherFlage.set == otherTriggerState)
					SetValue();
				else
					return;
			}
			else
			{
				SetValue();
			}
        }
    }

    private void SetValue()
    {
        flagCache.set = setFlagOnReaching;
        spent = true;
        gameObject.SetActive(false);
    }
}
