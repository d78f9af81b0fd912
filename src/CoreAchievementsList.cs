/*
 * Defines the achievement catalogue, the stat keys it tracks and the reporter that checks them.
 * The reporter runs a one-hour play timer that pauses with the app. It keeps a consecutive-days
 * stat up to date once user data has synced. On each CheckStat it compares saved stats against
 * every achievement that tracks that key and reports the completed ones to the platform's social
 * service.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lanretor.Util;

/// <summary>
/// Asset holding the achievement definitions. GetAchievementList returns the stored list itself,
/// not a copy.
/// </summary>
[CreateAssetMenu]
public class AchievementList : ScriptableJSONObject
{
	public List<AchievementData> achievementList;

	public List<AchievementData> GetAchievementList()
	{
		return achievementList;
	}
}

/// <summary>
/// One achievement: its stat thresholds, whether all of them or just one must be met, and separate
/// identifiers for iOS and Android reporting.
/// </summary>
[System.Serializable]
public class AchievementData
{
	public string name;
	public string key;
	public string description;
	public List<StatData> statTracked;
	/// <summary>
	/// When true, every tracked stat must reach its amount; when false, one reached stat is enough.
	/// </summary>
	public bool requireAllStats;
	public string appleId;
	public string googleId;
}

[System.Serializable]
public class StatData
{
	public string key;
	public int amountRequired;

}

/// <summary>
/// Keys passed to the save-data stat methods and matched against StatData.key; each value equals
/// its own name.
/// </summary>
public class StatConstants 
{
	public const string
		UC_Play = "UC_Play",
		CP_Play = "CP_Play",
		AW_Play = "AW_Play",
		HH_Play = "HH_Play",

		Powerup_Used = "Powerup_Used",

		UC_InstaPrize_Used = "UC_InstaPrize_Used",
		UC_Magnet_Used = "UC_Magnet_Used",
		UC_Bomb_Used = "UC_Bomb_Used",

		CP_CoinWall_Used = "CP_CoinWall_Used",
		CP_Bonus_Used = "CP_Bonus_Used",
		CP_Shake_Used = "CP_Shake_Used",
		CP_GiantCoin_Used = "CP_GiantCoin_Used",

		AW_MightyMallet_Used = "AW_MightyMallet_Used",
		AW_LuckyWhacker_Used = "AW_LuckyWhacker_Used",
		AW_ZeroGravity_Used = "AW_ZeroGravity_Used",

		HH_TimeBall_Used = "HH_TimeBall_Used",
		HH_DoubleScore_Used = "HH_DoubleScore_Used",
		HH_BigHoop_Used = "HH_BigHoop_Used",

		UC_Prize_Earned = "UC_Prize_Earned",
		CP_Prize_Earned = "CP_Prize_Earned",
		AW_Prize_Earned = "AW_Prize_Earned",
		HH_Prize_Earned = "HH_Prize_Earned",

		UC_Asteroid = "UC_Asteroid",
		
		CP_Coins_Earned = "CP_Coins_Earned",
		CP_Coins_Simultaneous = "CP_Coins_Simultaneous",
		CP_Giant_Coins_Earned = "CP_Giant_Coins_Earned",

		AW_Alien_Hits = "AW_Alien_Hits",
		AW_Max_Score = "AW_Max_Score",
		AW_Max_Level = "AW_Max_Level",
		AW_Level_50_Clean = "AW_Level_50_Clean",

		HH_Balls_Shot = "HH_Balls_Shot",
		HH_Max_Score = "HH_Max_Score",
		HH_Max_Level = "HH_Max_Level",

		Coins_Earned = "Coins_Earned",
		Bonus_Round_Played = "Bonus_Round_Played",
		Prize_Row_Fill = "Prize_Row_Fill",
		Prize_Blocks_Collected = "Prize_Blocks_Collected",
		Prize_Shelf_Fill = "Prize_Shelf_Fill",
		Prize_Complete = "Prize_Complete",
		
		Days_Played = "Days_Played",

		One_Hour_Straight = "One_Hour_Straight";
}


public class AchievementReporter : MonoBehaviour
{
    public AchievementList achievementList;
    public CountdownTimer _oneHourTimer;

    /// <summary>
    /// Wall-clock time taken on pause, used on resume to measure how long the app was away.
    /// </summary>
    private System.DateTime timeBeforePause;
    public int minutesGracePeriod;

    void Start()
    {
        // When an hour of play elapses, the stat is set to 1 and checked, so achievements tracking
        // it can complete.
        _oneHourTimer.OnTimerFinish += () =>
        {
            AccountManager.Instance.SaveData.SetStat(StatConstants.One_Hour_Straight, 1);
            Grid.achievementReporter.CheckStat(StatConstants.One_Hour_Straight);
        };
        _oneHourTimer.StartTimer();
    }

    void OnApplicationPause( bool pause )
    {
        if ( pause )
        {
            timeBeforePause = System.DateTime.Now;
            _oneHourTimer.PauseTimer();
        }
        else
        {
            // TotalMinutes is truncated. With minutesGracePeriod 5, an absence of 5 minutes 59
            // seconds gives 5 and only resumes the paused timer; 6 minutes stops the timer before
            // it starts again.
            int minutes = (int)System.DateTime.Now.Subtract(timeBeforePause).TotalMinutes;
            if ( minutes > minutesGracePeriod )
            {
                _oneHourTimer.StopTimer();
            }
            _oneHourTimer.StartTimer();   
        }
    }

    void OnApplicationQuit()
    {
        _oneHourTimer.StopTimer();
    }

    void OnEnable()
    {
        // Days are counted only after the sync manager reports initialised data, because the check
        // reads the last session time from save data.
        SingletonBehaviour<EventManager>.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

    void OnDisable()
    {
        SingletonBehaviour<EventManager>.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

    private void OnInitUserData( OnSyncManagerInitEvent aEvent )
    {
        CheckDaysPlayed();
    }

    private void CheckDaysPlayed()
    {
        System.DateTime lastSessionTime = SingletonBehaviour<AccountManager>.Instance.SaveData.LastActiveSessionTime;
        // Dropping the time of day counts calendar days. A last session at 23:00 yesterday and a
        // launch at 01:00 today gives 1 day 1 hour, so Days is 1.
        System.DateTime lastSessionDay = new System.DateTime(lastSessionTime.Year, lastSessionTime.Month, lastSessionTime.Day);
        int numDaysSinceLastLogin = System.DateTime.Now.Subtract(lastSessionDay).Days;
        int daysPlayed = SingletonBehaviour<AccountManager>.Instance.SaveData.GetStat(StatConstants.Days_Played);
        
        // A first count starts the streak at 1 without checking achievements. A later launch on
        // the same day (0 days) changes nothing. A gap of more than one day resets the streak to 1
        // and checks it.
        if ( daysPlayed == 0 )
        {
            SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat(StatConstants.Days_Played, 1);
            return;
        }
        else if (numDaysSinceLastLogin == 1)
        {
            SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat(StatConstants.Days_Played, 1);
            Grid.achievementReporter.CheckStat(StatConstants.Days_Played);
        }
        else if (numDaysSinceLastLogin > 1)
        {
            SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat(StatConstants.Days_Played, 1);
            Grid.achievementReporter.CheckStat(StatConstants.Days_Played);
        }
    }

	public void CheckStat(string achievementStatKey)
    {
        // Each call starts its own coroutine, so several quick checks can be in progress at once.
        StartCoroutine(ProcessAchievements(achievementStatKey));
    }

    private IEnumerator ProcessAchievements( string achievementStatKey )
    {
        // Only achievements tracking this key are examined, but every stat of each one is then
        // evaluated.
        var relatedAchievements =
                achievementList.GetAchievementList().FindAll(x => x.statTracked.Exists( y => y.key == achievementStatKey));
        foreach ( var achievement in relatedAchievements )
        {
            if ( achievement != null )
            {
                bool achievementComplete = true;
                // With requireAllStats true, the first unmet stat ends the loop as incomplete.
                // With it false, the first met stat ends the loop as complete, and unmet stats
                // leave the flag false. For example, thresholds 10 and 5 with values 3 and 7 end
                // complete.
                foreach ( var stat in achievement.statTracked )
                {
                    var currentValue = SingletonBehaviour<AccountManager>.Instance.SaveData.GetStat( stat.key );
                    if ( currentValue < stat.amountRequired && achievement.requireAllStats )
                    {
                        achievementComplete = false;
                        break;
                    }

                    if (currentValue >= stat.amountRequired && !achievement.requireAllStats)
                    {
                        achievementComplete = true;
                        break;
                    }
                    
                    achievementComplete = achievementComplete && currentValue >= stat.amountRequired;
                }

                // Progress is all or nothing: 0 or 100.
                float progress = System.Convert.ToInt32(achievementComplete) * 100;
                Debug.Log(achievement.key + ' '+ "status: " + progress );
                // An incomplete achievement is skipped, a frame later, and reports nothing.
                if ( !achievementComplete )
                {
                    yield return null;
                    continue;
                }

                // Only iPhone and Android report, using appleId and googleId respectively; other
                // platforms, including the editor, just log.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Social.ReportProgress(achievement.appleId, progress, y => AchievementReported(y));
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    Social.ReportProgress(achievement.googleId, progress, y => AchievementReported(y));
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Callback for ReportProgress; it only logs the outcome.
    /// </summary>
    public void AchievementReported( bool success )
    {
        if ( success )
        {
            Debug.Log("Successfully reported achievement progress");
        }
        else
        {
            Debug.Log("Failed to report achievement");   
        }
    }
}
