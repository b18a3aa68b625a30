/*
 * Requests this device's roulette list from the server. When JsonManager calls back with at least
 * one roulette, it turns on RouletteManager.RouletteBonusFlag. LoadCollectionRoulette only builds
 * and starts the request, so the flag changes later.
 */
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// コレクションルーレット（ガチャ）のデータ読み込み
/// </summary>
public class GachaTest
{
	public class LoadRouletteList
	{
		public List<Roulette> gacca_list;
	}

	public class Roulette
	{
		public int id;
	}

	/// <summary>ルーレット情報をサーバーから読み込む</summary>
	public static void LoadCollectionRoulette()
	{
		// The request carries only device_id; the success callback is the only handler given.
		JsonOperation task = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/loadGaccaList", LoadCollectionRouletteSuccess, null, null, new string[] { "device_id", Global.deviceId });
		task.Start();
	}

	private static void LoadCollectionRouletteSuccess(JsonOperation jo)
	{
		LoadRouletteList list = jo.GetJson<LoadRouletteList>();
		// A missing reply, a missing gacca_list or an empty list leaves the flag as it was;
		// nothing here sets it back to false.
		if (list != null && list.gacca_list != null && list.gacca_list.Count > 0)
		{
			RouletteManager.RouletteBonusFlag = true;
		}
	}
}
