/*
 * A LINE send-message button shown only in Japanese that relabels itself every frame and opens an
 * error window when LINE is missing. After a send, it rewards a chance point if the returned count
 * lies within limit.
 */
using UnityEngine;
using Cross;
using Cross.Android;

public class LineSendMessageButtonCustom : LineSendMessageButton {

	[SerializeField]
	int limit = 0;
	[SerializeField]
	int type = 0;
	public UILabel buttonLabel;				//ボタンラベル
	public MessageWindow errorWindow;
	public UILabel errorLabel;
	private void Start() {
		if(! Application.isPlaying) {
			return;
		}
		
		//日本語でないときは非表示にする
		if(!MainManager.instance.GetLanguageIsJapanese(false)) {
			
			base.gameObject.SetActive(false);
		}
	}
	private void Update() {
		if(!Application.isPlaying) {
		   return;
		}

		buttonLabel.text = (!MainManager.instance.GetLanguageIsJapanese(false)) ? "Talk" : "トーク";
	}
	private void OnClick() {
		if(! Application.isPlaying) {
			return;
		}

		//Lineアプリがインストールされているか
		if(! LineManager.IsExistApplication) {
			errorLabel.text = (!MainManager.instance.GetLanguageIsJapanese(false)) ? "Not installed!" : "インストールしてないよ！";
			errorWindow.openFlag = true;
			return;
		}

			base.OnClick ();
	}

	private void LineResult(string result) {
		LineService.SendMessage(Global.deviceId, type,  this.LineSuccess, null, null);			
	}

	void LineSuccess(JsonOperation jo)
	{

		if (jo == null) {
			return;
		}

		var json = jo.GetJson<UtilityJsonObject>();
					
		if (json == null) {
			return;
		}
		// A reward needs 1 <= count <= limit, so with the default limit of 0 no count qualifies.
		if (json.count <= this.limit && json.count >= 1) {
			this.PresentIncentive();
		}
		
	}
	
	/// <summary>
	/// 報酬付与
	/// </summary>
	private void PresentIncentive()
	{
		// Only type 0 grants anything; any other type reaches this switch and does nothing.
		switch (type) {
		case 0 :
			//チャンスポイント追加
			SaveData.instance.data.chancePoint++;
			SaveData.instance.Save();
			break;
		}

		
	}
	
}
