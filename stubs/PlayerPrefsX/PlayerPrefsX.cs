// Stand-in for the PlayerPrefsX helper script: booleans stored as ints in PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool GetBool(string name, bool defaultValue)
	{
		return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}
}
