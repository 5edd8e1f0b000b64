using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A goal of reaching a score in one run. Completion is kept in ObscuredPrefs under a key built
/// from the name, so names must be unique and stable.
/// </summary>
[Serializable]
public class Achivement
{
	public string name;
	public string description;
	/// <summary>
	/// The score to reach in one run.
	/// </summary>
	public int score;

	public bool completed
	{
		get
		{
			return ObscuredPrefs.GetBool(GetCompletedKey(), false);
		}
		set
		{
			ObscuredPrefs.SetBool(GetCompletedKey(), value);
		}
	}


	string GetCompletedKey()
	{
		return "achivement_" + name + "_completed";
	}
}
