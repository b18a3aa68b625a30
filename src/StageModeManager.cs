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

	public TimeGauge timeGauge;
	/// <summary>ステージ開始時に出すミッション</summary>
	public MissionWindow missionWindow;
	/// <summary>星1つに必要なスコア</summary>
	public int scoreStar1;
	/// <summary>色ごとの消す残り数</summary>
	public List<int> colorRestTotals = new List<int>();

	private void Start()
	{
		// ステージの星1つのスコアと、色1～6の消す数
		int stageNo = WorldManager.GetStageNumber() - 1;
		scoreStar1 = int.Parse(StageData.Get(stageNo, StageData.DataOffset.Star1));
		colorRestTotals.Clear();
		for (int i = 0; i < 6; i++)
		{
			colorRestTotals.Add(int.Parse(StageData.Get(stageNo, StageData.DataOffset.ReleaseColor1 + i)));
		}
		missionWindow.Open();
	}
}
