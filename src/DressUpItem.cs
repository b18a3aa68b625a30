using UnityEngine;

/// <summary> 着せ替えウィンドウの1項目。タップで着る・脱ぐ </summary>
public class DressUpItem : MonoBehaviour
{
	public int itemNo;				// 衣装の番号
	public UISprite itemSprite;		// 衣装の画像 (持っていなければ黒)
	public UILabel numLabel;		// 持っている数
	public UISprite checkSprite;	// 着ている

	void OnClick()
	{
		GetComponentInParent<DressUpWindow>().UseItem(itemNo);
	}
}
