using UnityEngine;

/// <summary>
/// ショップのカテゴリータブ
/// </summary>
public class TabItem : MonoBehaviour
{
	public BuyDiamondWindow.Category category;
	public UISprite tabSprite;

	private void Start()
	{
		BuyDiamondWindow.SetTabSprite(tabSprite, category);
	}
}
