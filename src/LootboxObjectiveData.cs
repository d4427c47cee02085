/*
 * Serializable holder for a single integer objective value.
 */
using System;

[Serializable]
public class LootboxObjectiveData
{
	public int value;
}
