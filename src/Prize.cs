/*
 * On Start, shows the prize in roulette_list: its sprite through BuyDiamondWindow.SetSpriteName
 * and its count in the form "x3". With no roulette_list the widgets are left as they are.
 */
using UnityEngine;

/// <summary>
/// ホイールルーレットの報酬1つ。roulette_list の景品の画像と数を出す
/// </summary>
public class Prize : MonoBehaviour
{
	public WheelGame.Roulette roulette_list;
	public UISprite itemSprite;
	public UILabel numLabel;

	void Start()
	{
		if (roulette_list == null)
		{
			return;
		}
		BuyDiamondWindow.SetSpriteName(itemSprite, (BuyDiamondWindow.Category)roulette_list.e_cat, roulette_list.e_id);
		numLabel.text = "x" + roulette_list.e_vol;
	}
}
