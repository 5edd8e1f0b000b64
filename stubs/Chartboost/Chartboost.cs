// Stand-in for the Chartboost ad service (namespace Chartboost): interstitials are cached per
// location, shown as a printed line, and closed with back; the events tell the game.
using System;
using System.Collections.Generic;

namespace Chartboost
{
	public static class CBManager
	{
		public static event Action<string> didShowInterstitialEvent;
		public static event Action<string> didDismissInterstitialEvent;

		internal static void RaiseShow(string location)
		{
			if (didShowInterstitialEvent != null)
			{
				didShowInterstitialEvent(location);
			}
		}

		internal static void RaiseDismiss(string location)
		{
			if (didDismissInterstitialEvent != null)
			{
				didDismissInterstitialEvent(location);
			}
		}
	}

	public static class CBBinding
	{
		private static bool mInitialized;
		private static HashSet<string> mCached = new HashSet<string>();
		private static string mVisibleLocation;

		public static void init(string appId, string appSignature)
		{
			mInitialized = true;
		}

		/// <summary>
		/// Loads an ad for the location (needs init).
		/// </summary>
		public static void cacheInterstitial(string location)
		{
			if (mInitialized)
			{
				mCached.Add(location);
			}
		}

		/// <summary>
		/// Shows the ad cached for the location, which is then used up.
		/// </summary>
		public static void showInterstitial(string location)
		{
			if (!mInitialized || mVisibleLocation != null || !mCached.Remove(location))
			{
				Console.WriteLine("ads: no interstitial shows (" + location + ")");
				return;
			}
			mVisibleLocation = location;
			Console.WriteLine("ads: interstitial " + location + " shows");
			CBManager.RaiseShow(location);
		}

		public static bool isImpressionVisible()
		{
			return mVisibleLocation != null;
		}

		/// <summary>
		/// Closes a visible ad; true if there was one.
		/// </summary>
		public static bool onBackPressed()
		{
			if (mVisibleLocation == null)
			{
				return false;
			}
			string location = mVisibleLocation;
			mVisibleLocation = null;
			Console.WriteLine("ads: interstitial " + location + " closed");
			CBManager.RaiseDismiss(location);
			return true;
		}

		/// <summary>
		/// Shuts the service down: caches and any visible ad are dropped.
		/// </summary>
		public static void destroy()
		{
			mInitialized = false;
			mCached.Clear();
			mVisibleLocation = null;
		}

		public static void pause(bool paused)
		{
		}
	}
}
