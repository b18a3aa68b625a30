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

	/// <summary>
	/// Tap on the icon. Under the skill windows it opens the skill unlock; in the select window it
	/// puts the animal in the room or takes it out, or in mixing mode picks it for the pair.
	/// </summary>
	void OnClick () {
		CatSkillUnlockWindow unlock = GetComponentInParent<CatSkillUnlockWindow>();
		if (unlock != null) {
			unlock.OpenUnlockWindow(this);
			return;
		}
		CatSelectWindow select = GetComponentInParent<CatSelectWindow>();
		if (select == null) {
			return;
		}
		if (item == null) {
			// まだ持っていない (売っているどうぶつは買うボタンも出す)
			select.diamondButton.itemType = GetBuyItemType();
			select.cageManager.DispCatOpenDescription(GetOpenDescription(), select.diamondButton.itemType != BuyDiamondButton.ItemType.Max);
		} else if (select.couplingFlag) {
			SelectCoupling(select);
		} else if (useFlag == (int)ORMAccess.UseFlagType.Coupling || useFlag == (int)ORMAccess.UseFlagType.CouplingFinish) {
			select.cageManager.OpenCatOverWindow(!MainManager.Japanese(false) ? "Now mixing." : "ミックス中だよ。");
		} else {
			select.cageManager.ChangeCatAtlas(catManager.catNo, catManager.identityNo, catManager.scale);
		}
	}

	/// <summary> ミックスの二匹に入れる・外す (ミックスできないどうぶつは断る) </summary>
	private void SelectCoupling (CatSelectWindow select) {
		if (select.couplingCatList[0] == this || select.couplingCatList[1] == this) {
			heartSprite.gameObject.SetActive(false);
			select.RemoveCouplingCatArray(this);
			return;
		}
		if (!CheckCoupling()) {
			select.cageManager.OpenCatOverWindow(!MainManager.Japanese(false) ? "Only grown animals with full love can mix." : "ミックスできるのは\n愛情度MAXの大人だけだよ。");
			return;
		}
		if (select.couplingCatList[0] != null && select.couplingCatList[1] != null) {
			return;
		}
		heartSprite.gameObject.SetActive(true);
		select.AddCouplingCatArray(this);
	}

	/// <summary> ミックスできるか: 大人 (大きさ 0 か 100% 以上) で愛情度MAX、ミックス中でない </summary>
	public bool CheckCoupling () {
		if (item == null || mstCat == null || (item.state04 > 0 && item.state04 < 100)) {
			return false;
		}
		if (useFlag == (int)ORMAccess.UseFlagType.Coupling || useFlag == (int)ORMAccess.UseFlagType.CouplingFinish) {
			return false;
		}
		return CatManager.CheckLoveMax(item.state01, item.state02, item.item_id, item.state03, mstCat.need_stroke, mstCat.need_eat);
	}

	/// <summary> 売っているどうぶつ (Cat1 から BuyCatMax 種) の買うアイテム、売っていなければ Max </summary>
	private BuyDiamondButton.ItemType GetBuyItemType () {
		for (BuyDiamondButton.ItemType type = BuyDiamondButton.ItemType.Cat1; type < BuyDiamondButton.ItemType.Cat1 + BuyDiamondWindow.BuyCatMax; type++) {
			if (BuyDiamondButton.itemList[(int)type].addNum == catManager.catNo) {
				return type;
			}
		}
		return BuyDiamondButton.ItemType.Max;
	}

	/// <summary> 持っていないどうぶつの出会い方 </summary>
	private string GetOpenDescription () {
		if (mstCat != null && mstCat.stage_no > 0) {
			return !MainManager.Japanese(false) ? "Clear stage " + mstCat.stage_no + " to meet it." : "ステージ" + mstCat.stage_no + "をクリアすると\n会えるよ。";
		}
		return !MainManager.Japanese(false) ? "Born from a mix." : "ミックスで生まれるよ。";
	}
}
