/*
 * Handles an app-install reward offer. GoMarket opens the offer's store page and logs the visit,
 * and GetReword asks the reward server for the install reward using the device id and
 * package_name. On success the player gets nuts as diamondPoint, sees a thank-you window, and the
 * updated reward count is reported. The second RewordSuccess overload does the same from given
 * values without a server response.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;


public class RewardBox : MonoBehaviour
{
    //プレゼント取得用APIURL
    private const string GetRewordListURL = "http://203.0.113.10:8080/RewardApi/rest/user/submit_reward";
    //実行パッケージ取得キー
    public const string PostPackageName ="package_name";

    public const string PackageName ="com.obveza.animalslife";

    public UILabel name;
    public UILabel description;

    public UILabel install_Data;

    public UILabel buttonTitle;

    public UILabel rewardNumLabel;

    public UILabel rewardTitleLabel;

    public string icon_URL;

    public string market_URL;

    public string package_name;

    public int push_type;

    public int app_id;

    public TouchMessage touchMessage;

    public string url;

    public MeshRenderer renderer;

    public RewardWindow rewardWindow;

    public MessageWindow window;

    private JsonOperation operation;

    public UILabel massageWindowTitle;

    public UILabel massageWindowLabel;

    public UISprite massageWindowSprite;

    public MessageWindow massageWindow;

    /// <summary>
    /// PlayerPrefs key holding the running total of rewards received on this device.
    /// </summary>
    private string RewardCountKey = "RewardCount";


    //応募すると貰える報酬タイトル
    public static readonly string[] RewardTitle_jp ={"どんぐり","どんぐり"};


    //応募すると貰える報酬
    public static readonly string[] RewardLabel_jp = {"3","5"};


    //応募すると貰える報酬タイトル
    public static readonly string[] RewardTitle_en ={"Nuts","Nuts"};


    //応募すると貰える報酬
    public static readonly string[] RewardLabel_en = {"3","5"};

    //応募完了時のメッセージタイトル
    public static readonly string[] MessageTitle_jp ={"インストール\nありがとうございました","インストール\nありがとうございました"};


    //応募完了時のメッセージ本文
    public static readonly string[] MessageLabel_jp = {"どんぐりを3つプレゼント","どんぐりを5つプレゼント"};


    //応募完了時のメッセージタイトル
    public static readonly string[] MessageTitle_en ={"Thankyou Install","Thankyou Install"};


    //応募完了時のメッセージ本文
    public static readonly string[] MessageLabel_en = {"Presents three Nuts","Presents five Nuts"};


    //応募完了時のメッセージスプライト
    public static readonly string[] MessageSpriteName = { "diamond", "diamond" };

    public void GoMarket()
    {
        Application.OpenURL(market_URL);
        window.Close();
        // Logs the store visit with action category 10000 and the offer's app_id.
        JsonOperation j = JsonManager.Create("http://203.0.113.20:8080/ForestLife_2Web/rest/history/insertUserAction", "device_id", Global.deviceId,"action_state01", app_id.ToString(), "action_category", "10000","app_ver","1");
        j.Start();
    }

    public void GetReword()
    {
        string deviceId = Cross.Android.UserData.DeviceId;
        // RewordSuccess or RewordFailed runs when the request completes.
        operation = JsonManager.Create(GetRewordListURL, RewordSuccess, RewordFailed, null, "device_id",deviceId, PostPackageName,package_name);
        operation.Start();
    }

    /// <summary>
    /// push_type indexes the two-entry message arrays at push_type-1, so only 1 or 2 are valid; 1
    /// adds 3 to diamondPoint and 2 adds 5. The language comes from the app setting, and the reward
    /// window is notified before the success is logged with category 10001.
    /// </summary>
    public void RewordSuccess(JsonOperation jo)
    {
        massageWindowTitle.text = (MainManager.instance.GetLanguageIsJapanese(false) == false) ? MessageTitle_en[push_type - 1] : MessageTitle_jp[push_type - 1];
        massageWindowLabel.text = (MainManager.instance.GetLanguageIsJapanese(false) == false) ? MessageLabel_en[push_type - 1] : MessageLabel_jp[push_type - 1];
        massageWindowSprite.spriteName = MessageSpriteName[push_type - 1];
		switch (push_type)
		{
		case 1:
			SaveData.instance.data.diamondPoint += 3;
			break;
		case 2:
			SaveData.instance.data.diamondPoint += 5;
			break;
		}
		massageWindow.Open();
        rewardWindow.RewardSuccess(null);
        JsonOperation j = JsonManager.Create("http://203.0.113.20:8080/ForestLife_2Web/rest/history/insertUserAction", "device_id", Global.deviceId, "action_state01", app_id.ToString(), "action_category", "10001", "app_ver", "1");
		j.Start();
        SetRewardCount();
    }

    private void SetRewardCount()
    {
        // Increments the stored count first so the server update sends the new total; a stored 2
        // becomes 3, and 3 is sent as user_state06.
        PlayerPrefs.SetInt(RewardCountKey, PlayerPrefs.GetInt(RewardCountKey, 0) + 1);
        JsonOperation operation = JsonManager.Create("http://203.0.113.20:8080/ForestLife_2Web/rest/user/updateUserStatus", "country_code", Global.country , "device_id", Global.deviceId, "user_state06", PlayerPrefs.GetInt(RewardCountKey, 0).ToString());
        operation.Start();
    }

    /// <summary>
    /// Overload for rewards granted without a server response. Its push_type and app_id parameters
    /// shadow the fields, the language depends on Global.country being JP, and rewardWindow is not
    /// notified.
    /// </summary>
    public void RewordSuccess(int push_type,int app_id)
    {
        massageWindowTitle.text = (Global.country == "JP") ? MessageTitle_jp[push_type - 1] : MessageTitle_en[push_type - 1];
        massageWindowLabel.text = (Global.country == "JP") ? MessageLabel_jp[push_type - 1] : MessageLabel_en[push_type - 1];
        massageWindowSprite.spriteName = MessageSpriteName[push_type - 1];
        switch(push_type)
        {
            case 1:
                SaveData.instance.data.diamondPoint += 3;
                break;
            case 2:
                SaveData.instance.data.diamondPoint += 5;
                break;
        }
        massageWindow.Open();
        JsonOperation j = JsonManager.Create("http://203.0.113.20:8080/ForestLife_2Web/rest/history/insertUserAction", "device_id", Global.deviceId, "action_state01", app_id.ToString(), "action_category", "10001", "app_ver", "1");
        j.Start();
        SetRewardCount();
    }

    /// <summary>
    /// A failed request changes no state.
    /// </summary>
    public void RewordFailed(JsonOperation jo)
    {
    }
}
