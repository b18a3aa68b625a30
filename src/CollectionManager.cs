/*
 * Refreshes each collection item with its saved collected count, in type order, then flags the
 * list window to open.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary> コレクション管理 </summary>
public class CollectionManager : MonoBehaviour
{
	/// <summary> コレクションの種類数 (マスタの行数) </summary>
	public static int Collection_Type_Num
	{
		get
		{
			return SaveData.instance.mst_collectionList.Count;
		}
	}

	public MessageWindow collectionWindow;	// コレクション一覧のウィンドウ
	public List<CollectionItem> collectionItemList = new List<CollectionItem>();	// 種類の順に並んだアイテム

	/// <summary> 一覧を開く (集めた数で表示しなおす) </summary>
	public void Open()
	{
		// Stops at the shorter list, so items beyond the saved counts keep what they showed
		// before.
		for (int i = 0; i < collectionItemList.Count && i < SaveData.instance.collectionNumList.Count; i++)
		{
			collectionItemList[i].Init(i, SaveData.instance.collectionNumList[i]);
		}
		collectionWindow.openFlag = true;
	}
}
