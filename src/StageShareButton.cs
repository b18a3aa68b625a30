/*
 * Shares a stage message with the player's serial code and store links. The first share is also
 * recorded on the server, once per component. The link URLs are read from DiamondShop at Start.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class StageShareButton : MonoBehaviour {

    private const string Line2Jp = "いっしょにあそぼう！！";
    private const string Line2En = "Let's play together!";
    private const string Line3Jp = "シリアルコード : ";
    private const string Line3En = "Serial code : ";
    private const string tag = "#animalslife_game";

    private string AndroidURL = string.Empty; 
	
    private string iOSURL = string.Empty;
	
    public int stageNo;

    public string bodyText = string.Empty;

    public bool normalStage = true;
    private bool send;
    void Start() {
        AndroidURL = DiamondShop.ResultSocialURL;
        iOSURL = DiamondShop.ResultSocialURLiOS;

    }

    void OnClick() {
        // Without a registered id, the click neither shares nor records.
        if (SaveData.instance == null || SaveData.instance.data == null || string.IsNullOrEmpty(SaveData.instance.data.resisteredId)) {
            return;
        }

        string serial = SaveData.instance.data.resisteredId;

        string text = string.Empty;
        text = (!MainManager.Japanese(true)) ? bodyText + "\n\n" + Line2En : bodyText + "\n\n" + Line2Jp;
        text += (!MainManager.Japanese(true)) ? "\n\n" + Line3En : "\n\n" + Line3Jp;
        text += serial;
        text += "\n\nAndroid" + "\n" + AndroidURL + ((!string.IsNullOrEmpty(iOSURL))? "\n\niOS" + "\n" + iOSURL : string.Empty) + "\n\n" + tag;
        SocialConnector.Share(text, string.Empty);
        // send is set only after the first record, so later clicks share again without posting.
        if (send) {
            return;
        }
        // action_state02 is "0" for normal stages and "1" otherwise, under action category 201.
        JsonOperation json = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction"
            , "device_id", Global.deviceId
            , "action_state01", stageNo.ToString()
            , "action_state02", ((normalStage) ? "0" : "1")
            , "user_state01", SaveData.instance.data.diamondPoint.ToString()
            , "user_state02", SaveData.instance.data.coinNum.ToString()
            , "user_state03", WorldManager.getStageStarsNum(WorldManager.Mode.Normal).ToString()
            , "action_category", "201"
            , "app_ver", "1");
        json.Start();
        send = true;
    }

}
