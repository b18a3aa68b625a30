// Stand-in for the phone's LINE bridge Cross.Android.LineManager: the LINE app is not installed here, so nothing is sent
// and no answer comes back to the caller.
using UnityEngine;

namespace Cross.Android
{
	public static class LineManager
	{
		public static bool IsExistApplication { get { return false; } }

		public static void SendMessage(string message, GameObject target, string method)
		{
			Debug.Log("LineManager.SendMessage: not installed, not sent: " + message);
		}
	}
}
