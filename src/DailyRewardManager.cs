using UnityEngine;
using UnityEngine.UI;
using System;
using Lanretor.Data;
using Lanretor.Util;
using UnityEngine.SceneManagement;

public class DailyRewardManager : BaseBehaviour
{
    public GameObject creditsObject;
    public DailyRewardList dailyListData;
	public GameRewardList rewardListData;
	public int currentRewardDay;
	private int nextDay;

	public bool HasStartedDailyReward()
	{
		//Check to see if we have a valid claim date
		DateTime lastTakenDate = SingletonBehaviour<AccountManager>.Instance.SaveData.DailyRewardClaimDate;
		return lastTakenDate != DateTime.MinValue;
	}

	public DateTime GetNextRewardDate()
	{
		DateTime nextRewardTime = SingletonBehaviour<AccountManager>.Instance.SaveData.DailyRewardClaimDate;
		// The time of day is dropped, so the next reward opens at local midnight after the claim
		// rather than 24 hours later.
		DateTime adjustedRewardTime = new DateTime(nextRewardTime.Year, nextRewardTime.Month, nextRewardTime.Day);
		DateTime nextRewardDay = adjustedRewardTime.AddDays(1);
		return nextRewardDay;
	}

	public bool CanEarnReward()
	{
		DateTime lastTakenDate = SingletonBehaviour<AccountManager>.Instance.SaveData.DailyRewardClaimDate;
		DateTime firstTakenDate = new DateTime(lastTakenDate.Year, lastTakenDate.Month, lastTakenDate.Day);

		DateTime currentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

		// Any other calendar day counts, including one before the claim if the clock is set back.
		return currentTime != firstTakenDate;
	}

    public void CheckReward()
    {
		//Make sure we have a save file with a last session time
		if (SingletonBehaviour<AccountManager>.Instance.SaveData.LastActiveSessionTime == DateTime.MinValue) {
			return;
		}

		//Get when the player last claimed the reward
		DateTime lastTakenDate = SingletonBehaviour<AccountManager>.Instance.SaveData.DailyRewardClaimDate;
		int days = SingletonBehaviour<AccountManager>.Instance.SaveData.DailiesEarned;

		//If we haven't claimed a daily reward before, give one now
		if (lastTakenDate == DateTime.MinValue) {
			RewardForDay(days + 1);
		} else {
			//Get last time daily was taken and make time's 0'ed out
			DateTime firstTakenDate = lastTakenDate;
			firstTakenDate = new DateTime(firstTakenDate.Year, firstTakenDate.Month, firstTakenDate.Day);

			//Get current time and make time 0'ed out
			DateTime currentTime = DateTime.Now;
			currentTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);

			//Determine time between two dates
			TimeSpan difference = currentTime.Subtract(firstTakenDate);

		    //Check to see that a day has elapsed
		    if (difference.Days > 1) {
				// more than a day elapsed, start over
				days = 0;
				RewardForDay(days + 1);
			} else if (difference.Days == 1) {
				// a day has elapsed, give reward
				RewardForDay(days + 1);
			}
		}
	}

	private void RewardForDay(int rewardDay)
	{
		currentRewardDay = rewardDay;

		// The modal only appears on the main menu with the credits hidden, but currentRewardDay is
		// set either way.
		if (SceneManager.GetActiveScene().name == "_MainMenu" && !creditsObject.activeSelf) {
			Grid.modalManager.ShowModal(ModalGroupType.DailyReward);
		}
	}

    public void EarnRewardData(RewardData data)
    {
        // From day 30 on the stored count wraps to 0, so the next reward is day 1 again.
        int days = (currentRewardDay < 30) ? currentRewardDay : 0;
		SingletonBehaviour<AccountManager>.Instance.SaveData.DailiesEarned = days;

		//Update the last claim date
		SingletonBehaviour<AccountManager>.Instance.SaveData.DailyRewardClaimDate = DateTime.Now;
    }

	public RewardData GetRewardData()
	{
        DailyRewardData data = dailyListData.GetRewardDataForDay(currentRewardDay);

		//Get the actual reward data with the key
		RewardData rewardData = Grid.rewardsManager.GetRewardDataForKey(data.rewardClassKey, 1);

		//Once we get the reward, adjust the starting coins given
		Grid.coinManager.StartingCoins = Grid.coinManager.Coins;

		return rewardData;
	}
}
