using UnityEngine;

/// <summary>
/// The food bowl. ClickBowl fills it with foodMax servings; each animal that starts eating takes
/// one (EatFood), and animals only eat while some is left (CanEat).
/// </summary>
public class BowlManager : FurnitureManager {

	public CageManager cageManager;
	public UISprite foodSprite;			// ごはん
	public int foodMax = 5;				// いっぱいにした時の食べられる回数

	private int foodNum;				// 残りの回数
	private int foodNo = 1;				// ごはんの種類

	void Awake () {
		ChangeFoodSprite(foodNo);
	}

	/// <summary> ごはん入れをタップした: いっぱいにする </summary>
	public void ClickBowl () {
		foodNum = foodMax;
		MainManager.instance.PlaySound(MainManager.SoundType.SetFood);
		ChangeFoodSprite(foodNo);
		cageManager.ClickBowl();
	}

	/// <summary> 食べられるごはんがあるか </summary>
	public bool CanEat () {
		return foodNum > 0;
	}

	/// <summary> ごはんを一回分食べた </summary>
	public void EatFood () {
		foodNum--;
		ChangeFoodSprite(foodNo);
	}

	/// <summary> ごはんの種類を変える (空の時は出さない) </summary>
	public void ChangeFoodSprite (int itemNo) {
		foodNo = itemNo;
		foodSprite.spriteName = BuyDiamondWindow.GetItemSpriteName(BuyDiamondWindow.Category.Food, foodNo);
		foodSprite.gameObject.SetActive(foodNum > 0);
	}
}
