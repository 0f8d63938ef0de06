using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh player: a new save folder, nothing in the scene, the example's build list.
public abstract class GameTest
{
	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
			Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		Scenes.Register();
		Host.Reset();
	}

	// Loads the game scene as the title screen's PLAY does, and runs its first frames. The save has
	// seen the opening cutscene (MissionsTests plays it).
	protected static void StartGame()
	{
		PlayerPrefs.SetInt("IntroShown", 1);
		Host.LoadScene(0);
		Host.LoadScene(1);
		Host.Run(0.5f);
	}

	// A restart: everything is destroyed, the saved data stays.
	protected static void Restart()
	{
		Host.Reset();
		StartGame();
	}

	// Typed host input, as the player stand-in reads it; returns what it printed.
	protected static string Type(params string[] lines)
	{
		var output = new StringWriter();
		foreach (var line in lines) Host.Command(line, output);
		return output.ToString();
	}

	protected static void NoErrors()
	{
		Assert.Empty(Host.Errors);
	}
}
