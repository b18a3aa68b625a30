using UnityEngine;

/// <summary>
/// ショップの商品1つ分。タップで買う（持っていればケージに置く）
/// </summary>
public class ShopItem : MonoBehaviour
{
	public BuyDiamondButton.ItemType itemType;
	public BuyDiamondWindow.Category category;
	public UISprite itemSprite;
	public UILabel priceLabel;
	public UILabel descriptionLabel;
	public UILabel addNumLabel;
	/// <summary>持っている印</summary>
	public GameObject haveObject;
	/// <summary>使用中の印</summary>
	public GameObject useObject;
	/// <summary>ロック中の印</summary>
	public GameObject lockObject;
	/// <summary>購入確認ウィンドウ</summary>
	public BuyDiamondWindow buyWindow;
	/// <summary>家具を置き換えるケージ</summary>
	public CageManager cageManager;

	public bool haveFlag;
	public bool useFlag;
	public bool lockFlag;

	private void Start()
	{
		// アイテムパックの表示はShopWindowが設定する
		if (category != BuyDiamondWindow.Category.ItemPack)
		{
			Init();
		}
	}

	private void Update()
	{
		haveObject.SetActive(haveFlag && !useFlag);
		useObject.SetActive(useFlag);
		lockObject.SetActive(lockFlag);
	}

	/// <summary>itemType の商品を表示する</summary>
	public void Init()
	{
		int i = (int)itemType;
		itemSprite.spriteName = BuyDiamondButton.itemList[i].itemSpriteName;
		priceLabel.text = "x" + BuyDiamondButton.itemList[i].itemPrice;
		gameObject.name = BuyDiamondButton.itemList[i].itemSpriteName;
	}

	/// <summary>タップ：持っていればケージに置き、持っていなければ購入確認ウィンドウを開く</summary>
	private void OnClick()
	{
		if (lockFlag || useFlag)
		{
			return;
		}
		if (haveFlag)
		{
			Use();
			return;
		}
		BuyDiamondButton.OpenBuyWindow(buyWindow, itemType, gameObject);
	}

	/// <summary>購入成功：受け取って購入を送信し、家具はケージに置く（どうぶつは ShopWindow.CheckBuyCat で選ぶ）</summary>
	private void BuySuccess()
	{
		BuyDiamondButton.ItemInfo info = BuyDiamondButton.itemList[(int)itemType];
		BuyDiamondWindow.GetItem(category, info.addNum, 1, 0, false);
		int have = SaveData.instance.oRMAccess.GetDataItemList(GetCategoryType(), info.addNum).Count;
		int money = info.currency == BuyDiamondButton.CurrencyType.Diamond ? SaveData.instance.data.diamondPoint : SaveData.instance.data.coinNum;
		BuyDiamondWindow.SendUserItemsData((int)category, info.addNum, 0, 1, have - 1, have, info.itemPrice, money + info.itemPrice, money);
		if (category != BuyDiamondWindow.Category.Cat)
		{
			Use();
		}
	}

	/// <summary>ケージに置く（飾りは番号ごとの場所に、ほかは今置いている物と入れ替える）</summary>
	private void Use()
	{
		int itemId = BuyDiamondButton.itemList[(int)itemType].addNum;
		int oldItemId = itemId;
		if (category != BuyDiamondWindow.Category.Decoration)
		{
			oldItemId = SaveData.instance.oRMAccess.GetDataItemOneId(GetCategoryType(), ORMAccess.UseFlagType.Cage1);
			SaveData.instance.oRMAccess.UpdateDataItem(GetCategoryType(), oldItemId, 0, ORMAccess.UseFlagType.Get);
		}
		SaveData.instance.oRMAccess.UpdateDataItem(GetCategoryType(), itemId, 0, ORMAccess.UseFlagType.Cage1);
		cageManager.ChangeFurnitureSprite(category, itemId, oldItemId);
		GetComponentInParent<ShopWindow>().CreateShopitemList();
	}

	private ORMAccess.CategoryType GetCategoryType()
	{
		return (ORMAccess.CategoryType)((int)category - (int)BuyDiamondWindow.Category.Cat + 1);
	}
}
