/*
 * An empty MonoBehaviour with no behavior of its own when attached.
 */
using UnityEngine;

public class LootboxBonusData : MonoBehaviour
{
}
