/*
 * Loads the roulette contents of every wheel-game mode once, from the Resources text asset
 * WheelGame parsed by LitJson into a list indexed by the GameMode number, and answers whether a
 * given mode has usable contents.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// ホイールルーレットのゲーム情報。モードごとのルーレットの中身は Resources/WheelGame.json（GameMode の順）
/// </summary>
public class WheelGame
{
	public enum GameMode
	{
		Normal,
		Max
	}

	// モードのゲーム情報
	public class GameInformation
	{
		public List<Roulette> roulette_list = new List<Roulette>();
	}

	// ルーレットの1マス
	public class Roulette
	{
		public int piece_id;		// マスの番号（0以下は景品なし）
		public int e_cat;			// 景品種別 (BuyDiamondWindow.Category)
		public int e_id;			// 景品ID
		public int e_vol;			// 景品の数
	}

	public static List<GameInformation> GameInformationList = JsonMapper.ToObject<List<GameInformation>>(Resources.Load<TextAsset>("WheelGame").text);

	/// <summary> モードのゲーム情報があるか </summary>
	public static bool CheckInformation(GameMode mode)
	{
		int i = (int)mode;
		// Bounds come before indexing, so with one JSON entry Normal (0) passes while Max (1)
		// fails.
		return GameInformationList != null && i >= 0 && i < GameInformationList.Count && GameInformationList[i] != null && GameInformationList[i].roulette_list != null;
	}
}
