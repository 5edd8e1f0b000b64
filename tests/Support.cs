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
	/// The level's cat, once a level is entered.
	/// </summary>
	protected PlayerController cat;

	/// <summary>
	/// A fresh game typed into level number (the get-ready panel up), then, when wake, the first
	/// jump and the cat running.
	/// </summary>
	protected void EnterLevel(int number = 1, bool wake = true)
	{
		StartGame();
		Type("click play", "wait 30", "level " + number, "wait 30", "click play", "wait 2s");
		cat = UnityEngine.Object.FindObjectOfType<PlayerController>();
		// Time runs on from test to test, so an interstitial could cover a level's end; only the
		// ads test wants one.
		game.ads.secondsBetweenAds = int.MaxValue;
		if (wake)
		{
			Type("jump", "wait 40");
		}
	}

	/// <summary>
	/// Frames until the cat's x passes x (at most a minute).
	/// </summary>
	protected void RunTo(float x)
	{
		for (int i = 0; i < 3600 && cat.transform.position.x < x; i++)
		{
			Host.Frame();
		}
	}

	/// <summary>
	/// Puts the cat at x on the ground, not rising, to reach a point of the track quickly.
	/// </summary>
	protected void Place(float x)
	{
		cat.transform.position = new Vector3(x, 0.5f, 0f);
		cat.rigidbody2D.velocity = new Vector2(cat.rigidbody2D.velocity.x, 0f);
	}

	/// <summary>
	/// Frames until done is true (at most frames); whether it came true.
	/// </summary>
	protected static bool Until(Func<bool> done, int frames = 600)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			Host.Frame();
		}
		return done();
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
