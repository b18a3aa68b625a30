// Stand-in for the game's Unity Ads ad SDK component: the game switches it on (MainManager.SetUnityAdsManager), and a
// scene button shows a rewarded ad (the collection roulette's UnityAdsResult); there is no ad network here: an ad plays at once.
using UnityEngine;

public class UnityAdsManager : MonoBehaviour
{
	public GameObject target;		// who hears the result (a rewarded ad's caller)
	public string resultMethod;		// the message it gets when the ad has been seen to the end

	/// <summary>A scene button's call: the ad plays at once, to the end, and target gets resultMethod.</summary>
	public void Show()
	{
		Debug.Log("UnityAdsManager.Show: played to the end");
		if (target != null) target.SendMessage(resultMethod, null, SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable()
	{
		Debug.Log("UnityAdsManager: on");
	}
}
