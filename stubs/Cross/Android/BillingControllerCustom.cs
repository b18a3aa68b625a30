// Stand-in for the phone's in-app billing bridge component Cross.Android.BillingControllerCustom.
// There is no store here: a purchase answers unpaid. Only a test (code in tests/) may set Paid.
using UnityEngine;

namespace Cross.Android
{
	public class BillingControllerCustom : MonoBehaviour
	{
		// What the store answers; false (unpaid) unless a test sets it.
		public static bool Paid;

		// The answer to this component's last purchase.
		public bool purchased;

		public void OnClickExecuteOnCode()
		{
			purchased = Paid;
			Debug.Log("BillingControllerCustom.OnClickExecuteOnCode: " + (purchased ? "paid" : "unpaid"));
		}
	}
}
