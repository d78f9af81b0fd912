/*
 * Reports the stored best score for one of two leaderboards through Unity's Social API, only when
 * the local user is authenticated.
 */
using UnityEngine;

public class PA_Leaderboards : MonoBehaviour {

	/// <summary>
	/// These values are passed to Social.ReportScore as the leaderboard id and also pick which stat
	/// RecordScore reads.
	/// </summary>
	public const string AW_Leaderboard 		= "AW_LEADERBOARD_ID";
	public const string HH_Leaderboard 		= "HH_LEADERBOARD_ID";

	public void RecordScore(string leaderboardId)
	{
		if(Social.localUser.authenticated)
		{
			int score = 0;

			// Any other id reports a score of 0.
			if(leaderboardId == PA_Leaderboards.AW_Leaderboard)
			{
				score = AccountManager.Instance.SaveData.GetStat("AW_Max_Score");
			}
			else if(leaderboardId == PA_Leaderboards.HH_Leaderboard)
			{
				score = AccountManager.Instance.SaveData.GetStat("HH_Max_Score");
			}

			// The result arrives later through ScoreReported.
			Social.ReportScore(score, leaderboardId, ScoreReported);
		}
	}

	public void ScoreReported(bool success)
	{
		if (success) {
			Debug.Log ("Successfully reported score progress");
		} else {
			Debug.Log ("Failed to report achievement");
		}
	}
}
