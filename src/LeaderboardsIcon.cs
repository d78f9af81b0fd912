/*
 * Logs the request, then opens the Play Games leaderboard whose id is passed as game;
 * Social.Active must be the Play Games platform for the cast to succeed.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsIcon : MonoBehaviour {

	public void ShowLeaderboard (string game) {
        print("Show Leaderboard of "+game);
       
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(game);
	}

}
