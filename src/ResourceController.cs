/*
 * Keeps two lists of resources: every enabled one, maintained by the OnEnable and OnDisable of
 * Resource, and those queued for the player to collect, filled by a click, the auto-collect timer
 * or proximity. The two array methods return one row per resource holding its rounded distance to
 * the ship and a tractored flag of 1 or 0. Row i matches Index(i) or PlayerClickedIndex(i) as long
 * as the lists do not change between the calls.
 */
using UnityEngine;
using System.Collections.Generic;



public class ResourceController : MonoBehaviour 
{

	public static ResourceController resourcecontroller;
	public LayerMask asteroidMask;
	private List<Resource> activeResources;
	private List<Resource> playerClickedResources;

	void Start()
	{
		if (resourcecontroller == null) 
		{
			resourcecontroller = this;
		}
		activeResources = new List<Resource> ();
		playerClickedResources = new List<Resource> ();
	}

	private Resource r;
	Vector3 playerPos;

	public int[,] playerClickedResource()
	{
		int[,] data = new int[playerClickedResources.Count, 2];
		playerPos = SetStaticShipObject.shipTransformCache.position;
		int c = 0;

		for (int i = 0; i < playerClickedResources.Count; ++i) 
		{
			r = playerClickedResources [i];
			// Convert.ToInt32 rounds the float to the nearest integer, with halves going to the
			// even number: 12.5 gives 12 and 13.5 gives 14.
			data [c, 0] = System.Convert.ToInt32 ((playerPos - r.cacheTransform.position).magnitude);
			if (r.isTractored) 
			{
				data [c, 1] = 1;	
			} 
			else 
			{
				data [c, 1] = 0;
			}
			c++;
		}

		return data;
	}

	public int[,] activeResource()
	{
		int[,] data = new int[activeResources.Count, 2];
		playerPos = SetStaticShipObject.ship.transform.position;
		int c = 0;

		for (int i = 0; i < activeResources.Count; ++i) 
		{
			r = activeResources [i];
			data [c, 0] = System.Convert.ToInt32((playerPos - r.transform.position).magnitude);
			if (r.isTractored) 
			{
				data [c, 1] = 1;	
			} 
			else 
			{
				data [c, 1] = 0;
			}
			c++;
		}

		return data;
	}

	float distCache;
	float sqrCollectDist;

	public void CheckAutoCollect(Vector3 playerPos)
	{
		// Squared distances avoid a square root: a pull distance of 5 gives 25, so a resource 4
		// units away (16) is queued.
		sqrCollectDist = Mathf.Pow (ShipController.control.TractorAutoPullDistance (), 2f);
		for (int i = 0; i < activeResources.Count; ++i) 
		{
			
			if ((activeResources [i].cacheTransform.position - playerPos).sqrMagnitude < sqrCollectDist && !playerClickedResources.Contains(activeResources[i])) 
			{
				playerClickedResources.Add (activeResources[i]);
			}
		}
	}

	public Resource Index(int i)
	{
		return activeResources [i];
	}

	public Resource PlayerClickedIndex(int i)
	{
		return playerClickedResources [i];
	}

	public void Register(Resource r)
	{
		activeResources.Add (r);
	}

	public void RegisterPlayerClicked(Resource r)
	{
		// Duplicates are ignored, but the cargo check runs on every call.
		if (!playerClickedResources.Contains (r)) 
		{
			playerClickedResources.Add (r);
		}
		CombatController.combatcontroller.CheckCargo ();
	}

	public void DeRegister(Resource r)
	{
		activeResources.Remove (r);
		playerClickedResources.Remove (r);
	}

}
