// Stand-in for the Tapjoy SDK's TapjoyUnity.Tapjoy: no offer wall here; logs what it is asked.
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void GetCurrencyBalance()
		{
			Debug.Log("Tapjoy.GetCurrencyBalance");
		}
	}
}
