// Stand-in for the Google Play Games plug-in, not the real service: sign-in succeeds and reported scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public static void Activate() { UnityEngine.Social.Active = Instance; }

		public ILocalUser localUser { get { return this; } }
		public void Authenticate(Action<bool> callback) { callback(true); }

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (!boards.ContainsKey(board)) boards[board] = new List<long>();
			boards[board].Add(score);
			callback(true);
		}

		public void ShowLeaderboardUI(string board) {
			List<long> scores;
			boards.TryGetValue(board, out scores);
			UnityEngine.Engine.output("leaderboard " + board + ": " + (scores == null ? "" : string.Join(", ", scores)));
		}
	}
}

namespace GooglePlayGames.BasicApi {
	/// <summary>Placeholder: the scripts only import this namespace.</summary>
	public static class CommonTypes {
	}
}
