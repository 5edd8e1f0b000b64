using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static singletons and events: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and empty prefs, with what the game prints captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	private readonly TextWriter mConsole = Console.Out;
	protected Game game;

	protected GameTest()
	{
		PlayerPrefs.filePath = null;
		PlayerPrefs.DeleteAll();
		Host.Clear();
		AndroidBackButton.enableBackButton = true;
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(mConsole);
	}

	/// <summary>
	/// The example's game: managers and menus built, first frame run.
	/// </summary>
	protected Game StartGame()
	{
		game = Game.Start(Path.Combine(AppContext.BaseDirectory, "levels.json"));
		return game;
	}

	/// <summary>
	/// Typed lines, as a player would enter them.
	/// </summary>
	protected void Type(params string[] lines)
	{
		foreach (string line in lines)
		{
			Assert.True(game.Run(line), line);
		}
	}
}
