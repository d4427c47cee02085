// The scenes and prefabs that Unity would load: each builder creates the objects and sets the fields the game's code uses.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Registers every scene and prefab, then loads scene 0.</summary>
	public static void Boot()
	{
	}
}
