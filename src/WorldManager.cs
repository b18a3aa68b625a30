/*
 * Holds the chosen stage mode and stage number in static fields, and reads each mode's per-stage
 * star counts from SaveData to sum them or to count the stages that have stars.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージマップのモードとステージの星
/// </summary>
public class WorldManager : MonoBehaviour
{
	// ステージのモード（番号は SaveData.StageSave の mode）
	public enum Mode
	{
		Normal,
		Difficult,
		Event1
	}

	public static Mode worldMode = Mode.Normal;

	// ランキングに参加しないユーザー
	public static bool DebugUser = false;

	// 選んでいるステージ番号（1から）
	private static int stageNumber = 1;

	public static int GetStageNumber()
	{
		return stageNumber;
	}

	public static void SetStageNumber(int number)
	{
		// The number is stored as given, with no range check.
		stageNumber = number;
	}

	// モードのステージの星（ステージ番号-1の位置）
	public static List<int> GetStageStars(Mode mode)
	{
		// Normal, and any value not listed, falls to the default and reads data.stageStars; only
		// Difficult and Event1 read stageStarsData.
		switch (mode) {
		case Mode.Difficult: return SaveData.instance.stageStarsData.difficult;
		case Mode.Event1: return SaveData.instance.stageStarsData.eventStage1;
		default: return SaveData.instance.data.stageStars;
		}
	}

	// モードの星の合計
	public static int getStageStarsNum(Mode mode)
	{
		int num = 0;
		// Stars [3, 0, 2] sum to 5 here, while GetStageStarsCount gives 2 for the same list.
		foreach (int star in GetStageStars(mode)) {
			num += star;
		}
		return num;
	}

	// すべてのモードの星の合計
	public static int getStageStarsNumAll()
	{
		return getStageStarsNum(Mode.Normal) + getStageStarsNum(Mode.Difficult) + getStageStarsNum(Mode.Event1);
	}

	// 星を取ったステージの数
	public static int GetStageStarsCount(Mode mode)
	{
		return GetStageStars(mode).FindAll(star => star > 0).Count;
	}
}
