// Stand-in for the phone's local-notification bridge Cross.Android.Notification: keeps the schedule by id
// (nothing shows on this machine) and logs what it was asked.
using System.Collections.Generic;
using UnityEngine;

namespace Cross.Android
{
	public static class Notification
	{
		public class Parameter
		{
			public int id;
			public string ticker;
			public string title;
			public string text;
			// Shown time of the notice (0: when it fires) and delay before it fires, in milliseconds.
			public long when;
			public long time;

			public Parameter(int id, string ticker, string title, string text, long time)
			{
				this.id = id;
				this.ticker = ticker;
				this.title = title;
				this.text = text;
				this.time = time;
			}
		}

		// Scheduled notices by id.
		public static readonly Dictionary<int, Parameter> Scheduled = new Dictionary<int, Parameter>();

		public static void SetNotificationSchedule(int id, string ticker, string title, string text, long time)
		{
			SetNotificationSchedule(id, ticker, title, text, 0L, time);
		}

		public static void SetNotificationSchedule(int id, string ticker, string title, string text, long when, long time)
		{
			Debug.Log("Notification.SetNotificationSchedule: " + id + " in " + time + " ms: " + title + " / " + text);
			Parameter p = new Parameter(id, ticker, title, text, time);
			p.when = when;
			Scheduled[id] = p;
		}

		public static void CancelNotificationSchedule(int id)
		{
			Debug.Log("Notification.CancelNotificationSchedule: " + id);
			Scheduled.Remove(id);
		}

		public static void CancelNotificationAll()
		{
			Debug.Log("Notification.CancelNotificationAll");
			Scheduled.Clear();
		}
	}
}
