/*
 * Starts the MAT SDK on the first Start where both IDs are set, and measures a session. The static
 * flag means later instances skip this. Purchase does nothing until that setup has succeeded.
 * After that it reports a "purchase" event with the given revenue, currency and reference id.
 */
using UnityEngine;
using MATSDK;

public class MatInit : MonoBehaviour {

    [SerializeField] private string advertiserId = string.Empty;
    [SerializeField] private string conversionKey = string.Empty;

    private static bool init = false;

	// Use this for initialization
    private void Start () {
        if(init) {
            return;
        }
        if(string.IsNullOrEmpty(advertiserId) || string.IsNullOrEmpty(conversionKey)) {
            return;
        }
        MATBinding.Init(advertiserId, conversionKey);
        MATBinding.MeasureSession();
        init = true;
	}

    public static void Purchase(double revenue,string currencyCode,string refId) {
        if (!init) {
            return;
        }
        // The saved user_id is attached only when save data is loaded; otherwise the event is sent
        // without setting one.
        if(SaveData.instance != null && SaveData.instance.data != null) {
            MATBinding.SetUserId(SaveData.instance.data.user_id.ToString());
        }
        MATEvent eve = new MATEvent("purchase");
        eve.revenue = revenue;
        eve.currencyCode = currencyCode;
        eve.advertiserRefId = refId;
        MATBinding.MeasureEvent(eve);
    }
}
