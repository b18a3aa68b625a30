// Stand-in for the phone's LINE bridge Cross.Android.LineManager: the LINE app is there only when the setting
// GAME_INSTALLED_APPS (a comma list) names "line". A send is logged, and the app's answer comes back to the caller's
// method; without the app nothing is sent and no answer comes back.
using System;
using System.Linq;
using UnityEngine;

namespace Cross.Android
{
	public static class LineManager
	{
		public static bool IsExistApplication { get { return Installed("line"); } }

		public static void SendMessage(string message, GameObject target, string method)
		{
			if (!IsExistApplication)
			{
				Debug.Log("LineManager.SendMessage: not installed, not sent: " + message);
				return;
			}
			Debug.Log("LineManager.SendMessage: " + message);
			target.SendMessage(method, "sent", SendMessageOptions.DontRequireReceiver);
		}

		internal static bool Installed(string app)
		{
			return Settings.Get("GAME_INSTALLED_APPS", "").Split(',').Any(a => a.Trim().Equals(app, StringComparison.OrdinalIgnoreCase));
		}
	}
}
