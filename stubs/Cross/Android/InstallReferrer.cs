// Stand-in for the phone's install-referrer bridge Cross.Android.InstallReferrer: the ad campaign this install came from
// is the setting GAME_INSTALL_REFERRER (default -1: none). The phone keeps it until the game resets it (kept with the
// app's preferences), so LoadType answers it only until ResetType; no referrer broadcast arrives later, so SaveEvent is
// never raised.
using System;
using UnityEngine;

namespace Cross.Android
{
	public static class InstallReferrer
	{
		const string ResetKey = "InstallReferrerReset";

		public static Action<int> SaveEvent;

		public static int ReferrerType { get { return int.Parse(Settings.Get("GAME_INSTALL_REFERRER", "-1")); } }

		public static int LoadType()
		{
			int type = PlayerPrefs.GetInt(ResetKey, 0) == 1 ? -1 : ReferrerType;
			Debug.Log("InstallReferrer.LoadType: " + type);
			return type;
		}

		public static void ResetType()
		{
			Debug.Log("InstallReferrer.ResetType");
			PlayerPrefs.SetInt(ResetKey, 1);
		}
	}
}
