// Stand-in for the MasterAudio plug-in (the sound device): every call prints one line.
using UnityEngine;

public static class MasterAudio
{
	public static void PlaySound(string soundGroupName)
	{
		Print(soundGroupName);
	}

	public static void PlaySound3DAtTransform(string soundGroupName, Transform sourceTrans)
	{
		Print(soundGroupName + " at " + sourceTrans.name);
	}

	public static void StopSoundGroupOfTransform(Transform sourceTrans, string soundGroupName)
	{
		Print("stop " + soundGroupName + " at " + sourceTrans.name);
	}

	public static void StopAllSoundsOfTransform(Transform sourceTrans)
	{
		Print("stop all at " + sourceTrans.name);
	}

	public static void StopPlaylist()
	{
		Print("stop playlist");
	}

	public static void PauseEverything()
	{
		Print("pause everything");
	}

	public static void UnpauseEverything()
	{
		Print("unpause everything");
	}

	private static void Print(string line)
	{
		System.Console.WriteLine("audio: " + line);
	}
}
