// Stand-in for the phone's install-referrer bridge Cross.Android.InstallReferrer: this install came from no referrer (-1),
// and no referrer broadcast arrives, so SaveEvent is never raised.
using System;
using UnityEngine;

namespace Cross.Android
{
	public static class InstallReferrer
	{
		public static Action<int> SaveEvent;

		static int referrerType = -1;

		public static int ReferrerType { get { return referrerType; } }

		public static int LoadType()
		{
			Debug.Log("InstallReferrer.LoadType: " + referrerType);
			return referrerType;
		}

		public static void ResetType()
		{
			Debug.Log("InstallReferrer.ResetType");
			referrerType = -1;
		}
	}
}
