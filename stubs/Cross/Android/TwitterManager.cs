// Stand-in for the phone's Twitter bridge Cross.Android.TwitterManager: the Twitter app is there only when the setting
// GAME_INSTALLED_APPS (a comma list) names "twitter". A tweet is logged, and the app's answer comes back to the
// caller's method; without the app nothing is tweeted and no answer comes back.
using UnityEngine;

namespace Cross.Android
{
	public static class TwitterManager
	{
		public static bool IsExistApplication { get { return LineManager.Installed("twitter"); } }

		public static void Tweet(string message, GameObject target, string method)
		{
			if (!IsExistApplication)
			{
				Debug.Log("TwitterManager.Tweet: not installed, not tweeted: " + message);
				return;
			}
			Debug.Log("TwitterManager.Tweet: " + message);
			target.SendMessage(method, "sent", SendMessageOptions.DontRequireReceiver);
		}
	}
}
