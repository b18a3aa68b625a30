/*
 * Rebuilds the item grid from a hidden template whenever the window opens or the tab changes, then
 * marks owned counts and the worn item from save data. UseItem checks ownership and lets SaveData
 * apply the choice. It then saves locally and to the server, redresses the cage animal and
 * refreshes the marks. The tab value is cast straight to DressUp.Type, so both enums have to keep
 * the same order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 着せ替えウィンドウ。タブ（頭・服・顔）の衣装を番号順に並べ、持っている衣装を選ぶと着る（着ているものは脱ぐ）。
/// 着た衣装は遊び場のハムスター (CageManager.animalsAnimation) が着る
/// </summary>
public class DressUpWindow : MonoBehaviour
{
	private const int Row = 4;
	private const float DistanceX = 100f;
	private const float DistanceY = 110f;

	public Cross.Mst.CatData.DressUpTabType baseCategory;				// 開いているタブ
	public List<DressUpItem> dressUpItemList = new List<DressUpItem>();	// 並んでいる衣装（番号-1 の位置）
	public MessageWindow window;
	public DressUpItem dressUpItemBase;									// 項目の元（非表示）
	public CageManager cageManager;

	public void Open()
	{
		CreateItem();
		window.Open();
	}

	/// <summary> タブを変える（ボタンから番号で） </summary>
	public void ChangeTab(string index)
	{
		// The button passes the tab number as text, so "1" selects Clothes.
		baseCategory = (Cross.Mst.CatData.DressUpTabType)int.Parse(index);
		CreateItem();
	}

	/// <summary> 今のタブの衣装を並べ直す </summary>
	private void CreateItem()
	{
		// Old items are destroyed first, so a tab switch leaves none from the previous tab.
		for (int i = 0; i < dressUpItemList.Count; i++)
		{
			Destroy(dressUpItemList[i].gameObject);
		}
		dressUpItemList.Clear();
		DressUp.Type type = (DressUp.Type)baseCategory;
		// The template is shown only while cloning, so the clones start active, and it is hidden
		// again afterwards.
		dressUpItemBase.gameObject.SetActive(true);
		for (int no = 1; no <= DressUp.TypeItemMax[(int)type]; no++)
		{
			DressUpItem item = Instantiate(dressUpItemBase) as DressUpItem;
			item.name = "DressUpItem" + no;
			item.transform.parent = dressUpItemBase.transform.parent;
			item.transform.localScale = dressUpItemBase.transform.localScale;
			Vector3 pos = dressUpItemBase.transform.localPosition;
			// Four per row: item 6 lands at column 1, row 1, which is 100 right of and 110 below
			// the template.
			pos.x += DistanceX * ((no - 1) % Row);
			pos.y -= DistanceY * ((no - 1) / Row);
			item.transform.localPosition = pos;
			item.itemNo = no;
			item.itemSprite.spriteName = type + "_" + no;
			dressUpItemList.Add(item);
		}
		dressUpItemBase.gameObject.SetActive(false);
		UpdateItem();
	}

	/// <summary> 持っている数と着ている印 </summary>
	private void UpdateItem()
	{
		DressUp.Type type = (DressUp.Type)baseCategory;
		int use = SaveData.instance.GetUseDress(type);
		for (int i = 0; i < dressUpItemList.Count; i++)
		{
			int num = SaveData.instance.GetDress(type, dressUpItemList[i].itemNo);
			dressUpItemList[i].numLabel.text = "x" + num;
			dressUpItemList[i].itemSprite.color = num > 0 ? Color.white : Color.black;
			dressUpItemList[i].checkSprite.gameObject.SetActive(dressUpItemList[i].itemNo == use);
		}
	}

	/// <summary> 衣装を着る・脱ぐ（持っていなければ何もしない） </summary>
	public void UseItem(int itemNo)
	{
		DressUp.Type type = (DressUp.Type)baseCategory;
		// An unowned item, shown in black, is ignored and nothing is saved.
		if (SaveData.instance.GetDress(type, itemNo) <= 0)
		{
			return;
		}
		SaveData.instance.UseDressItem(type, itemNo);
		SaveData.instance.Save();
		SaveData.instance.SaveServerDressList();
		cageManager.animalsAnimation.SetDress();
		cageManager.EndDressTutorial(itemNo);
		UpdateItem();
	}
}
