using UnityEngine;

/// <summary>
/// Tells the player that an achievement was reached, showing its reward; the reward itself is
/// taken from the achievement list.
/// </summary>
public class UnlockManager : MonoBehaviour {

	public MessageWindow unlockWindow;
	public UISprite itemSprite;		// 報酬の画像
	public UILabel itemLabel;		// 報酬の数

	/// <summary> 実績達成のお知らせ </summary>
	public void UnlockAchieve (BuyDiamondWindow.Category category, int itemId, int itemNum) {
		BuyDiamondWindow.SetSpriteName(itemSprite, category, itemId);
		itemLabel.text = "x" + itemNum;
		unlockWindow.text = !MainManager.Japanese(false) ? "Achievement unlocked!" : "実績を達成したよ！";
		unlockWindow.Open();
	}
}
