/*
 * Keeps a registry of live enemies for other systems to query. Enemies join through Register, and
 * Update drops destroyed or inactive ones once per second. EnemyList and MothershipEnemyList turn
 * the registry into integer tables in index order, which Lookup maps back to enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour
{
    List<BaseEnemy> enemies;

    public static EnemyController control;

    float timer;

    List<BaseEnemy> toRemove;
    float checkTimer = 1f;
    // Use this for initialization
    void Awake()
    {
        // Only the first instance becomes control; every instance still creates its own lists.
        if (control == null)
        {
            control = this;
        }
        enemies = new List<BaseEnemy>();
        toRemove = new List<BaseEnemy>();
    }

    /// <summary>
    /// Rows hold the floored squared distance to the ship, turretTargetting and the truncated
    /// turretDamage; an enemy 3,4,0 units from the ship gives 25. Returns null when empty.
    /// </summary>
    public int[,] EnemyList()
    {
        int[,] enemyList = new int[enemies.Count, 3];

        if (enemies.Count == 0)
        {
            return null;
        }

        BaseEnemy BE;

        Vector3 vectorShipCache = SetStaticShipObject.ship.transform.position;

        for (int i = 0; i < enemies.Count; i++)
        {
            BE = enemies[i];
            enemyList[i, 0] = (int)Mathf.Floor((BE.transformCache.position - vectorShipCache).sqrMagnitude);
            enemyList[i, 1] = BE.turretTargetting;
            enemyList[i, 2] = (int)BE.turretDamage;
        }
        return enemyList;
    }

    /// <summary>
    /// Returns the registry itself, so a caller's changes alter it.
    /// </summary>
    public List<BaseEnemy> EnemyRawList()
    {
        return enemies;
    }

    /// <summary>
    /// Uses squared distance from the world origin rather than from the ship.
    /// </summary>
    public int[] MothershipEnemyList()
    {
        int[] enemyList = new int[enemies.Count];

        if (enemies.Count == 0)
        {
            return null;
        }

        BaseEnemy BE;

        Vector3 vectorShipCache = SetStaticShipObject.ship.transform.position;

        for (int i = 0; i < enemies.Count; i++)
        {
            BE = enemies[i];
            enemyList[i] = (int)Mathf.Floor(BE.transformCache.position.sqrMagnitude);
        }
        return enemyList;
    }

    public BaseEnemy Lookup(int index)
    {
        if (index > (enemies.Count - 1))
        {
            return null;
        }

        return enemies[index];
    }
	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;

		if (timer > checkTimer)
		{
			timer = 0f;
			for (int i = 0; i < enemies.Count; i++)
			{
				// Comparing goCache to false uses Unity's overloaded check, which catches
				// destroyed objects.
				if (enemies[i].goCache == false)
				{
					toRemove.Add(enemies[i]);
				}
				else if (enemies[i].goCache.activeInHierarchy == false)
				{
					toRemove.Add(enemies[i]);
				}
			}
			
			// Removal waits until the scan ends so index iteration skips no entries.
			for (int i = 0; i < toRemove.Count; i++)
			{
				DeRegister(toRemove[i]);
			}
			
			toRemove.Clear();
		}
	}
	
    public void Register (BaseEnemy enemy)
    {
        if (!enemies.Contains(enemy))
        {
            enemies.Add(enemy);
        }
    }

    public void DeRegister (BaseEnemy enemy)
    {
        if (enemies.Contains(enemy))
        {
            enemies.Remove(enemy);
        }
    }
	
	internal void CleanUp ()
	{
		enemies.Clear ();
	}
}
