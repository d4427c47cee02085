/*
 * A serializable pairing of an upgrade type with a level, used as a prerequisite entry.
 */
using UnityEngine;

[ System.Serializable]
public class UpgradeItem {
	
	public SystemUpgradeType  upgradeItem;
	
	public int level;
	
}
