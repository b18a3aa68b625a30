/*
 * Holds shop, ad and tuning settings as public static fields, which the static constructor fills
 * from a JSON text resource whose keys are field names. The nested classes give the shape of pack
 * entries and of object-valued settings. A field with no key in the JSON keeps its default: zero,
 * false, null or the initializer shown here. LoadProductInfo can be called again to reload the
 * values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;

/// <summary>
/// ショップと広告の設定。値は Resources/DiamondShop.json（キーはフィールド名）から読む
/// </summary>
public class DiamondShop
{
	// 商品（ダイヤ・コインのパック）
	public class DiamondInfo
	{
		public int index;
		public int valueJP;				// 値段
		public int num;					// もらえる数
		public string descriptionJP;
		public string descriptionEN;
		public string itemSpriteName;
		public bool saleFlag;

		public DiamondInfo(string productId, int valueJP, string valueEN, int num, string descriptionJP, string descriptionEN,
		                   string itemSpriteName, int index, string productName, bool saleFlag)
		{
			this.valueJP = valueJP;
			this.num = num;
			this.descriptionJP = descriptionJP;
			this.descriptionEN = descriptionEN;
			this.itemSpriteName = itemSpriteName;
			this.index = index;
			this.saleFlag = saleFlag;
		}
	}

	/// <summary>
	/// Shape of FeelingExpAndCoin, filled from a JSON object with exp and coin members.
	/// </summary>
	public class ExpAndCoin
	{
		public int exp;
		public int coin;
	}

	// Tapjoy・CAのリワードボタン
	public class TapjoyAndCAReward
	{
		/// <summary>
		/// One element of the TapjoyAndCARewardList array in the JSON.
		/// </summary>
		public bool show;
	}

	// 広告
	public static int AdDispStage;				// このステージ数から広告を出す
	public static bool AdUserCheck;
	public static bool BannerDisp;
	public static bool UnityAdsActive;
	public static List<TapjoyAndCAReward> TapjoyAndCARewardList = new List<TapjoyAndCAReward>();

	// 無料プレイ・無料なで（時間は秒）
	public static bool FreeStage;
	public static int FreeStagePrice;
	public static bool FreeStagePriceTypeDiamond;
	public static int FreeStageTime;
	public static bool FreeStroke;
	public static int FreeStrokePrice;
	public static bool FreeStrokePriceTypeDiamond;
	public static int FreeStrokeTime;
	public static bool HeartSale;

	// アイテムパック
	public static bool ItemPackFlag;
	public static bool ItemPackTopFlag;
	public static string ItemPackNum;
	public static string ItemPackDesJp;
	public static string ItemPackDesEn;
	public static string ItemPackPriceJp;
	public static string ItemPackPriceEn;

	// どうぶつ・特訓
	public static int MedicinePrice;
	public static bool MedicinePriceTypeDiamond;
	public static bool RecoveryStaminaFlag;
	public static int RecoveryStaminaNum;
	public static float StaminaPlusSec;
	public static bool StrokeCoinFlag;
	public static int DressUpUnlockLevel;
	public static ExpAndCoin FeelingExpAndCoin = new ExpAndCoin();

	// その他
	public static int CreatesStageAddHaertNum;
	public static bool FacebookFlag;
	public static bool FirstDefaultSceneFlag;
	public static string ResultSocialURL;
	public static string ResultSocialURLiOS;

	/// <summary>
	/// Runs before the first use of any static member, so readers always see the loaded values.
	/// </summary>
	static DiamondShop()
	{
		LoadProductInfo();
	}

	// 設定を読み込む
	public static void LoadProductInfo()
	{
		TextAsset text = Resources.Load<TextAsset>("DiamondShop");
		// With no resource, nothing is set and the fields keep their defaults.
		if (text == null) return;

		JsonData json = JsonMapper.ToObject(text.text);
		foreach (string key in json.Keys) {
			// Each top-level key is matched by exact name to a public static field of this class.
			FieldInfo field = typeof(DiamondShop).GetField(key, BindingFlags.Public | BindingFlags.Static);
			JsonData value = json[key];
			// Objects and arrays are turned back into JSON and mapped to the field's type, such as
			// a reward array into TapjoyAndCARewardList. Plain values are converted from their
			// text, so a number 3 under AdDispStage becomes int 3.
			field.SetValue(null, value.IsObject || value.IsArray
				? JsonMapper.ToObject(value.ToJson(), field.FieldType)
				: Convert.ChangeType(value.ToString(), field.FieldType, CultureInfo.InvariantCulture));
		}
	}
}
