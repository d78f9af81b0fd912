// Stands in for a notification held by UTNotifications' Manager: what was scheduled and when it
// is due.
using System;

namespace UTNotifications
{
	public class ScheduledNotification
	{
		public int id;
		public string title;
		public string text;
		public int triggerInSeconds;
		public DateTime triggerTime;
	}
}
