// Host-side controls, social part (Unity has no such class): what the social stand-in shows to tests.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// How many times Social.ShowLeaderboardUI was called.
		public static int LeaderboardShown;
		// Whether Social.localUser.Authenticate succeeds.
		public static bool SignInSucceeds = true;
		// The last score reported per leaderboard id.
		public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();
	}
}
