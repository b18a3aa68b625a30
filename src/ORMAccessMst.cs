/*
 * Loads Resources/Mst.json once into a JsonData tree and returns its tables as typed lists, looked
 * up by the class name of the row type.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// マスターデータ（Resources/Mst.json、テーブル名はクラス名）
/// </summary>
public class ORMAccessMst
{
	// 報酬の種類
	public enum ItemType
	{
		None,
		Diamond,
		Coin
	}

	// 読み込んだマスター（なければnull）
	public JsonData dbManager;

	public ORMAccessMst()
	{
		TextAsset text = Resources.Load<TextAsset>("Mst");
		if (text != null) {
			// dbManager stays null when the asset is missing.
			dbManager = JsonMapper.ToObject(text.text);
		}
	}

	// テーブルの全行
	public List<T> GetTable<T>()
	{
		// The table is turned back into text and mapped to List<T>, so each call builds new
		// objects; GetTable<Mst_Cat>() reads the key Mst_Cat.
		return JsonMapper.ToObject<List<T>>(dbManager[typeof(T).Name].ToJson());
	}

	// 出現ステージ(stage_no)が一致するどうぶつ
	public List<Mst_Cat> GetMstCatStageConditionAll(int stageNo)
	{
		return GetTable<Mst_Cat>().FindAll(mst => mst.stage_no == stageNo);
	}
}
