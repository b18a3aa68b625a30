using UnityEngine;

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
			WorldManager.SetStageNumber(int.Parse(stageButton.name));
		}
		if (userStage != null)
		{
			StageData.SetTryStageData(userStage.data);
		}
		readyWindow.Open();
	}
}
