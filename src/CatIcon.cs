using UnityEngine;

/// <summary>
/// One animal in the select windows: its figure (catManager, an icon-only CatManager), its owned
/// record and master row, and the marks over it (in the cage, mixing, baby, full love, locked).
/// </summary>
public class CatIcon : MonoBehaviour
{
	public CatManager catManager;		// 表示する猫ちゃん
	public Tbl_User_Item item;			// 所持データ (持っていなければ null)
	public Mst_Cat mstCat;				// マスタデータ
	public int useFlag;					// 所持データの use_flag
	public UISprite iconSprite;			// 猫ちゃんの画像
	public UILabel nameLabel;			// 名前
	public UISprite checkSprite;		// ケージに出している
	public UISprite heartSprite;		// ミックス中
	public UISprite babySprite;			// 子ども
	public UISprite loveSprite;			// 愛情度MAX
	public UISprite lockSprite;			// まだ持っていない
	public UILabel loveMaxLabel;
	public UISprite loveMeterSprite;	// 愛情度
}
