/*
 * Shares the text, URL and image path that ScreenShotButton put on this component. It then posts a
 * user-action record with category 105 and the current diamond, coin and normal-mode star counts.
 * Both happen on every click.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class ScreenShotShareButton : MonoBehaviour {

    public string text = string.Empty;
    public string url = string.Empty;
    public string textureUrl = string.Empty;

    void OnClick() {
        SocialConnector.Share(text, url, textureUrl);

     JsonOperation json = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction","device_id",Global.deviceId,"user_state01",SaveData.instance.data.diamondPoint.ToString(),"user_state02",SaveData.instance.data.coinNum.ToString(),"user_state03",WorldManager.getStageStarsNum(WorldManager.Mode.Normal).ToString(),"action_category","105","app_ver","1");
              json.Start();

    }
}
