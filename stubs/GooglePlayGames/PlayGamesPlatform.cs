// Stand-in for the Google Play Games plug-in, a sign-in and leaderboard service that is not rebuilt:
// it signs in a local player and keeps each board's best score in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface ISavedGameClient
	{
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		private readonly PlayGamesLocalUser mC_User = new PlayGamesLocalUser();
		private readonly Dictionary<string, long> mD_Best = new Dictionary<string, long>();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if(Instance == null)
			{
				Instance = new PlayGamesPlatform();
			}
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return mC_User; }
		}

		/// <summary>
		/// Sign-in always succeeds here and the callback runs at once. The real plug-in signs in
		/// through Google Play Games and can report false.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			mC_User.Authenticate(callback);
		}

		/// <summary>
		/// Scores stay in memory, keeping the highest per board, and the callback always gets true.
		/// The real plug-in sends them to the Play Games service.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if(!mD_Best.TryGetValue(board, out best) || score > best)
			{
				mD_Best[board] = score;
			}
			callback(true);
		}

		public void LoadScores(string board, Action<IScore[]> callback)
		{
			long best;
			if(mD_Best.TryGetValue(board, out best))
			{
				callback(new IScore[] { new PlayGamesScore(board, best, mC_User.id) });
			}
			else
			{
				callback(new IScore[0]);
			}
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboards: " + string.Join(", ", mD_Best));
		}

		public void ShowLeaderboardUI(string board)
		{
			long best;
			mD_Best.TryGetValue(board, out best);
			Debug.Log("Leaderboard " + board + ": " + best);
		}
	}

	class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public string id { get { return "local"; } }
		public string userName { get { return "Player"; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if(PlayGamesPlatform.DebugLogEnabled)
			{
				Debug.Log("Play Games: signed in " + userName);
			}
			callback(true);
		}
	}

	class PlayGamesScore : IScore
	{
		public PlayGamesScore(string board, long score, string user)
		{
			leaderboardID = board;
			value = score;
			userID = user;
		}

		public string leaderboardID { get; private set; }
		public long value { get; private set; }
		public string userID { get; private set; }
	}
}
