using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パズルステージのモード管理
/// </summary>
public class StageModeManager : MonoBehaviour
{
	/// <summary>ステージの種類</summary>
	public enum BattleMode
	{
		Normal,
		Difficult,
		Event1,
	}

	/// <summary>作成したステージを試す時 true</summary>
	public static bool TryFlag;
	/// <summary>ステージ作成中なら true</summary>
	public static bool CreateFlag;
	/// <summary>スコアを累積するイベントなら true</summary>
	public static bool AccumulationEventFlag;
	/// <summary>ウィークリーイベントなら true</summary>
	public static bool WeeklyEvent;

	/// <summary>星1つに必要なスコア</summary>
	public int scoreStar1;
	/// <summary>色ごとの消す残り数</summary>
	public List<int> colorRestTotals = new List<int>();
}
