// Stand-in for the Google Play Games bridge Cross.GooglePlayGamesInitialize (achievements, leaderboard score):
// with nobody signed in to Play Games, nothing is sent.
using UnityEngine;

namespace Cross
{
	public static class GooglePlayGamesInitialize
	{
		public static void CheckAchieveEat()
		{
			Debug.Log("GooglePlayGamesInitialize.CheckAchieveEat: signed in " + GooglePlayGamesManager.IsLoggedIn);
		}

		public static void CheckAchieveStroke()
		{
			Debug.Log("GooglePlayGamesInitialize.CheckAchieveStroke: signed in " + GooglePlayGamesManager.IsLoggedIn);
		}

		public static void PostScore()
		{
			Debug.Log("GooglePlayGamesInitialize.PostScore: signed in " + GooglePlayGamesManager.IsLoggedIn);
		}
	}
}
