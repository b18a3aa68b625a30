using UnityEngine;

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
}
