// Stands in for Google Play Games' PlayGamesPlatform: the social platform that Activate makes
// Social.Active. It keeps the signed-in player's achievement progress and best scores (readable by a
// test) and prints what is reported and which screens open.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform _instance;

		private readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();

		/// The reported progress (0 to 100) per achievement id; an unlocked achievement stays unlocked.
		public readonly Dictionary<string, double> AchievementProgress = new Dictionary<string, double>();

		/// The best reported score per leaderboard id.
		public readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null) _instance = new PlayGamesPlatform();
				return _instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			Debug.Log("[PlayGames] activated");
			return Instance;
		}

		public ILocalUser localUser { get { return _localUser; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!_localUser.authenticated) {
				Debug.Log("[PlayGames] achievement " + achievementID + " not reported: not signed in");
				callback(false);
				return;
			}
			double kept;
			if (!AchievementProgress.TryGetValue(achievementID, out kept) || progress > kept) {
				AchievementProgress[achievementID] = progress;
			}
			Debug.Log("[PlayGames] achievement " + achievementID + " progress " + AchievementProgress[achievementID]);
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!_localUser.authenticated) {
				Debug.Log("[PlayGames] score for " + board + " not reported: not signed in");
				callback(false);
				return;
			}
			long best;
			if (!BestScores.TryGetValue(board, out best) || score > best) {
				BestScores[board] = score;
			}
			Debug.Log("[PlayGames] leaderboard " + board + " score " + score + " (best " + BestScores[board] + ")");
			callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(AchievementProgress.Select(a => (IAchievement)new PlayGamesAchievement { id = a.Key, percentCompleted = a.Value }).ToArray());
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[PlayGames] the achievements screen opened");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("[PlayGames] the leaderboard screen of " + leaderboardId + " opened");
		}
	}
}
