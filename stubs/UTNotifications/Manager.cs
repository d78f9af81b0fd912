// Stands in for UTNotifications' Manager: local notifications, kept by id (scheduling an id again
// replaces it) where a test can read them, and printed; cancelling clears them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
	public class Manager
	{
		private static readonly Manager _instance = new Manager();

		/// The notifications waiting to be shown, by id.
		public readonly Dictionary<int, ScheduledNotification> Scheduled = new Dictionary<int, ScheduledNotification>();

		public static Manager Instance { get { return _instance; } }

		public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
		{
			Debug.Log("[UTNotifications] initialized");
			return true;
		}

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id)
		{
			Scheduled[id] = new ScheduledNotification {
				id = id,
				title = title,
				text = text,
				triggerInSeconds = triggerInSeconds,
				triggerTime = DateTime.Now.AddSeconds(triggerInSeconds)
			};
			Debug.Log("[UTNotifications] notification " + id + " in " + triggerInSeconds + " s: " + title + ": " + text);
		}

		public void CancelAllNotifications()
		{
			Scheduled.Clear();
			Debug.Log("[UTNotifications] all notifications cancelled");
		}
	}
}
