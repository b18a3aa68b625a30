/*
 * Holds only the widget references of one invite reward row and has no logic.
 */
using UnityEngine;

/// <summary>
/// 招待報酬の1行
/// </summary>
public class InviteRewardIndex : MonoBehaviour
{
	public UISprite icon;
	public UILabel itemNameLabel;
	public UILabel getRankLabel;
	public UILabel getCountLabel;
	// 招待人数に届いた時に出す
	public UILabel clearLabel;
}
