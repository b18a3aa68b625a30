// Stand-in for the MAT (Mobile App Tracking) SDK's MATBinding: no tracking service here; logs what it is asked.
using UnityEngine;

namespace MATSDK
{
	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey)
		{
			Debug.Log("MATBinding.Init: " + advertiserId);
		}

		public static void MeasureSession()
		{
			Debug.Log("MATBinding.MeasureSession");
		}

		public static void SetUserId(string userId)
		{
			Debug.Log("MATBinding.SetUserId: " + userId);
		}

		public static void MeasureEvent(MATEvent matEvent)
		{
			Debug.Log("MATBinding.MeasureEvent: " + matEvent.name + " " + matEvent.revenue + " " + matEvent.currencyCode + " " + matEvent.advertiserRefId);
		}
	}
}
