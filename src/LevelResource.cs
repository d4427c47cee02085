/*
 * Describes one kind of resource a level can spawn. CompareTo compares only resourceValue, and
 * that is the order LevelController's Array.Sort relies on.
 */
using UnityEngine;

[System.Serializable]
public class LevelResource : System.IComparable {

    public ResourceType resourceType;
    public float rareness;
    public float quantity;
    public int spawnQuantity;
    public int resourceValue;
    public bool isScrapResource;
    public bool isGemResource;

    public int CompareTo(object obj) {
        LevelResource value = (LevelResource)obj;
        return resourceValue.CompareTo(value.resourceValue);
    }
}
