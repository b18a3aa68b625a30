// Stand-in for the SocialConnector plugin (the phone's share sheet): there is no share sheet here; logs what would be shared.
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url)
	{
		Debug.Log("SocialConnector.Share: " + text + " " + url);
	}

	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("SocialConnector.Share: " + text + " " + url + " " + textureUrl);
	}
}
