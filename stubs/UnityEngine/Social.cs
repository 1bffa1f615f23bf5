// Stand-in for the Unity engine: the social platform interfaces and UnityEngine.Social, which forwards to Social.Active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string leaderboardID { get; }
		long value { get; }
		string userID { get; }
	}

	/// <summary>
	/// Unity's ISocialPlatform also declares members for users, achievements, leaderboard objects
	/// and the achievements UI. This stub keeps only score reporting, score loading and the
	/// leaderboard UI, and its ILocalUser and IScore likewise drop members such as friends, rank
	/// and date.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		// With no platform set, a local one that never signs in answers.
		static ISocialPlatform Platform { get { return Active ?? NoPlatform.Instance; } }

		public static ILocalUser localUser { get { return Platform.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Platform.ReportScore(score, board, callback);
		}

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			Platform.LoadScores(leaderboardID, callback);
		}

		public static void ShowLeaderboardUI()
		{
			Platform.ShowLeaderboardUI();
		}

		class NoPlatform : ISocialPlatform, ILocalUser
		{
			public static readonly NoPlatform Instance = new NoPlatform();

			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public string id { get { return "0"; } }
			public string userName { get { return "Player"; } }

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: no platform to sign in to");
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

			public void LoadScores(string leaderboardID, Action<IScore[]> callback)
			{
				if (callback != null)
				{
					callback(new IScore[0]);
				}
			}

			public void ShowLeaderboardUI()
			{
				Debug.Log("Social: no platform to show leaderboards");
			}
		}
	}
}
