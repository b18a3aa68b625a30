// Stand-in for the Tapjoy SDK's TapjoyUnity.Tapjoy (the offer wall and its currency): no offer wall here; the player's
// balance on it is the setting GAME_TAPJOY_POINTS (default 0). Asked for the balance, it reports the points earned since
// its last report as the plugin's native side does, by a message to the game object and method that the game hears it
// with (MainManager.OpenTapJoyMessage, the only receiver in the game's files). What it has reported is kept with the
// app's preferences.
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		const string ReportedKey = "TapjoyReportedPoints";

		public static void GetCurrencyBalance()
		{
			int balance = int.Parse(Settings.Get("GAME_TAPJOY_POINTS", "0"));
			int earned = balance - PlayerPrefs.GetInt(ReportedKey, 0);
			Debug.Log("Tapjoy.GetCurrencyBalance: " + balance + ", earned " + earned);
			if (earned <= 0) return;
			PlayerPrefs.SetInt(ReportedKey, balance);
			GameObject receiver = GameObject.Find("MainManager");
			if (receiver != null) receiver.SendMessage("OpenTapJoyMessage", earned);
		}
	}
}
