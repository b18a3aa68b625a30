using UnityEngine;

/// <summary> 着せ替えウィンドウの1項目 </summary>
public class DressUpItem : MonoBehaviour
{
	public int itemNo;		// 衣装の番号
}
