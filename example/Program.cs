// The start: does Unity's part (scenes, prefabs, frames) and answers typed commands from standard input.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Boot();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Host.Command(line));
		}
		return 0;
	}
}
