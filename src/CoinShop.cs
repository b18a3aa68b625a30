/*
 * Builds a vertical list of coin packages from a static table and lets the player exchange diamond
 * points for coins. Start clones a template item once per table entry, fills its labels and hands
 * each clone its entry and a reference back to this shop. BuyCoin takes that entry, checks the
 * saved diamond balance, moves the amounts between the two saved counters, reports the change, and
 * opens either a success or an insufficient-funds window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coin shop.
/// </summary>
public class CoinShop : MonoBehaviour 
{
    /// <summary>
    /// Vertical step between rows in local units; negative so each later entry sits below the
    /// previous one.
    /// </summary>
    private const float DistanceY = -90f;

    /// <summary>
    /// The coin info list.
    /// </summary>
    public static List<DiamondShop.DiamondInfo> coinInfoList = new List<DiamondShop.DiamondInfo>()
    {
        new DiamondShop.DiamondInfo(string.Empty, 12,  string.Empty,  1000, string.Empty, string.Empty, "coin", 0, string.Empty, false),
        new DiamondShop.DiamondInfo(string.Empty, 60,  string.Empty,  5000, string.Empty, string.Empty, "coin", 0, string.Empty, false),
        new DiamondShop.DiamondInfo(string.Empty, 120, string.Empty, 10500, "+5%", "+5%", "coin", 0, string.Empty, false),
        new DiamondShop.DiamondInfo(string.Empty, 360, string.Empty, 33000, "+10%", "+10%", "coin", 0, string.Empty, false),
        new DiamondShop.DiamondInfo(string.Empty, 600, string.Empty, 60000, "+20%", "+20%", "coin", 0, string.Empty, false),
    };

    /// <summary>
    /// The coin shop item base.
    /// </summary>
    public DiamondShopItem CoinShopItemBase;

    /// <summary>
    /// The buy success window.
    /// </summary>
    public MessageWindow buySuccessWindow;

	/// <summary>
	/// ダイヤショップを開くウィンドウ
	/// </summary>
	public MessageWindow diamondShopWindow;

    /// <summary>
    /// The pos.
    /// </summary>
    private Vector3 pos;

    // ダイヤ不足したときのウィンドウ.
    [SerializeField]
    private BuyCheckWindow buyCheckWindow = null;

    public GameObject tapJoyObject;

    /// <summary>
    /// Builds the shop item list.
    /// </summary>
    private void Start()
    {
        DiamondShopItem diamondShopItem = null;

        // The template is activated before cloning so that Instantiate yields active copies; it is
        // hidden again after the loop.
        CoinShopItemBase.gameObject.SetActive(true);

        // 商品リストのインスタンス生成.
        for (int i = 0, max = coinInfoList.Count; i < max; i++)
        {
            // A null entry is skipped but i still advances, so it leaves an empty row slot and a
            // gap in the numbered names.
            if (coinInfoList[i] == null) continue;

            diamondShopItem = Instantiate(CoinShopItemBase);
            diamondShopItem.transform.parent              = CoinShopItemBase.transform.parent;
            diamondShopItem.transform.localScale          = CoinShopItemBase.transform.localScale;
            diamondShopItem.transform.localEulerAngles    = CoinShopItemBase.transform.localEulerAngles;

            pos = CoinShopItemBase.transform.localPosition;
            // For example, the third entry (i = 2) is placed at the template's y minus 180.
            pos.y += DistanceY * i;
            diamondShopItem.transform.localPosition       = pos;

            diamondShopItem.name = "CoinShopItem_" + (i + 1);
            diamondShopItem.index                           = coinInfoList[i].index;
            diamondShopItem.itemSprite.spriteName           = coinInfoList[i].itemSpriteName;
            diamondShopItem.saleSprite.gameObject.SetActive(coinInfoList[i].saleFlag);
            diamondShopItem.addNumLabel.text                = "x" + coinInfoList[i].num;
            diamondShopItem.velueLabel.text                 = coinInfoList[i].valueJP.ToString();
            // Descriptions are picked by country code, while the texts in BuyCoin are picked by
            // MainManager.Japanese.
            diamondShopItem.descriptionLabel.text           = Global.country == "JP" ? coinInfoList[i].descriptionJP : coinInfoList[i].descriptionEN;
            // An entry with an empty description hides its label entirely.
            diamondShopItem.descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(diamondShopItem.descriptionLabel.text));
            diamondShopItem.diamondInfo                     = coinInfoList[i];
            diamondShopItem.coinShop                        = this;
        }

        CoinShopItemBase.gameObject.SetActive(false);

        // The visibility of this object follows entry 5 of DiamondShop.TapjoyAndCARewardList, not
        // anything in this shop.
        tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[5].show);
    }

    /// <summary>
    /// Buy the coin.
    /// </summary>
    /// <param name="diamondInfo"> Diamond info.</param>
    public void BuyCoin(DiamondShop.DiamondInfo diamondInfo)
    {
        // The message is set before the balance check, even though it is only shown on success.
        buySuccessWindow.text = MainManager.Japanese(false) ? "どんぐりと交換しました！" : "Success!";

        // The check uses >=, so a balance exactly equal to the price is accepted and drops to
        // zero.
        if (SaveData.instance.data.diamondPoint >= diamondInfo.valueJP)
        {
            SaveData.instance.data.diamondPoint -= diamondInfo.valueJP;
            SaveData.instance.data.coinNum      += diamondInfo.num;
            buySuccessWindow.openFlag            = true;
            // 購入したデータを送信します.
            BuyDiamondWindow.SendUserItemsData(1, 0, 0, diamondInfo.num, SaveData.instance.data.coinNum - diamondInfo.num,
                SaveData.instance.data.coinNum, diamondInfo.valueJP, SaveData.instance.data.diamondPoint + diamondInfo.valueJP, SaveData.instance.data.diamondPoint);
        }
        else if(buyCheckWindow != null)
        {
            buyCheckWindow.SetCurrencyType(BuyDiamondButton.CurrencyType.Diamond);
            buyCheckWindow.messageWindow.openFlag = true;
        }
    }
}
