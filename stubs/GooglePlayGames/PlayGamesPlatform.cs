// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames): a sign-in that always
// succeeds and leaderboards kept in memory (the best score per board).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();
		private Dictionary<string, long> mBestScores = new Dictionary<string, long>();

		/// <summary>
		/// Makes a Play Games platform Social.Active. The game activates once per run; each call
		/// here starts signed out, so each test scene starts fresh.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public ILocalUser localUser
		{
			get { return mLocalUser; }
		}

		/// <summary>
		/// Keeps the best score per board; fails when no one is signed in.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = mLocalUser.authenticated;
			if (ok)
			{
				long best;
				if (!mBestScores.TryGetValue(board, out best) || score > best)
				{
					mBestScores[board] = score;
				}
				Console.WriteLine("social: score " + score + " reported to " + board + ", best " + mBestScores[board]);
			}
			else
			{
				Console.WriteLine("social: score " + score + " not reported to " + board + ": not signed in");
			}
			if (callback != null)
			{
				callback(ok);
			}
		}

		public void ShowLeaderboardUI(string board)
		{
			long best;
			if (!mLocalUser.authenticated)
			{
				Console.WriteLine("social: leaderboard " + board + " not shown: not signed in");
			}
			else if (mBestScores.TryGetValue(board, out best))
			{
				Console.WriteLine("social: leaderboard " + board + ": best " + best);
			}
			else
			{
				Console.WriteLine("social: leaderboard " + board + ": no score yet");
			}
		}
	}

	internal class PlayGamesLocalUser : ILocalUser
	{
		private bool mAuthenticated;

		public bool authenticated
		{
			get { return mAuthenticated; }
		}

		public void Authenticate(Action<bool> callback)
		{
			mAuthenticated = true;
			Console.WriteLine("social: signed in");
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
