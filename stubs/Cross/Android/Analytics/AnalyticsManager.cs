// Stand-in for the phone's analytics bridge Cross.Android.Analytics.AnalyticsManager: logs the screen views it is sent.
using UnityEngine;

namespace Cross.Android.Analytics
{
	public static class AnalyticsManager
	{
		public static void SendScreenView(string screenName)
		{
			Debug.Log("AnalyticsManager.SendScreenView: " + screenName);
		}
	}
}
