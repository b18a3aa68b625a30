// Stand-in for the phone's ad bridge component Cross.Android.Ad.AdController (interstitial ads):
// an ad "plays" at once and reports it was seen to the end.
using System;
using UnityEngine;

namespace Cross.Android.Ad
{
	public class AdController : MonoBehaviour
	{
		public AdSetting adSetting;

		public void Load()
		{
			Debug.Log("AdController.Load: " + adSetting);
		}

		public void Play()
		{
			Play(null);
		}

		public void Play(Action<bool> result)
		{
			Debug.Log("AdController.Play: " + adSetting + " played to the end");
			if (result != null)
				result(true);
		}

		public void Show(Action<bool> result)
		{
			Play(result);
		}
	}
}
