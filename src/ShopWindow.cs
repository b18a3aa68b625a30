/*
 * Builds and lays out a shop's item grid and its category tabs, and marks each item as owned, in
 * use or locked from saved user items and player levels. CreateShopitemList clones the template
 * item, possession and tab objects, reusing items already in shopItemList, and sets the create
 * flag so Start and OnEnable build only once. OnEnable lays items out again, optionally with an
 * item pack. SetTabOpen scrolls the tab strip so the chosen tab sits first, then rebuilds the list
 * for that category, or first routes through a feeling check window that calls the parameterless
 * overload back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopWindow : MonoBehaviour
{
	public MessageWindow messageWindow;

	public ShopItem shopItemBase;
	public ShopItem itemPack;
	public PossessionItem possessionItemBase;
	public TabItem tabItemBase;
	public GameObject tabItemObject;
	public UIPanel draggablePanel;
	public UIPanel tabDraggablePanel;
	public UIScrollView tabScrollView;

	public MessageWindow buySuccessWindow;

	public UILabel haveItemLabel;
	public UISprite haveItemSprite;

	// For Furniture
	const float itemDistanceY = 210f;
	const float itemDistanceX = 199f;
	const float possessionDistanceX = 90f;
	const float tabDistanceX = 104f;
	public BuyDiamondWindow.Category baseCategory = BuyDiamondWindow.Category.None;
	public List<BuyDiamondButton.ItemType> itemTypeList = new List<BuyDiamondButton.ItemType>();
	public List<BuyDiamondWindow.Category> tabCategoryList = new List<BuyDiamondWindow.Category>();
	public List<ShopItem> shopItemList = new List<ShopItem>();
	public List<TabItem> tabItemList = new List<TabItem>();

	public bool nonTab = false;

	bool create = false;
	Vector3 pos;

	bool initFurnitureDressUp = false;
	bool initTabScrollView = false;
	Vector2 tabPanelClipOffsetDefault;
	Vector3 tabPanelPosDefault;

	/// <summary>
	/// Category held while the feeling check window is open, then used by the parameterless
	/// SetTabOpen.
	/// </summary>
	BuyDiamondWindow.Category tabOpenCategory;
	[SerializeField]
	FeelingCheckWindow feelingCheckWindow;

	void Awake()
	{

	}
	
	// Use this for initialization
	void Start ()
	{
		if( !create ){
			CreateShopitemList();
		}
	}

	void OnEnable ()
	{
		if( !create ){
			CreateShopitemList();
		}

		if( haveItemLabel != null ){
			// Label text follows the language setting on every enable, not only on the first
			// build.
			haveItemLabel.text = MainManager.instance.GetLanguageIsJapanese(false) == false ? "Inventory" : "アイテム所持数";
		}

		if( haveItemSprite != null ){
			haveItemSprite.spriteName = MainManager.instance.GetLanguageIsJapanese(false) == false ? "tx_item" : "tx_item_jp";
		}

		// A null tab template is taken as the single-column layout, where the optional item pack
		// is placed here.
		if( tabItemBase == null ){
			// Dress
			if( DiamondShop.ItemPackFlag && itemPack != null ){
				itemPack.category = BuyDiamondWindow.Category.ItemPack;
				itemPack.descriptionLabel.text = MainManager.instance.GetLanguageIsJapanese(false) == false ? DiamondShop.ItemPackDesEn : DiamondShop.ItemPackDesJp;
				itemPack.addNumLabel.text = "x" + DiamondShop.ItemPackNum;
				// The currency symbol is chosen with a different language check argument than the
				// other texts.
				itemPack.priceLabel.text = MainManager.instance.GetLanguageIsJapanese(true) == false ? "＄" + DiamondShop.ItemPackPriceEn : "￥" + DiamondShop.ItemPackPriceJp;
				itemPack.gameObject.SetActive(true);
				if( DiamondShop.ItemPackTopFlag ){
					// Position Ajust
					pos = shopItemBase.transform.localPosition;
					itemPack.transform.localPosition = pos;
					// The pack takes the template's top slot and each item moves one row down, so
					// item i ends at template y minus (i+1)*210.
					for( int i = 0, max = shopItemList.Count; i < max; i++ ){
						if( shopItemList[i] != null ){
							pos.y -= itemDistanceY;
							shopItemList[i].transform.localPosition = pos;
						}
					}
				} else {
					// SetShopItemPosition leaves pos one row below the last item, so the pack goes
					// at the bottom.
					SetShopItemPosition();
					itemPack.transform.localPosition = pos;
				}
			} else {
				if( itemPack != null ){
					itemPack.gameObject.SetActive(false);
				}
				SetShopItemPosition();
			}
		}
	}

	/// <summary>
	/// Stacks items in one column, 210 apart in y and with no x offset, and leaves pos one row past
	/// the last non-null item.
	/// </summary>
	void SetShopItemPosition()
	{
		pos = shopItemBase.transform.localPosition;
		for( int i = 0, max = shopItemList.Count; i < max; i++ ){
			if( shopItemList[i] != null ){
				shopItemList[i].transform.localPosition = pos;
				pos.y -= itemDistanceY;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void CreateShopitemList()
	{
		InitFurnitureDressUp();
		InitTabScrollView();

		ShopItem item = null;
		PossessionItem possessionItem = null;
		TabItem tabItem;

		// Open Object
		shopItemBase.gameObject.SetActive(true);
		if( possessionItemBase != null ){
			possessionItemBase.gameObject.SetActive(true);
		}
		if( tabItemBase != null ){
			tabItemBase.gameObject.SetActive(true);
		}

		// カテゴリーからアイテムリストを生成
		int j, max2;
		// Max means the category gives no item range, so the serialized itemTypeList is kept as it
		// is.
		BuyDiamondButton.ItemType firstItemType = BuyDiamondWindow.GetItemType(baseCategory);
		if( firstItemType != BuyDiamondButton.ItemType.Max ){
			int itemNum = BuyDiamondWindow.GetItemNum(baseCategory);
			if( itemNum > 0 ){
				itemTypeList.Clear();
				for( j = 0; j < itemNum; j++ ){
					// Relies on the category's item types being consecutive enum values; for
					// example three items from type T give T, T+1, T+2.
					itemTypeList.Add( firstItemType + j );
				}
			}
		}

		bool lockFlag = false;
		for( int i = 0, max = itemTypeList.Count; i < max; i++ ){
			// A new clone is made only when no item exists yet at index i; otherwise the existing
			// one is reused and reinitialised.
			if( shopItemList.Count < i+1 ){
				item = (ShopItem) Instantiate(shopItemBase);
				item.transform.parent = shopItemBase.transform.parent;
				item.transform.localScale = shopItemBase.transform.localScale;
				item.transform.localEulerAngles = shopItemBase.transform.localEulerAngles;
				item.itemType = itemTypeList[i];
				pos = shopItemBase.transform.localPosition;
				// Two-column grid: for i=3 the item shifts 199 right (odd index) and 210 down (3/2
				// = 1 row).
				if( i%2 == 1 ){
					pos.x += itemDistanceX;
				}
				pos.y -= (i/2 * itemDistanceY);
				item.transform.localPosition = pos;
				item.gameObject.SetActive(true);
				shopItemList.Add(item);

				/* リストの作成 */
				if( possessionItemBase != null ){
					possessionItem = (PossessionItem) Instantiate(possessionItemBase);
					possessionItem.transform.parent = possessionItemBase.transform.parent;
					possessionItem.transform.localScale = possessionItemBase.transform.localScale;
					possessionItem.transform.localEulerAngles = possessionItemBase.transform.localEulerAngles;
					possessionItem.itemType = itemTypeList[i];
					pos = possessionItemBase.transform.localPosition;
					// Possession icons run in a single row, 90 apart per index.
					pos.x += (i * possessionDistanceX);
					possessionItem.transform.localPosition = pos;
					possessionItem.gameObject.SetActive(true);
				}
			} else {
				item = shopItemList[i];
				item.itemType = itemTypeList[i];
				shopItemList[i].category = baseCategory;
				shopItemList[i].Init();
			}
			shopItemList[i].gameObject.SetActive(true);
			// lockFlag is passed by reference, so its value after one item carries into the check
			// for the next.
			CheckHaveItem(item, ref lockFlag);
		}

		// 使わないアイテムを隠す
		for( j = 1, max2 = shopItemList.Count-itemTypeList.Count; j <= max2; j++ ){
			if( shopItemList != null && (shopItemList.Count-j >= 0 && shopItemList.Count > shopItemList.Count-j) && shopItemList[shopItemList.Count-j] != null ){
				shopItemList[shopItemList.Count-j].gameObject.SetActive(false);
			}
		}
		// 作成したアイテムのカテゴリーからタブを開く
		if( !nonTab ){
			// Tabを生成
			if( !create ){
				// Tabs are cloned only on the first build, and later builds only recolour them.
				for( int k = 0, max3 = tabCategoryList.Count; k < max3; k++ ){
					if( tabItemBase != null ){
						tabItem = (TabItem) Instantiate(tabItemBase);
						tabItem.transform.parent = tabItemBase.transform.parent;
						tabItem.transform.localScale = tabItemBase.transform.localScale;
						tabItem.transform.localEulerAngles = tabItemBase.transform.localEulerAngles;
						tabItem.category = tabCategoryList[k];
						pos = tabItemBase.transform.localPosition;
						pos.x += (k * tabDistanceX);
						tabItem.transform.localPosition = pos;
						tabItem.gameObject.SetActive(true);
						tabItemList.Add(tabItem);
					}
				}
			}
			// グレー色かどうか
			for( int i = 0, max = tabItemList.Count; i < max; i++ ){
				if( tabItemList[i] != null ){
					if( tabItemList[i].category != baseCategory ){
						tabItemList[i].tabSprite.color = Color.gray;
					} else {
						tabItemList[i].tabSprite.color = Color.white;
					}
				}
			}
		} else {
			if( tabItemObject != null ){
				tabItemObject.SetActive( false );
			}
			if( draggablePanel != null ){
				// Without tabs, the item panel's clip region is replaced by a fixed region.
				draggablePanel.baseClipRegion = new Vector4( 0f, 5f, 360, 420 );
			}
		}

		// Close Object
		shopItemBase.gameObject.SetActive(false);
		if( possessionItemBase != null ){
			possessionItemBase.gameObject.SetActive(false);
		}
		if( tabItemBase != null ){
			tabItemBase.gameObject.SetActive(false);
		}

		// Marks the build done, so Start, OnEnable and SetTabOpen do not start another first
		// build.
		create = true;
	}

	void CheckHaveItem( ShopItem shopItemCopy, ref bool lockFlag )
	{
		List<Tbl_User_Item> dataList = null;

		if( baseCategory != BuyDiamondWindow.Category.None ){
			// Maps the shop category to the save data category by offset from Cat, so Cat becomes
			// 1 and the next enum value 2.
			dataList = SaveData.instance.oRMAccess.GetDataItemList((ORMAccess.CategoryType)((int)baseCategory-(int)BuyDiamondWindow.Category.Cat+1));
		}
		shopItemCopy.category = baseCategory;

		shopItemCopy.haveFlag = false;
		shopItemCopy.useFlag = false;
		shopItemCopy.lockFlag = false;
		if( dataList != null ){
			// キャット解放条件チェック
			if( shopItemCopy.category == BuyDiamondWindow.Category.Cat ){
				// Cats reset the carried lock, then lock again below the required player level or
				// training level, where a level of 0 or less means no requirement.
				lockFlag = false;

				// 解放レベル
				if( SaveData.instance.data.level < BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockLevel && BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockLevel > 0 ){
					lockFlag = true;
				}
				// トレーニング解放レベル( 一部キャットのみ )
				if( TrainingLevelManager.ChangeLevelNum() < BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockTrainingLevel && BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockTrainingLevel > 0 ){
					lockFlag = true;
				}
			}
			shopItemCopy.lockFlag = lockFlag;

			// all注意
			for( int j = 0, max2 = dataList.Count; j < max2; j++ ){
				// An owned item is found by matching the save record's item_id against the addNum
				// of the item's entry.
				if( dataList[j] != null && dataList[j].item_id == BuyDiamondButton.itemList[(int)shopItemCopy.itemType].addNum ){
					// 持っているアイテム
					shopItemCopy.haveFlag = true;
					shopItemCopy.lockFlag = false;
					// A use_flag of 0 is taken as the item being in use.
					if( dataList[j].use_flag == 0 ){
						// 使用中のアイテム
						shopItemCopy.useFlag = true;
					}
					break;
				}
			}
			// An unowned item outside Decoration sets the carried flag, so for categories other
			// than Cat the next item starts locked unless it is owned.
			if( !shopItemCopy.haveFlag && shopItemCopy.category != BuyDiamondWindow.Category.Decoration ){
				lockFlag = true;
			}
		}
	}

	void OpenBuySuccessWindow()
	{
		buySuccessWindow.text = MainManager.instance.GetLanguageIsJapanese(false) == false ? "Success!" : "購入しました！";
		buySuccessWindow.Open();
	}

	void CheckBuyCat()
	{
		if( baseCategory == BuyDiamondWindow.Category.Cat ){
			CatSelectWindow.CatSelectOpenFlag = true;
			// Reloads the current scene with the cat select flag set.
			SceneManager2.instance.Load(Application.loadedLevelName);
		}
	}

	/// <summary>
	/// Only records that it has run; it sets no other state.
	/// </summary>
	void InitFurnitureDressUp()
	{
		if( initFurnitureDressUp ){
			return;
		}
		initFurnitureDressUp = true;
	}

	/// <summary>
	/// Runs once; outside the dress-up scene it moves the tab panel first, then stores the
	/// resulting clip offset and position as the baseline for SetTabOpen.
	/// </summary>
	void InitTabScrollView()
	{
		if( initTabScrollView ){
			return;
		}
		initTabScrollView = true;

		// Tab offset
		if( tabDraggablePanel != null ){
			if( !CageManager.DressUpScene ){
				tabDraggablePanel.clipOffset = new Vector2(18, tabDraggablePanel.clipOffset.y);
				tabDraggablePanel.transform.localPosition = new Vector3(-12, 380, 0);
			}
			tabPanelClipOffsetDefault = tabDraggablePanel.clipOffset;
			tabPanelPosDefault = tabDraggablePanel.transform.localPosition;
		}
	}

	public void SetTabOpen()
	{
		SetTabOpen( tabOpenCategory, true );
	}

	public void SetTabOpen( BuyDiamondWindow.Category category, bool shopOpen )
	{
		if( !create ){
			CreateShopitemList();
		}

		// Taken from the first tab when that tab is not null; otherwise it stays zero.
		Vector3 displayTop = Vector3.zero;
		// ページめくりをわかりやすくするための措置
		for( int j = 0, max = tabItemList.Count; j < max; j++ ){
			if( tabItemList[j] != null ){
				if( j == 0 ){
					displayTop = tabItemList[j].transform.localPosition;
				}
				if( tabItemList[j].category == category ){
					if( shopOpen ){
						// For the tab at index 3 with 104 spacing the offset is 312 in x, so the
						// clip shifts +312 and the panel -312, keeping both in step and the chosen
						// tab at the start of the strip.
						Vector3 resetVec = tabItemList[j].transform.localPosition - displayTop;
						if( tabDraggablePanel != null ){
							tabDraggablePanel.clipOffset = tabPanelClipOffsetDefault + (Vector2) resetVec;
							tabDraggablePanel.transform.localPosition = tabPanelPosDefault - resetVec;
						}
						baseCategory = category;
						CreateShopitemList();

						if( messageWindow != null ){
							messageWindow.Open();
						}
					} else {
						// The category is kept so that the feeling check window, given this shop,
						// can later call SetTabOpen() to finish opening it.
						tabOpenCategory = category;
						if( feelingCheckWindow != null ){
							feelingCheckWindow.furnitureShopWindow = this;
							feelingCheckWindow.OpenWindow();
						}
					}
					break;
				}
			}
		}
	}
}
