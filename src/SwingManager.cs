using UnityEngine;

/// <summary>
/// The swing. Besides the swing picture (swing_N_1) it has a roof drawn in front of a riding
/// animal (swing_N_2); both follow the item shown. useHideSprite is the part hidden while ridden.
/// </summary>
public class SwingManager : FurnitureManager {

	public UISprite roof;				// 屋根
	public UISprite useHideSprite;		// 乗っている時に隠す画像

	void LateUpdate () {
		roof.spriteName = "swing_" + itemNo + "_2";
		roof.gameObject.SetActive(itemSprite.gameObject.activeSelf);
	}
}
