// Stands in for Google Play Games' PlayGamesAchievement: an achievement and its reported progress.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesAchievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
	}
}
