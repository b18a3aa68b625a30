/*
 * Holds one reward row: the present's id, type and amount, plus the widgets that show them.
 */
using UnityEngine;

/// <summary>
/// イベント報酬の1行
/// </summary>
public class RewardIndex : MonoBehaviour
{
	public int id;
	public int presentType;
	public int presentId;
	public int elementVolume;
	public UISprite icon;
	public UILabel itemNameLabel;
	public UILabel getRankLabel;
	public UILabel getCountLabel;
}
