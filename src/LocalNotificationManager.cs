/*
 * Schedules local notifications through the UTNotifications Manager when the app is paused or
 * quits, and cancels them all when it resumes. Each pass builds a LocalNotification for five of
 * the types from a title, a message and a delay in seconds, and schedules only those whose delay
 * is positive. Delays come from the coin manager's refill timer, the daily reward manager's next
 * reward date, or fixed offsets of one, two and seven days.
 */
using UnityEngine;
using UTNotifications;
using SmartLocalization;

public class LocalNotificationManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Start from Manager.Instance.
	/// </summary>
	Manager notificationsManager;

	public class LocalNotification{
		public NotificationType notificationType;
		public string title;
		public string message;
		public int delay;
	}

	public enum NotificationType
	{
		CoinsFull,
		DailyReward,
		DailyReward24h,
		DailyReward48h,
		DailyReward1wk,
		MembershipExpired,
	}

	public void Start()
	{
		notificationsManager = Manager.Instance;
		notificationsManager.Initialize (false, 0, false);
	}

	/// <summary>
	/// Pausing schedules and resuming cancels, so these notifications only exist while the app is
	/// in the background; the cancel removes every notification held by the manager.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if(isPause)
		{
			ScheduleNotifications ();
		}
		else
		{
			ClearNotifications ();
		}
	}

	void OnApplicationQuit()
	{
		ScheduleNotifications ();
	}

	void ClearNotifications()
	{
		if(notificationsManager != null)
		{
			notificationsManager.CancelAllNotifications ();
		}
	}

	void ScheduleNotifications()
	{
        // If the app is paused or quits before AccountManager is initialized, nothing is scheduled
        // for that pause.
        if(!AccountManager.Instance.IsInitialized)
        {
            return;
        }

		Debug.Log ("Begin scheduling notifications...");
		// MembershipExpired is not scheduled here; its delay would come out at zero, so
		// ScheduleNotification would skip it anyway.
		ScheduleNotification (NotificationType.CoinsFull);
		ScheduleNotification(NotificationType.DailyReward);
        ScheduleNotification(NotificationType.DailyReward24h);
        ScheduleNotification(NotificationType.DailyReward48h);
        ScheduleNotification(NotificationType.DailyReward1wk);
	}

	LocalNotification GetNotification(NotificationType notificationType)
	{
		LocalNotification localNotification = new LocalNotification ();
		localNotification.notificationType = notificationType;
		localNotification.title = GetNotificationTitle (notificationType);
		localNotification.message = GetNotificationMessage (notificationType);
		localNotification.delay = GetNotificationDelay (notificationType);

		return localNotification;
	}

	int GetNotificationDelay(NotificationType notificationType)
	{
		// nextTimerDate starts at now, so any case that leaves it unchanged gives a delay of zero
		// or less and that notification is skipped.
		System.TimeSpan timeRemaining = new System.TimeSpan ();

        System.DateTime nextTimerDate = System.DateTime.Now;

		switch(notificationType)
		{
		case NotificationType.CoinsFull:

			// Example: coinLimit 10, Coins 7, countdownTime 300 and Timer 120 give 3 * 300 - 120 =
			// 780 seconds; a full or overfull chest leaves the delay at zero.
			int coinRemaining = Grid.coinManager.coinLimit - Grid.coinManager.Coins;

			if(coinRemaining > 0)
			{
				float coinRefreshRate = Grid.coinManager.coinTimer.countdownTime;
				float secondsRemaining = coinRemaining * coinRefreshRate - Grid.coinManager.coinTimer.Timer;

				nextTimerDate = System.DateTime.Now.AddSeconds(secondsRemaining);
			}

			break;
            
		case NotificationType.DailyReward:

			// Without a started daily reward the delay stays zero and no reminder is scheduled.
			if(Grid.dailyRewardManager.HasStartedDailyReward())
			{
				nextTimerDate = Grid.dailyRewardManager.GetNextRewardDate();
			}

			break;

		case NotificationType.DailyReward24h:

			nextTimerDate = System.DateTime.Now.AddDays(1);
			break;

		case NotificationType.DailyReward48h:

			nextTimerDate = System.DateTime.Now.AddDays(2);
			break;

		case NotificationType.DailyReward1wk:

			nextTimerDate = System.DateTime.Now.AddDays(7);
			break;

		case NotificationType.MembershipExpired:

			break;
		}

		// DateTime.Now is read again here, so a one-day offset can come out just under 86400
		// seconds; CeilToInt rounds a value such as 86399.9998 back up to 86400.
		timeRemaining = nextTimerDate - System.DateTime.Now;

		return Mathf.CeilToInt((float)timeRemaining.TotalSeconds);
	}

	string GetNotificationTitle(NotificationType notificationType)
	{
		return "Pocket Arcade";
	}

	string GetNotificationMessage(NotificationType notificationType)
	{
		// MembershipExpired keeps the empty message.
		string message = string.Empty;

		switch(notificationType)
		{
		case NotificationType.CoinsFull:
			message = "Your coin chest is full. Come back and play now!";
			break;
            
		case NotificationType.DailyReward:
			message = "You have an unclaimed reward. Check it out!";
			break;
            
		case NotificationType.DailyReward24h:
			message = "Grab your Pocket Arcade daily rewards today!";
			break;

		case NotificationType.DailyReward48h:
			message = "Grab your Pocket Arcade daily rewards today!";
			break;

		case NotificationType.DailyReward1wk:
			message = "Grab your Pocket Arcade daily rewards today!";
			break;

		case NotificationType.MembershipExpired:
			break;
		}

		return message;
	}

	void ScheduleNotification(NotificationType notificationType)
	{
		LocalNotification localNotification = GetNotification (notificationType);

		// A delay of zero or less means the target time has already passed or the case has nothing
		// to wait for.
		if(localNotification.delay > 0)
		{
			Debug.Log ("Scheduling notification " + notificationType.ToString());

			notificationsManager.ScheduleNotification (localNotification.delay, localNotification.title, localNotification.message, (int) localNotification.notificationType);
		}
	}
}
