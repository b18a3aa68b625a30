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
	public bool getItem;
}
