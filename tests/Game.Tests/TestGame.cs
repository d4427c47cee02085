using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, in a save folder of its own, and runs its commands.</summary>
public static class TestGame
{
	public static string Start(string saveDir = null)
	{
		saveDir ??= Directory.CreateTempSubdirectory().FullName;
		System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
		Debug.quiet = true;
		Host.Command("release");
		UnityEngine.Random.InitState(7);
		Scenes.Boot();
		Host.Run(0.1f);
		return saveDir;
	}

	public static string Do(string command) => Host.Command(command);

	public static T Find<T>(string path) where T : Component => Host.Find(path).GetComponent<T>();

	/// <summary>Runs frames until the condition holds, for at most the given seconds; whether it came to hold.</summary>
	public static bool Until(System.Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60f && !done(); i++) Host.Frame();
		return done();
	}
}
