// Stand-in for the GrowthPush push-notification SDK: no push service here; logs the events it is sent.
using UnityEngine;

public static class GrowthPush
{
	public static void TrackEvent(string name)
	{
		Debug.Log("GrowthPush.TrackEvent: " + name);
	}
}
