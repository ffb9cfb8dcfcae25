// Stand-in for the engine's UnityEngine.iOS.NotificationServices: keeps the scheduled local notifications for a look; none is shown.
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	public static class NotificationServices
	{
		static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications
		{
			get { return scheduled.ToArray(); }
		}

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
			Debug.Log("Local notification at " + notification.fireDate + ": " + notification.alertAction + " - " + notification.alertBody);
		}

		public static void CancelLocalNotification(LocalNotification notification)
		{
			scheduled.Remove(notification);
		}
	}
}
