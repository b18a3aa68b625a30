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
	/// <summary>ライフ（ステージを始めると1つ使う）</summary>
	public Heart heart;
	/// <summary>ライフが無い時に開くライフの購入</summary>
	public BuyDiamondButton lifeButton;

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

	/// <summary>
	/// ライフを1つ使い、ハートが target へ飛んでからステージを始める（無料プレイ中は使わない）。
	/// ライフが無ければ始めず、ライフの購入（無料プレイ付き）を開く
	/// </summary>
	public void Play(GameObject target)
	{
		bool free = heart.free || heart.stageFree;
		if (!free && SaveData.instance.data.chancePoint <= 0)
		{
			lifeButton.buyWindow.stageFreeFlag = true;
			lifeButton.OpenBuyWindow();
			return;
		}
		heart.PlayAnimation(gameObject, "StageStart", target, free);
		if (!free)
		{
			SaveData.instance.data.chancePoint--;
			SaveData.instance.Save();
		}
	}

	private void StageStart()
	{
		SceneManager2.instance.Load("Stage");
	}
}
