/*
 * Declares an interface whose only member is a parameterless disableMe method.
 */
using UnityEngine;

public interface LootboxInterface {

	void disableMe();
}
