/*
 * Shows one item type's sprite and owned count. Start takes the sprite and object name from
 * BuyDiamondButton.itemList at the enum's index, and Update refreshes the x-prefixed count each
 * frame.
 */
using UnityEngine;

public class PossessionItem : MonoBehaviour
{
	public BuyDiamondButton.ItemType itemType;
	public UISprite itemSprite;
	public UILabel possessionLabel;

	// Use this for initialization
	void Awake() {
		
	}

	void Start()
	{
		var i = (int)itemType;
		itemSprite.spriteName = BuyDiamondButton.itemList[i].itemSpriteName;
		possessionLabel.text = "x" + BuyDiamondButton.GetItemPossession(this.itemType);
		this.gameObject.name = BuyDiamondButton.itemList[i].titleEN;
	}
	
	// Update is called once per frame
	void Update () {
		// 所有アイテムの更新処理
		possessionLabel.text = "x" + BuyDiamondButton.GetItemPossession(this.itemType);
        
	}
}
