using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game and reads one command a line from standard input until its end or quit.
/// Progress is kept in progress.prefs in the working directory.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string levels = args.Length > 0 ? args[0] : "example/levels.json";
		if (!File.Exists(levels))
		{
			levels = Path.Combine(AppContext.BaseDirectory, "levels.json");
		}
		PlayerPrefs.filePath = "progress.prefs";
		Game game = Game.Start(levels);
		Console.Write(game.Show());
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
			{
				Console.WriteLine("> " + line);
			}
			if (!game.Run(line))
			{
				Console.WriteLine("unknown command: " + line.Trim() + " (see the README)");
			}
		}
	}
}
