using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the scene files hold for MainManager's app-wide jobs: the ad managers and the install-referrer ad, which start
/// off until the game turns them on; the Tapjoy points message, closed by its OK button; and in the Cage the bottom menu,
/// whose words are sprites of the language tables and which the banner balance moves down when no banner shows.
/// Everything left null is filled by SceneFill.
/// </summary>
public static class AppScene
{
	public static void Build(MainManager main)
	{
		main.unityAdsManager = Scenes.Hidden<UnityAdsManager>("UnityAdsManager", main.transform);
		main.adColonyManager = Scenes.Hidden<AdColonyManager>("AdColonyManager", main.transform);
		main.chartboostCustom = Scenes.Hidden<ChartboostCustom>("ChartboostCustom", main.transform);
		main.referrerInterstitial = Scenes.Hidden<Cross.Android.Ad.AdController>("ReferrerInterstitial", main.transform);
		// TapJoyポイントゲット画面: OK closes the window and the screen
		main.tapJoyMessageWindow = Scenes.Window("TapJoyMessage", main.transform);
		main.tapJoyMessageObject = main.tapJoyMessageWindow.gameObject;
		main.tapJoyMessageObject.SetActive(false);
		Transform body = main.tapJoyMessageWindow.window.transform;
		main.tapJoyMessageWindowTitle = Scenes.Add<UILabel>("Title", body);
		Scenes.Button("OK", body, main.tapJoyMessageWindow.gameObject, "Close", main.gameObject, "FinishTapJoyMessage");
	}

	public static void Cage()
	{
		CageManager cage = Object.FindObjectOfType<CageManager>();
		GameObject menu = new GameObject("Menu");
		menu.transform.localPosition = new Vector3(0, -350, 0);
		foreach (string word in new[] { "menu_jp", "shop_jp", "gacha_jp", "h_collection_jp", "achieve_jp" })
			Scenes.Add<UISprite>(word.Replace("_jp", ""), menu.transform).spriteName = word;
		// 家具ショップのボタン: チュートリアル中はその当たりを切る
		cage.furnitureShopButtonCollider = menu.transform.Find("shop").gameObject.AddComponent<BoxCollider>();
		// バナーが無い時は下の物をバナーの高さだけ下げる
		BannerAdBalance balance = Scenes.Add<BannerAdBalance>("BannerAdBalance", menu.transform);
		balance.differencePos = new Vector3(0, -100, 0);
		balance.balanceObjectList = new List<GameObject> { menu };
		Scenes.Set(cage, "bannerAdBalance", balance);
	}
}
