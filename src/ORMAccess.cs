/*
 * Keeps the user item table and the stage star table in memory, and writes both to ORMAccess.json
 * after every change. The constructor reads that file when it exists. Queries filter tbl_user_item
 * by category, item_id, use_flag, and state03, which serves as the identity number. Each update
 * finds one row with GetDataItemOne, changes it, and does nothing when no row matches. State
 * fields state01 to state10 are read and written by number through reflection in GetState and
 * SetState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// ユーザーのテーブル（持ち物 Tbl_User_Item、ステージの星 Tbl_Stage）
/// Application.persistentDataPath の ORMAccess.json に保存し、変更のたびに書き出す
/// </summary>
public class ORMAccess
{
	// カテゴリー（BuyDiamondWindow.Category の Cat(41)～Swing(54) と同じ並び）
	public enum CategoryType
	{
		/// <summary>
		/// Numbering starts at 1, so Cat is 1 and Swing is 14; the value is stored as an int in
		/// Tbl_User_Item.category.
		/// </summary>
		Cat = 1,
		Bed,
		Bowl,
		Pool,
		Ground,
		Toy,
		Food,
		BackGround,
		Fence,
		Hurdle,
		Decoration,
		Wheel,
		Slide,
		Swing,
		/// <summary>
		/// Max comes after the last category and is 15.
		/// </summary>
		Max
	}

	// 使用フラグ（0以上は置いているケージ）
	public enum UseFlagType
	{
		Sell = -5,				// 手放した
		CouplingFinish = -4,	// ミックス終了
		Coupling = -3,			// ミックス中
		Waiting = -2,			// 受け取り待ち
		Get = -1,				// 持っている
		/// <summary>
		/// Cage1 is 0; a use_flag of 0 or more is a cage index, so any use_flag below 0 means the
		/// item is not in a cage.
		/// </summary>
		Cage1 = 0				// ケージ1にいる
	}

	// 家具の配置(state05)
	public enum State05Type
	{
		/// <summary>
		/// Stored in state05 for furniture; UpdateRestTime puts the mix rest time in the same field
		/// for animals.
		/// </summary>
		None,	// 置いていない
		Use,	// 置いている
		Buy		// 買ったまま
	}

	/// <summary>
	/// The shape of the JSON file; the field names are the JSON keys.
	/// </summary>
	private class Tables
	{
		public List<Tbl_User_Item> tbl_user_item = new List<Tbl_User_Item>();
		public List<Tbl_Stage> tbl_stage = new List<Tbl_Stage>();
	}

	/// <summary>
	/// All rows live in this one object, and every method reads and changes it.
	/// </summary>
	private Tables tables;

	private static string FilePath {
		// Built again on each use as persistentDataPath/ORMAccess.json.
		get { return Path.Combine(Application.persistentDataPath, "ORMAccess.json"); }
	}

	public ORMAccess()
	{
		// With no file the tables start empty, so a new install has no items and no stars.
		tables = File.Exists(FilePath) ? JsonMapper.ToObject<Tables>(File.ReadAllText(FilePath)) : new Tables();
	}

	private void Write()
	{
		// CreateDirectory does nothing when the folder exists; the whole table set is rewritten
		// each time, so cost grows with the number of rows.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonMapper.ToJson(tables));
	}

	/// <summary>
	/// FindAll returns a new list, so adding to or removing from it leaves the table alone; rows
	/// are class instances, though, so changing a row's fields changes the stored row.
	/// </summary>
	public List<Tbl_User_Item> GetDataItemList(CategoryType category)
	{
		return tables.tbl_user_item.FindAll(item => item.category == (int)category);
	}

	public List<Tbl_User_Item> GetDataItemList(CategoryType category, int itemNo)
	{
		return tables.tbl_user_item.FindAll(item => item.category == (int)category && item.item_id == itemNo);
	}

	public List<Tbl_User_Item> GetDataItemList(CategoryType category, UseFlagType useFlag)
	{
		return tables.tbl_user_item.FindAll(item => item.category == (int)category && item.use_flag == (int)useFlag);
	}

	// アイテム番号と個体番号(state03)で1件
	public Tbl_User_Item GetDataItemOne(CategoryType category, int itemNo, int identityNo)
	{
		// Find returns the first match or null; when rows share category, item and identity, only
		// the first is reached.
		return tables.tbl_user_item.Find(item => item.category == (int)category && item.item_id == itemNo && item.state03 == identityNo);
	}

	// 使用フラグが一致する最初のアイテム番号（なければ-1）
	public int GetDataItemOneId(CategoryType category, UseFlagType useFlag)
	{
		List<Tbl_User_Item> list = GetDataItemList(category, useFlag);
		// Takes the first matching row in stored order; new rows are appended at the end.
		return list.Count > 0 ? list[0].item_id : -1;
	}

	// 使用フラグが一致するアイテムから1つ選んだアイテム番号（なければ-1）
	public int GetDataItemRandomOneId(CategoryType category, UseFlagType useFlag)
	{
		List<Tbl_User_Item> list = GetDataItemList(category, useFlag);
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Count - 1
		// can be picked.
		return list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)].item_id : -1;
	}

	/// <summary>
	/// Appends without checking for an existing row with the same identity (state03).
	/// </summary>
	public void InsertDataItem(CategoryType category, int itemNo, int state01, int state02, int state03, int state04, int state05,
	                           int state06, int state07, int state08, int state09, int state10, UseFlagType useFlag)
	{
		tables.tbl_user_item.Add(new Tbl_User_Item() {
			category = (int)category, item_id = itemNo,
			state01 = state01, state02 = state02, state03 = state03, state04 = state04, state05 = state05,
			state06 = state06, state07 = state07, state08 = state08, state09 = state09, state10 = state10,
			use_flag = (int)useFlag
		});
		Write();
	}

	public void UpdateDataItem(CategoryType category, int itemNo, int identityNo, UseFlagType useFlag)
	{
		Tbl_User_Item item = GetDataItemOne(category, itemNo, identityNo);
		if (item == null) return;
		item.use_flag = (int)useFlag;
		Write();
	}

	/// <summary>
	/// x and y go to state01 and state02 and f to state05, the same layout UpdatePosition uses.
	/// </summary>
	public void UpdateDataItem(CategoryType category, int itemNo, int identityNo, UseFlagType useFlag, int x, int y, int f)
	{
		Tbl_User_Item item = GetDataItemOne(category, itemNo, identityNo);
		if (item == null) return;
		item.use_flag = (int)useFlag;
		item.state01 = x;
		item.state02 = y;
		item.state05 = f;
		Write();
	}

	// stateNo番目(1～10)の値を変更
	public void UpdateDataState(CategoryType category, int itemNo, int identityNo, int stateNo, int value)
	{
		Tbl_User_Item item = GetDataItemOne(category, itemNo, identityNo);
		if (item == null) return;
		SetState(item, stateNo, value);
		Write();
	}

	// 大きさ(state04)も一致するものの stateNo番目を変更
	public void UpdateDataState(CategoryType category, int itemNo, int identityNo, int scale, int stateNo, int value)
	{
		// The first row that also matches state04 is changed; no match changes nothing.
		Tbl_User_Item item = tables.tbl_user_item.Find(i => i.category == (int)category && i.item_id == itemNo && i.state03 == identityNo && i.state04 == scale);
		if (item == null) return;
		SetState(item, stateNo, value);
		Write();
	}

	// stateNo番目に加算して、加算後の値を返す
	public int AddDataState(CategoryType category, int itemNo, int identityNo, int stateNo, int value)
	{
		Tbl_User_Item item = GetDataItemOne(category, itemNo, identityNo);
		if (item == null) return 0;
		// Example: state02 is 4 and value is 1, so 5 is stored and returned; a missing row returns
		// 0 and writes nothing.
		value += GetState(item, stateNo);
		SetState(item, stateNo, value);
		Write();
		return value;
	}

	// スキル解放(state07)
	public void UnlockSkill(CategoryType category, int itemNo, int identityNo)
	{
		// Sets state07 to 1 through the same lookup; a missing row is ignored.
		UpdateDataState(category, itemNo, identityNo, 7, 1);
	}

	public void UpdateName(CategoryType category, int itemNo, int identityNo, string name)
	{
		Tbl_User_Item item = GetDataItemOne(category, itemNo, identityNo);
		if (item == null) return;
		item.name = name;
		Write();
	}

	// 家具の位置(state01, state02)と配置(state05)
	public void UpdatePosition(CategoryType category, int itemNo, int identityNo, Vector2 position, State05Type state05)
	{
		Tbl_User_Item item = GetDataItemOne(category, itemNo, identityNo);
		if (item == null) return;
		// The cast to int drops the fraction toward zero, so 12.7 becomes 12 and -3.5 becomes -3.
		item.state01 = (int)position.x;
		item.state02 = (int)position.y;
		item.state05 = (int)state05;
		Write();
	}

	// ミックスの残り時間(state05)と使用フラグ
	public void UpdateRestTime(CategoryType category, int itemNo, int identityNo, int restTime, UseFlagType useFlag)
	{
		Tbl_User_Item item = GetDataItemOne(category, itemNo, identityNo);
		if (item == null) return;
		item.state05 = restTime;
		item.use_flag = (int)useFlag;
		Write();
	}

	/// <summary>
	/// Removes every item of every category, then writes.
	/// </summary>
	public void DeleteUserItem()
	{
		tables.tbl_user_item.Clear();
		Write();
	}

	/// <summary>
	/// Returns the stored list itself, not a copy.
	/// </summary>
	public List<Tbl_Stage> GetStageList()
	{
		return tables.tbl_stage;
	}

	// ステージの星を記録
	public void UpdateStage(int stageType, int stageNo, int star)
	{
		// Updates the row for this type and number, or adds one, so repeated calls never add a
		// second row for the same pair.
		Tbl_Stage stage = tables.tbl_stage.Find(s => s.stage_type == stageType && s.stage_no == stageNo);
		if (stage == null) {
			stage = new Tbl_Stage() { stage_type = stageType, stage_no = stageNo };
			tables.tbl_stage.Add(stage);
		}
		stage.star = star;
		Write();
	}

	public void DeleteStage()
	{
		tables.tbl_stage.Clear();
		Write();
	}

	// モードのステージを削除（StageModeManager.BattleMode の値は WorldManager.Mode と同じ番号）
	public void DeleteStageType(Enum mode)
	{
		// Convert.ToInt32 takes the enum's number, so any enum type can be passed; a value of 1
		// removes every row with stage_type 1.
		int stageType = Convert.ToInt32(mode);
		tables.tbl_stage.RemoveAll(s => s.stage_type == stageType);
		Write();
	}

	private static int GetState(Tbl_User_Item item, int stateNo)
	{
		// The field name is built from a two-digit number, so 7 gives state07 and 10 gives
		// state10; stateNo must be 1 to 10 for such a field to exist.
		return (int)typeof(Tbl_User_Item).GetField("state" + stateNo.ToString("00")).GetValue(item);
	}

	private static void SetState(Tbl_User_Item item, int stateNo, int value)
	{
		typeof(Tbl_User_Item).GetField("state" + stateNo.ToString("00")).SetValue(item, value);
	}
}
