using UnityEngine;

namespace Cross
{
	/// <summary>
	/// 端末の情報
	/// </summary>
	public static class Utility
	{
		/// <summary> 端末ID </summary>
		public static string DeviceId { get { return Cross.Android.UserData.DeviceId; } }

		/// <summary> SIM の国コード（SIM が無ければ空） </summary>
		public static string CountryCodeSim { get { return string.Empty; } }

		/// <summary> 機種名（取れない環境ではプラットフォーム名） </summary>
		public static string DeviceModel { get { return Application.platform.ToString(); } }

		/// <summary> アプリのバージョンコード（UpdateUserStatus の app_ver と同じ） </summary>
		public static int VersionCode { get { return 1; } }
	}
}
