// Stand-in for the Google Play Games sign-in bridge Cross.GooglePlayGamesManager: no Play Games account on this machine.
using UnityEngine;

namespace Cross
{
	public static class GooglePlayGamesManager
	{
		public static bool IsLoggedIn { get { return false; } }

		public static void ShowAchievementsUI()
		{
			Debug.Log("GooglePlayGamesManager.ShowAchievementsUI: not signed in");
		}
	}
}
