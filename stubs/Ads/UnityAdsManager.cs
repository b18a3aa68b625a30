// Stand-in for the game's Unity Ads ad SDK component: the game only switches it on (MainManager.SetUnityAdsManager);
// there is no ad network here, so it logs that it is on.
using UnityEngine;

public class UnityAdsManager : MonoBehaviour
{
	void OnEnable()
	{
		Debug.Log("UnityAdsManager: on");
	}
}
