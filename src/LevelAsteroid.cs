/*
 * Serializable pairing of an asteroid prefab with its isScrapRoid flag.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelAsteroid
{
    public GameObject asteroidPrefab;
    public bool isScrapRoid;
}
