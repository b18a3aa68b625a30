// Stand-in for the phone's Twitter bridge Cross.Android.TwitterManager: the Twitter app is not installed here, so nothing
// is tweeted and no answer comes back to the caller.
using UnityEngine;

namespace Cross.Android
{
	public static class TwitterManager
	{
		public static bool IsExistApplication { get { return false; } }

		public static void Tweet(string message, GameObject target, string method)
		{
			Debug.Log("TwitterManager.Tweet: not installed, not sent: " + message);
		}
	}
}
