using UnityEngine;

/// <summary>
/// ショップのカテゴリータブ。タップでそのカテゴリーの商品を並べる
/// </summary>
public class TabItem : MonoBehaviour
{
	public BuyDiamondWindow.Category category;
	public UISprite tabSprite;

	private void Start()
	{
		BuyDiamondWindow.SetTabSprite(tabSprite, category);
		gameObject.name = category.ToString();
	}

	private void OnClick()
	{
		GetComponentInParent<ShopWindow>().SetTabOpen(category, true);
	}
}
