/*
 * Sets the message text to a not-enough notice that names the currency, in Japanese or English as
 * chosen by MainManager.Japanese(false).
 */
using UnityEngine;

/// <summary>
/// 通貨が足りない時のウィンドウ
/// </summary>
public class BuyCheckWindow : MonoBehaviour
{
	public MessageWindow messageWindow;

	/// <summary>足りない通貨に合わせて文言を設定する</summary>
	public void SetCurrencyType(BuyDiamondButton.CurrencyType currency)
	{
		bool japanese = MainManager.Japanese(false);
		string name;
		if (currency == BuyDiamondButton.CurrencyType.Diamond)
		{
			name = japanese ? BuyDiamondWindow.cashNameJp : BuyDiamondWindow.cashNameEn;
		}
		else
		{
			// Every currency other than Diamond, including yen and POLKADOT, is named as coins
			// here.
			name = japanese ? BuyDiamondWindow.CoinNameJp : BuyDiamondWindow.CoinNameEn;
		}
		messageWindow.text = japanese ? name + "が足りません。" : "Not enough " + name + ".";
	}
}
