using UnityEngine;

/// <summary>
/// ショップの商品1つ分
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
		gameObject.name = BuyDiamondButton.itemList[i].titleEN;
	}
}
