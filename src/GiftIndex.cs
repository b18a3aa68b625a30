/*
 * One row of a gift list. Start localizes the claim button's label. A click sends a claim request
 * for this present id with the device id, then greys out the row and destroys the button. The item
 * described by presentType, elementId and elementVolume is granted only in the request's success
 * callback.
 */
using UnityEngine;

public class GiftIndex : MonoBehaviour {
	
	public UILabel textLabel;
	public UILabel insertTimeLabel;
	public UILabel getTimeLabel;
	public UILabel getCountLabel;
	public UISprite icon;
	public UISprite background;
	public TouchMessage getButton;
	
	public int id;
	public int presentType;
	public int elementId;
	public int elementVolume;
	public int isPending;
	
	public bool getFlag = false;
	
	void Start () {
		UILabel buttonLabel = null;
		if(getButton != null)
		    buttonLabel = getButton.GetComponentInChildren<UILabel>();
		if(buttonLabel != null)
		    buttonLabel.text =  MainManager.instance.GetLanguageIsJapanese()? "受け取る":"Get";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
	    GetGift();
		// Hide runs right after the request starts, without waiting for the server's answer.
		Hide();
	}
	
	void GetGift(){
		// サーバーが受け取りを認めたらアイテムを渡す
		jsonOperation = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/requestPresentItem",
			jo => BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)presentType, elementId, elementVolume, 0, true),
			"device_id",Global.deviceId, 
			"present_id",id.ToString());
		jsonOperation.Start();
	}
	
	
	JsonOperation jsonOperation;
	
	
	public void Hide(){
		icon.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		background.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		Destroy(getButton.gameObject);
		getFlag = true;
	}
}
