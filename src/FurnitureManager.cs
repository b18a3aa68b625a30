/*
 * Shows one furniture item in the room. Start picks which owned item to show, from the visited
 * player's data or from the local item table, and can move the item to its saved position. It then
 * sets the item's sprite and writes the position back. Unowned items get itemNo -1, which hides
 * the sprite and the panel unless always is set. After SetRotate turns rotation on, Update spins
 * the object every frame.
 */
using UnityEngine;

/// <summary> 家具管理 </summary>
public class FurnitureManager : MonoBehaviour {

	public StationaryMove stationaryMove;			// 移動

	public BoxCollider boxCollider;					// コライダー
	public UIPanel panel;							// 取得時の範囲
	public UISprite itemSprite;						// 表示
	public bool always = false;						// 必ず表示
	public bool posUpdateFlag = false;				// データベースにセーブしたxyと位置を更新するかどうか

	// 検索して表示する場合
	public ORMAccess.CategoryType itemType = ORMAccess.CategoryType.Max;
	public int itemNo = 1;
	public bool initFlag = true;					// uNo0を上書きしても良いか
	public Tbl_User_Item useItem = null;			// 保持情報
	public bool colliderSizeAuto = false;			// コライダーの大きさを自動で変更するかどうか

	/// <summary> 回転させる場合 </summary>
	[SerializeField]
	private bool rotFlag = false;					// 回転させるかどうか

	/// <summary> 回転量 </summary>
	[SerializeField]
	private float rotValue = 0;

	/// <summary>
	/// Init must run first because it replaces itemNo with the chosen item's id, or -1 when none is
	/// owned.
	/// </summary>
	void Start () {
		Init();
		ChangeSprite(itemNo);
	}

	/// <summary> 初期化 </summary>
	protected void Init () {
		if (VisitManager.VisitMode) {
			// Decoration keeps the itemNo set in the inspector while visiting.
			if (itemType != ORMAccess.CategoryType.Decoration) {
				VisitManager.Item item = VisitManager.GetItemInfo(itemType);
				itemNo = (item == null) ? -1 : item.id;
				if (item != null && posUpdateFlag) {
					// A value of -9999 in either coordinate leaves the position set in the scene
					// untouched.
					if (item.x != -9999 && item.y != -9999) {
						transform.localPosition = new Vector3(item.x, item.y, transform.localPosition.z);
					}
				}
			}
		} else {

			// An item assigned beforehand is kept. Otherwise the first entry with use_flag 0 is
			// taken, and only if none has it, the first entry whose state05 is Use.
			if (useItem == null) {
				// 飾りは置き場の番号の物だけ
				System.Collections.Generic.List<Tbl_User_Item> items = (itemType == ORMAccess.CategoryType.Decoration) ? SaveData.instance.oRMAccess.GetDataItemList(itemType, itemNo) : SaveData.instance.oRMAccess.GetDataItemList(itemType);
				for (int i = 0, length = items.Count; i < length; i++) {
					if (items[i] == null) {
						continue;
					}
					if (items[i].use_flag == 0) {
						useItem = items[i];
						break;
					}
				}

				if (useItem == null) {
					for (int i = 0, length = items.Count; i < length; i++) {
						if (items[i] == null) {
							continue;
						}
						if (items[i].state05 == (int)ORMAccess.State05Type.Use) {
							useItem = items[i];
							break;
						}
					}
				}
			}

			itemNo = (useItem == null) ? -1 : useItem.item_id;
			if (useItem != null && posUpdateFlag) {
				if (useItem.state05 == (int)ORMAccess.State05Type.Buy || useItem.state05 == (int)ORMAccess.State05Type.Use) {
					UpdatePositionFromDatabase();
				}
			}
		}

		if (stationaryMove != null) {
			stationaryMove.InitWall();
			stationaryMove.CheckCollisionWall();
		}
	}

	public void UpdatePositionFromDatabase() {
		if (useItem != null) {
			// state01 and state02 hold the saved x and y, and z stays as placed.
			transform.localPosition = new Vector3(useItem.state01, useItem.state02, transform.localPosition.z);
		}
	}

	void Update () {
		UpdateRotate();
	}

	/// <summary> 画像変更 </summary>
	public void ChangeSprite(int itemNo) {
		// With always set, both -1 and 0 become 1, so the item is shown even when it is not owned.
		if (always && itemNo <= 0) {
			itemNo = 1;
		}
		this.itemNo = itemNo;
		itemSprite.gameObject.SetActive(itemNo != -1);
		itemSprite.spriteName = BuyDiamondWindow.GetItemSpriteName((BuyDiamondWindow.Category) ((int) itemType - 1 + (int) BuyDiamondWindow.Category.Cat), itemNo);
		if (panel != null) {
			panel.gameObject.SetActive(itemSprite.gameObject.activeSelf);
		}
		itemSprite.MakePixelPerfect ();
		// This runs after MakePixelPerfect, so the collider takes the sprite's native size.
		if (boxCollider != null && colliderSizeAuto) {
			boxCollider.size = new Vector3(itemSprite.width, itemSprite.height, boxCollider.size.z);
		}
		if (stationaryMove != null) {
			stationaryMove.InitWallReset ();
		}
		UpdatePositionDatabase ();
	}

	/// <summary> 位置更新 </summary>
	public void UpdatePositionDatabase() {
		// In visit mode nothing is written to the local save.
		if ( ! posUpdateFlag || VisitManager.VisitMode) {
			return;
		}
		SaveData.instance.oRMAccess.UpdatePosition(itemType, itemNo, 0, transform.localPosition, ORMAccess.State05Type.Use);
	}

	private void UpdateRotate() {
		if (! rotFlag) {
			return;
		}
		// Adds rotValue degrees about z each frame, so the spin speed follows the frame rate.
		gameObject.transform.localEulerAngles += Vector3.forward * rotValue;
	}

	public void SetRotate(bool rotFlag, float rotValue) {
		this.rotFlag = rotFlag;
		this.rotValue = rotValue;
	}
}
