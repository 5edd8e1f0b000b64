// Stand-in for UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces, members called
// only. Until a platform is activated, Social.Active is a local one whose user never signs in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}

	internal class LocalPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser
		{
			get { return this; }
		}

		public bool authenticated
		{
			get { return false; }
		}

		/// <summary>
		/// Always reports failure here, unlike Unity's local platform, which signs the user in.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform mActive;

		public static ISocialPlatform Active
		{
			get
			{
				if (mActive == null)
				{
					mActive = new LocalPlatform();
				}
				return mActive;
			}
			set { mActive = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}
	}
}
