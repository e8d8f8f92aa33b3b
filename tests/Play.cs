using System;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a clean engine with the example's levels, and runs frames.
/// </summary>
public static class Play
{
	public static void Clean()
	{
		Host.Reset();
		GameGlobals.initialized = false;
		GameGlobals.Reset();
		Levels.Register();
	}

	public static void Load(string level)
	{
		Clean();
		Application.LoadLevel(level);
		Host.Frame();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Host.Frame();
		}
	}

	// Holds the key for a frame, and gives the scripts a frame to see it.
	public static void Press(KeyCode key)
	{
		Host.Press(key);
		Frames(2);
	}

	// Runs frames until the condition holds, for at most the given seconds of game time.
	public static void Until(Func<bool> condition, float seconds)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < seconds * 60f, "timed out");
			Host.Frame();
		}
	}
}
