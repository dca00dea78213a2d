// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms: a local platform in memory.
// Sign-in succeeds unless EngineHost.SignInSucceeds is false; reported scores are kept in
// EngineHost.ReportedScores (last score per leaderboard); the leaderboard UI only counts that it was shown.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get { return "LocalUser"; } }
			public string id { get { return "0"; } }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = EngineHost.SignInSucceeds;
				if (callback != null)
					callback(authenticated);
			}
		}

		class Score : IScore
		{
			public string userID { get; set; }
			public int rank { get; set; }
		}

		// Holds the local user's reported score, the only one this platform knows.
		class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public IScore[] scores { get; private set; } = new IScore[0];

			public void LoadScores(Action<bool> callback)
			{
				bool ok = user.authenticated;
				if (ok && id != null && EngineHost.ReportedScores.ContainsKey(id))
					scores = new IScore[] { new Score { userID = user.id, rank = 1 } };
				if (callback != null)
					callback(ok);
			}
		}

		static LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

		// The score is recorded either way; the callback tells whether the user is signed in.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			EngineHost.ReportedScores[board] = score;
			if (callback != null)
				callback(user.authenticated);
		}

		// Only the local user is known.
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			List<IUserProfile> found = new List<IUserProfile>();
			if (user.authenticated)
				foreach (string id in userIDs)
					if (id == user.id)
						found.Add(user);
			if (callback != null)
				callback(found.ToArray());
		}

		public static void ShowLeaderboardUI() { EngineHost.LeaderboardShown++; }

		internal static void ResetState()
		{
			user = new LocalUser();
			EngineHost.ReportedScores.Clear();
			EngineHost.LeaderboardShown = 0;
			EngineHost.SignInSucceeds = true;
		}
	}
}
