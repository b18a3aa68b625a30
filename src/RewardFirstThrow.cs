/*
 * Holds constants for the launch-time reward check, a saved-data key name and the install-report
 * endpoint, plus a JsonOperation field for its request.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class RewardFirstThrow : MonoBehaviour
{
    /// <summary>
    /// apk起動タイミングに行う報酬チェックに使われる保存データ
    /// </summary>
    public const string INSERT_CF_APP_INSTALL_KEY = "com.obveza.firstlogin";

    //インストール情報送信用APIURL
    public const string URL_INSERT_CF_APP_INSTALL_DATA = "http://203.0.113.10:8080/RewardApi/rest/user/insert_install_info";

    private JsonOperation operation;
}
