// Stand-in for the Unity player's services: Time, Input, Screen, Application (scene loading
// through builders the host registers), AsyncOperation, Resources, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public enum DeviceOrientation
	{
		Portrait,
		LandscapeLeft,
		LandscapeRight
	}

	public static class Time
	{
		private static float sTimeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = Math.Max(0f, value); }
		}

		internal static void Advance()
		{
			frameCount++;
			realtimeSinceStartup += Host.frameTime;
			deltaTime = Host.frameTime * sTimeScale;
			time += deltaTime;
		}
	}

	public static class Input
	{
		private static HashSet<KeyCode> sPendingKeys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		private static HashSet<KeyCode> sKeysUp = new HashSet<KeyCode>();
		private static HashSet<string> sPendingButtons = new HashSet<string>();
		private static HashSet<string> sButtonsDown = new HashSet<string>();
		private static Dictionary<string, float> sPendingAxes = new Dictionary<string, float>();
		private static Dictionary<string, float> sAxes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sKeysUp.Contains(key); }
		public static bool GetButtonDown(string buttonName) { return sButtonsDown.Contains(buttonName); }

		public static float GetAxis(string axisName)
		{
			float value;
			return sAxes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// Host-only: the key is down during the next frame and up during the one after.
		/// </summary>
		public static void PressKey(KeyCode key) { sPendingKeys.Add(key); }

		/// <summary>
		/// Host-only: the button is down during the next frame.
		/// </summary>
		public static void PressButton(string buttonName) { sPendingButtons.Add(buttonName); }

		/// <summary>
		/// Host-only: the axis holds the value during the next frame.
		/// </summary>
		public static void SetAxis(string axisName, float value) { sPendingAxes[axisName] = value; }

		internal static void BeginFrame()
		{
			sKeysUp = sKeysDown;
			sKeysDown = sPendingKeys;
			sPendingKeys = new HashSet<KeyCode>();
			sButtonsDown = sPendingButtons;
			sPendingButtons = new HashSet<string>();
			sAxes = sPendingAxes;
			sPendingAxes = new Dictionary<string, float>();
		}

		internal static void Reset()
		{
			sPendingKeys.Clear();
			sKeysDown.Clear();
			sKeysUp.Clear();
			sPendingButtons.Clear();
			sButtonsDown.Clear();
			sPendingAxes.Clear();
			sAxes.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Set by the host.
		/// </summary>
		public static int width = 1280;
		/// <summary>
		/// Width and height are writable fields in this stub, starting at 1280 by 720 and changing
		/// only when set; in Unity they are read-only properties that report the real screen size.
		/// </summary>
		public static int height = 720;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string mScene;
		internal bool mAllowSceneActivation = true;
		internal int mStartFrame;

		public float progress { get; internal set; }
		public bool isDone { get; internal set; }

		/// <summary>
		/// While false, progress stops at 0.9; setting it true then builds the scene at once.
		/// </summary>
		public bool allowSceneActivation
		{
			get { return mAllowSceneActivation; }
			set
			{
				mAllowSceneActivation = value;
				// Unity activates the scene on a later frame, not inside this setter as this stub
				// does.
				Application.TryActivate(this);
			}
		}
	}

	public static class Application
	{
		private static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		private static List<AsyncOperation> sLoads = new List<AsyncOperation>();

		public static int targetFrameRate = -1;

		public static bool isLoadingLevel
		{
			get { return sLoads.Count > 0; }
		}

		/// <summary>
		/// Host-only: the builder that makes a scene's objects, as the scene file would hold them.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			sScenes[name] = build;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			op.mScene = levelName;
			op.mStartFrame = Time.frameCount;
			if (!sScenes.ContainsKey(levelName))
			{
				Debug.LogError("Level '" + levelName + "' couldn't be loaded because it has not been added to the build settings.");
				op.isDone = true;
				return op;
			}
			sLoads.Add(op);
			return op;
		}

		internal static void UpdateLoads()
		{
			foreach (AsyncOperation op in sLoads.ToArray())
			{
				if (Time.frameCount > op.mStartFrame && op.progress < 0.9f)
				{
					op.progress = 0.9f;
					TryActivate(op);
				}
			}
		}

		internal static void TryActivate(AsyncOperation op)
		{
			if (op.mAllowSceneActivation && op.progress >= 0.9f && !op.isDone)
			{
				sLoads.Remove(op);
				sScenes[op.mScene]();
				op.progress = 1f;
				op.isDone = true;
			}
		}

		internal static void ResetLoads()
		{
			sLoads.Clear();
		}

		public static void Quit()
		{
			Host.quit = true;
		}

		public static void OpenURL(string url)
		{
			// Only prints the URL, where Unity opens it in the system's browser.
			Console.WriteLine("url: " + url);
		}
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Returns an operation that is already done and unloads nothing, where Unity unloads
			// unused assets asynchronously.
			AsyncOperation op = new AsyncOperation();
			op.progress = 1f;
			op.isDone = true;
			return op;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
			// Unlike Unity, errors are also collected in Host.errors as well as printed.
			Host.errors.Add(Convert.ToString(message));
		}
	}

	/// <summary>
	/// Kept in memory, and in a file when the host names one (saved on every change).
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> sValues = new Dictionary<string, string>();
		private static string sFilePath;

		/// <summary>
		/// Host-only: the file that keeps the prefs across runs; setting it loads the file.
		/// </summary>
		public static string filePath
		{
			get { return sFilePath; }
			set
			{
				sFilePath = value;
				sValues.Clear();
				if (value != null && File.Exists(value))
				{
					foreach (string line in File.ReadAllLines(value))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
						{
							sValues[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
					}
				}
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			string s;
			int value;
			return sValues.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static string GetString(string key, string defaultValue)
		{
			string s;
			return sValues.TryGetValue(key, out s) ? s : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static void DeleteAll()
		{
			sValues.Clear();
			Save();
		}

		private static void Set(string key, string value)
		{
			sValues[key] = value;
			Save();
		}

		private static void Save()
		{
			if (sFilePath == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in sValues)
			{
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			}
			File.WriteAllLines(sFilePath, lines);
		}
	}
}
