/*
 * Loads the purchasable item table from the ItemList text resource into a static list indexed by
 * ItemType. Opening a purchase window fills in one entry's title, price and currency and puts the
 * buyer's BuySuccess first among the success callbacks. When BuySuccess runs, it grants the item
 * according to its category. GetPrice and GetItemPossession read the same table, plus the save
 * data, for display.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 購入ボタン。買えるアイテムの一覧 itemList は Resources/ItemList.json（ItemType の順）
/// </summary>
public class BuyDiamondButton : MonoBehaviour
{
	// 通貨
	public enum CurrencyType
	{
		Diamond,
		Coin,
		/// <summary>
		/// COIN has the same value as Coin, so the two names compare equal.
		/// </summary>
		COIN = Coin,
		yen,		// 課金
		POLKADOT
	}

	// 買えるアイテム（itemList の番号）
	public enum ItemType
	{
		Heart,
		LifeLimitPlus,
		ContinueTicket,
		EventContinueTicket,
		Hammer,
		Rainbow,
		Bomb,
		Cross,
		MovePlus,
		Shuffle,
		StageUnlock,
		DifficultStageUnlock,
		SkillUnlock,
		CouplingShortening,
		WheelGameReStartOne,
		WheelGameSlow,
		DressCapacity,
		BabyCapacity,
		/// <summary>
		/// The explicit values pin each entry's position in itemList, so the JSON rows must follow
		/// this order for itemList[(int)type] to match.
		/// </summary>
		TrainingStamina = 18,		// スタミナ回復
		CollectionGacha = 19,		// コレクションガチャ
		DressUpGacha,
		StageFree = 21,				// 無料プレイ
		StrokeFree = 22,			// 無料なで
		Diamond,					// ダイヤ（課金）
		Diamond_2,
		Diamond_3,
		Diamond_4,
		Diamond_5,
		Diamond_6,
		DiseaseMedicine = 29,		// おくすり
		/// <summary>
		/// Values from 30 up to just before Cat1 (41) are all capacity entries, and
		/// GetItemPossession reports the current capacity for every one of them.
		/// </summary>
		CatCapacity = 30,			// どうぶつ枠 (30 + 今の枠 - 1、枠11まで)
		// 家具はカテゴリーごとに BuyDiamondWindow.GetItemNum の数だけ続く
		Cat1 = 41,
		Bed1 = Cat1 + 4,
		Bowl1 = Bed1 + 15,
		Pool1 = Bowl1 + 13,
		Ground1 = Pool1 + 11,
		Toy1 = Ground1 + 3,
		Food1 = Toy1 + 5,
		BackGround1 = Food1 + 9,
		Fence1 = BackGround1 + 3,
		Hurdle1 = Fence1 + 4,
		Decoration1 = Hurdle1 + 5,
		Wheel1 = Decoration1 + 12,
		Slide1 = Wheel1 + 21,
		Swing1 = Slide1 + 14,
		/// <summary>
		/// Max works out to 160 + 5 = 165. CatIcon uses it to mean that an animal is not sold.
		/// </summary>
		Max = Swing1 + 5
	}

	public class ItemInfo
	{
		public int category;			// BuyDiamondWindow.Category
		public string titleJP;
		public string titleEN;
		public string itemSpriteName;
		public int itemPrice;
		public CurrencyType currency;
		/// <summary>
		/// For animal and furniture categories this holds the item id, not a count.
		/// </summary>
		public int addNum;				// もらえる数（どうぶつ・家具はアイテム番号）
		public int unlockLevel;
		public int unlockTrainingLevel;
	}

	/// <summary>
	/// Parsed once, when the class is first used; a missing resource or malformed JSON fails at
	/// that point.
	/// </summary>
	public static List<ItemInfo> itemList = JsonMapper.ToObject<List<ItemInfo>>(Resources.Load<TextAsset>("ItemList").text);

	public ItemType itemType;
	public BuyDiamondWindow buyWindow;	// 購入確認ウィンドウ

	/// <summary>このボタンのアイテムで購入確認ウィンドウを開く</summary>
	public void OpenBuyWindow()
	{
		OpenBuyWindow(buyWindow, itemType, gameObject);
	}

	/// <summary>アイテムの名前と値段で購入確認ウィンドウを開く。購入成功で buyer の BuySuccess を呼ぶ</summary>
	public static void OpenBuyWindow(BuyDiamondWindow buyWindow, ItemType itemType, GameObject buyer)
	{
		// The enum value is the list index, so a type past the end of the table throws.
		ItemInfo info = itemList[(int)itemType];
		buyWindow.titleJp = buyWindow.textJp = info.titleJP;
		buyWindow.titleEn = buyWindow.textEn = info.titleEN;
		buyWindow.itemPrise = info.itemPrice;
		buyWindow.currency = info.currency;
		// Dropping any earlier BuySuccess entry before inserting leaves exactly one, at the front,
		// pointing at the buyer that opened the window last.
		buyWindow.buySccessMethodList.RemoveAll(m => m.methodName == "BuySuccess");
		buyWindow.buySccessMethodList.Insert(0, new CallMethod(buyer, "BuySuccess"));
		buyWindow.Open();
	}

	/// <summary>購入成功：アイテムを渡す</summary>
	private void BuySuccess()
	{
		ItemInfo info = itemList[(int)itemType];
		BuyDiamondWindow.Category category = (BuyDiamondWindow.Category)info.category;
		// Capacity purchases add addNum straight to the save data and save at once.
		if (category == BuyDiamondWindow.Category.CatCapacity) {
			SaveData.instance.data.catCapacityCurrent += info.addNum;
			SaveData.instance.Save();
		} else if (category == BuyDiamondWindow.Category.BabyCatCapacity) {
			SaveData.instance.data.babyCatCapacityCurrent += info.addNum;
			SaveData.instance.Save();
		} else if (category == BuyDiamondWindow.Category.Cat) {
			// どうぶつは通信して手に入れる: 結果は CatSelectWindow.SetUseFlag が出す (GetItem の送信は通信中なので重ならない)
			FindObjectOfType<CageManager>().CatOpenCommunication(info.addNum, 0, 0);
			BuyDiamondWindow.GetItem(category, info.addNum, 1, 0, false);
		} else if (category >= BuyDiamondWindow.Category.Cat && category <= BuyDiamondWindow.Category.Swing) {
			BuyDiamondWindow.GetItem(category, info.addNum, 1);
		} else if (category == BuyDiamondWindow.Category.StageUnlock || category == BuyDiamondWindow.Category.DifficultStageUnlock) {
			// 星1つを最初のステージから、星のあるステージの次の addNum ステージまで
			WorldManager.Mode mode = category == BuyDiamondWindow.Category.StageUnlock ? WorldManager.Mode.Normal : WorldManager.Mode.Difficult;
			// With 12 starred normal stages and an addNum of 3, GetItem receives 1 and 15.
			BuyDiamondWindow.GetItem(category, 1, WorldManager.GetStageStars(mode).Count + info.addNum);
		} else {
			// Every other category passes item id 0, with addNum as the count.
			BuyDiamondWindow.GetItem(category, 0, info.addNum);
		}
	}

	public static string GetPrice(ItemType type)
	{
		return itemList[(int)type].itemPrice.ToString();
	}

	// 持っている数
	public static string GetItemPossession(ItemType type)
	{
		SaveData.Data data = SaveData.instance.data;
		switch (type) {
		case ItemType.Heart: return data.chancePoint.ToString();
		case ItemType.LifeLimitPlus: return data.addChance.ToString();
		case ItemType.ContinueTicket: return data.continuePoint.ToString();
		case ItemType.EventContinueTicket: return data.eventContinueTicket.ToString();
		case ItemType.Hammer: return data.hammerPoint.ToString();
		case ItemType.Rainbow: return data.rainbowPoint.ToString();
		case ItemType.Bomb: return data.bombPoint.ToString();
		case ItemType.Cross: return data.crossPoint.ToString();
		case ItemType.MovePlus: return data.movePlus.ToString();
		case ItemType.Shuffle: return data.shuffleNum.ToString();
		case ItemType.WheelGameReStartOne: return data.wheelGameReStartOne.ToString();
		case ItemType.WheelGameSlow: return data.wheelGameSlow.ToString();
		case ItemType.DressCapacity: return data.dressCapacity.ToString();
		case ItemType.BabyCapacity: return data.babyCatCapacityCurrent.ToString();
		case ItemType.TrainingStamina: return SaveData.instance.TrainingStamina.ToString();
		case ItemType.Diamond:
		case ItemType.Diamond_2:
		case ItemType.Diamond_3:
		case ItemType.Diamond_4:
		case ItemType.Diamond_5:
		case ItemType.Diamond_6: return data.diamondPoint.ToString();
		}
		if (type >= ItemType.CatCapacity && type < ItemType.Cat1) {
			return data.catCapacityCurrent.ToString();
		}

		// どうぶつ・家具（Cat(41)～Swing(54)）は持っている数
		ItemInfo info = itemList[(int)type];
		if (info.category >= (int)BuyDiamondWindow.Category.Cat && info.category <= (int)BuyDiamondWindow.Category.Swing) {
			// The ORM category is offset so that Cat maps to 1, and the result is the number of
			// owned records with that item id.
			return SaveData.instance.oRMAccess.GetDataItemList((ORMAccess.CategoryType)(info.category - (int)BuyDiamondWindow.Category.Cat + 1), info.addNum).Count.ToString();
		}
		// Anything not matched above reports "0".
		return "0";
	}
}
