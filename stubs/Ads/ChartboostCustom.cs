// Stand-in for the game's Chartboost ad SDK component: the game only switches it on (MainManager.SetUnityAdsManager);
// there is no ad network here, so it logs that it is on.
using UnityEngine;

public class ChartboostCustom : MonoBehaviour
{
	void OnEnable()
	{
		Debug.Log("ChartboostCustom: on");
	}
}
