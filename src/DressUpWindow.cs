using System.Collections.Generic;
using UnityEngine;

/// <summary> 着せ替えウィンドウ </summary>
public class DressUpWindow : MonoBehaviour
{
	public Cross.Mst.CatData.DressUpTabType baseCategory;				// 開いているタブ
	public List<DressUpItem> dressUpItemList = new List<DressUpItem>();	// 並んでいる衣装
}
