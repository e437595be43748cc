// Stands in for the Simple Android Notifications package's NotificationManager: the phone's
// notification service, which keeps what is scheduled and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		public static List<NotificationParams> scheduled = new List<NotificationParams>();

		public static void SendCustom(NotificationParams p)
		{
			scheduled.Add(p);
			Debug.Log("Notification scheduled: id " + p.Id + ", in " + (int)p.Delay.TotalHours + p.Delay.ToString(@"\:mm\:ss") + ", \"" + p.Title + "\" - \"" + p.Message + "\"");
		}

		public static void CancelAll()
		{
			scheduled.Clear();
			Debug.Log("Notifications cancelled");
		}

		public static void Reset()
		{
			scheduled.Clear();
		}
	}
}
