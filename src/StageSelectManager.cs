using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ選択画面
/// </summary>
public class StageSelectManager : MonoBehaviour
{
	/// <summary>開始時に準備ウィンドウを開くか</summary>
	public static bool ReadyWindowStartOpen;
	/// <summary>ステージイベント中なら true</summary>
	public static bool StageEventFlag;

	/// <summary>準備ウィンドウ</summary>
	public MessageWindow readyWindow;

	/// <summary>ステージの準備ウィンドウを開く。ユーザーステージならそのデータを試すステージにする</summary>
	public void OpenReadyWindow(GameObject stageButton, UserStage userStage)
	{
		StageModeManager.TryFlag = userStage != null;
		// ステージのボタンの名前がステージ番号（001 から）
		if (stageButton != null)
		{
			int stageNo = int.Parse(stageButton.name);
			// 前のステージに星がなければまだ開かない
			List<int> stars = WorldManager.GetStageStars(WorldManager.Mode.Normal);
			if (stageNo > 1 && (stars.Count < stageNo - 1 || stars[stageNo - 2] == 0))
			{
				return;
			}
			WorldManager.SetStageNumber(stageNo);
		}
		if (userStage != null)
		{
			StageData.SetTryStageData(userStage.data);
		}
		readyWindow.Open();
	}
}
