// Stand-in for the phone's device bridge Cross.Android.UserData: the device id comes from the setting GAME_DEVICE_ID
// (default a fixed test id); the external storage is the app's data folder.
using UnityEngine;

namespace Cross.Android
{
	public static class UserData
	{
		public static string DeviceId { get { return Settings.Get("GAME_DEVICE_ID", "test-device-0001"); } }

		public static string ExternalStorageDirectory { get { return Application.persistentDataPath; } }
	}
}
