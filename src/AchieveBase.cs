/*
 * One row of the achievement list. Claiming checks three flags, then stores the next achievement
 * id for this type, shows the reward in the manager's window and asks the manager to rebuild this
 * row. The reward saved in claimed is granted last.
 */
using UnityEngine;

/// <summary> 実績一覧の1行 (AchieveManager が複製して並べる) </summary>
public class AchieveBase : MonoBehaviour
{
	public AchieveManager.Achieve achieve;	// 表示中の実績
	public UISprite itemSprite;				// 報酬の画像
	public UILabel itemLabel;				// 報酬の数
	public UILabel conditionLabel;			// 条件
	public UILabel conditionNumLabel;		// 進み具合
	public GameObject getButton;			// 受け取るボタン
	public UILabel getButtonLabel;
	public UILabel clearLabel;				// 受け取り済み
	public bool clearFlag;					// 条件を満たしたか
	public bool getFlag;					// 受け取ったか
	public bool getItem;					// このボタンで受け取った

	/// <summary> 受け取るボタン: 報酬を渡して次の実績へ進める (1つの実績で1回だけ) </summary>
	public void GetItem()
	{
		// Any one of these three stops the claim: a repeat tap on this row, an unmet condition, or
		// a reward that was already taken.
		if (getItem || !clearFlag || getFlag) return;
		getItem = true;
		AchieveManager manager = GetComponentInParent<AchieveManager>();
		AchieveManager.Achieve claimed = achieve;	// 一覧を作り直すとこの行は次の実績になる
		// This stores achieve.id + 1 for this achievement type, so after id 3 it stores 4.
		AchieveManager.SetAchieveSaveId(achieve.achieveType, achieve.id + 1);
		BuyDiamondWindow.SetSpriteName(manager.getItemSprite, achieve.itemCategory, achieve.itemId);
		manager.getItemWindow.openFlag = true;
		manager.InsertAchieveFrameList(this);
		// どうぶつの報酬はシーンを読み直すので最後に渡す
		BuyDiamondWindow.GetItem(claimed.itemCategory, claimed.itemId, claimed.itemNum);
	}
}
