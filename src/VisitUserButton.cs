/*
 * Shows one friend in the visit list with their cat and bed, and when clicked stores the friend's
 * name and asks VisitManager to load that house.
 */
using UnityEngine;

/// <summary>
/// Visitユーザー選択ボタン.
/// </summary>
public class VisitUserButton : MonoBehaviour
{
	public VisitManager visitManager;
	public CatManager cat;
	public UISprite bed;
	public UILabel userName;
	public int userId;
	public int catId = 1;		//猫マネ―ジャーの中での番号
	public int bedId = 1;		//ベッドの番号
	
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
		// catId and bedId are assigned right after cloning, before Start runs.
		cat.ChangeAtlas(catId, -1);
		bed.spriteName = BuyDiamondWindow.GetItemSpriteName(BuyDiamondWindow.Category.Bed, bedId);
	}

	/// <summary>
	/// クリック時
	/// </summary>
	private void OnClick()
	{
		//フレンド名をセットする
		VisitManager.FriendName = this.userName.text;
		visitManager.SetVisitCage(userId);
	}
}
