/*
 * On click, builds a share message in Japanese or English that carries the player's registered id
 * as a serial code and hands it to SocialConnector. It then posts a user-action record with pearl,
 * coin and stage-star counts.
 */
using UnityEngine;

public class InviteShareButton : MonoBehaviour {

	private const string AndroidURL = "http://share.example/UK/S/hkldu";
	private const string iOSURL = "";
	private const string Line1Jp = "可愛いどうぶつがいっぱいだよ！";
	private const string Line1En = "Cute animals's Life!";
	private const string Line2Jp = "いっしょにあそぼう！！";
	private const string Line2En = "Let's play together!";
	private const string Line3Jp = "シリアルコード : ";
	private const string Line3En = "Serial code : ";
	private const string tag = "#animalslife_game";

	void OnClick() {

		#region 引数

		// Nothing is shared or logged unless save data exists and holds a non-empty registered id.
		if((SaveData.instance == null) || (SaveData.instance.data == null) || string.IsNullOrEmpty(SaveData.instance.data.resisteredId)) {
			return;
		}
		string serialCode = SaveData.instance.data.resisteredId;
		string txt = "";
		//Txt
		txt = (MainManager.Japanese(true)) ? Line1Jp + "\n\n" + Line2Jp : Line1En + "\n\n" + Line2En;
		txt += (MainManager.Japanese(true)) ? "\n\n" + Line3Jp : "\n\n" + Line3En;
		//Txt(end)
		//共通文字
		txt += serialCode;
		
		//リンク(Android)
		txt += "\n\nAndroid\n" + AndroidURL;
		
		//リンク(iOS)(空の場合はログに入り込まない)
		txt += (!string.IsNullOrEmpty(iOSURL)) ? "\n\niOS\n" + iOSURL : "";
		
		//タグ
		txt += "\n\n" + tag;
		#endregion

		SocialConnector.Share(txt, "");
		JsonOperation jo = JsonManager.Create(
			"http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction",
			"device_id", Global.deviceId,
			"user_state01", SaveData.instance.data.diamondPoint.ToString(),          /*所持パール数*/
			"user_state02", SaveData.instance.data.coinNum.ToString(),             /*所持コイン数*/
			"user_state03", WorldManager.getStageStarsNum(WorldManager.Mode.Normal).ToString(),  /*ステージクリア数*/
			"action_category", "200",
			"app_ver", "1"
		);
		jo.Start();
	}
}
