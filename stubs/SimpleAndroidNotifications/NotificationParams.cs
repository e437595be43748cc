// Stands in for the Simple Android Notifications package's NotificationParams and NotificationIcon:
// what a scheduled notification holds.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Bell }

	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title, Message, Ticker, LargeIcon;
		public bool Sound, Vibrate, Light;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
	}
}
