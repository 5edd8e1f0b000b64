// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes):
// values kept plainly here (no memory to protect), and ObscuredPrefs over PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		private int mValue;

		private ObscuredInt(int value)
		{
			mValue = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.mValue;
		}

		public override string ToString()
		{
			return mValue.ToString();
		}
	}

	public struct ObscuredBool
	{
		private bool mValue;

		private ObscuredBool(bool value)
		{
			mValue = value;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.mValue;
		}

		public override string ToString()
		{
			return mValue.ToString();
		}
	}

	/// <summary>
	/// Keys and values are written here as plain PlayerPrefs entries, unlike the real
	/// ObscuredPrefs, which encrypts them.
	/// </summary>
	public static class ObscuredPrefs
	{
		public static int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
	}
}
