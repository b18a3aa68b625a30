/*
 * One row of the shop list. A tap hands its pack data to the coin shop's purchase method, which
 * gets the result.
 */
using UnityEngine;

/// <summary>
/// ショップの商品1行（コインショップでは CoinShop が作る）
/// </summary>
public class DiamondShopItem : MonoBehaviour
{
	public int index;
	public UISprite itemSprite;
	public UISprite saleSprite;
	public UILabel addNumLabel;
	public UILabel velueLabel;
	public UILabel descriptionLabel;
	public DiamondShop.DiamondInfo diamondInfo;
	public CoinShop coinShop;

	/// <summary>タップされたらこの商品を買う</summary>
	private void OnClick()
	{
		coinShop.BuyCoin(diamondInfo);
	}
}
