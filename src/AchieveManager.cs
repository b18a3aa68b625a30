/*
 * Keeps the static reward-tier tables for each achievement type and drives a scrolling list of
 * achievement rows built from them. For each type, a saved id in SaveData marks the next tier to
 * claim: lower ids count as claimed, the equal id is the current goal, and progress comes from
 * GetAchieveConditionNum. CreateAchieve flattens the shown tiers into achieveAllDirect in three
 * passes and clones up to Limit rows from the achieveBase template. Switch then treats those rows
 * as a sliding window over achieveAllDirect: as the panel scrolls, rows that pass limitTop or
 * limitBottom move to the other end, topIndex shifts, and each row is refilled through
 * SetAchieveFrameContents. Start and Update act only when the loaded scene is "Cage", and
 * InitClipRange must run before InitPanel so the saved clip range can be restored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchieveManager : MonoBehaviour
{
	/// <summary>
	/// Upper bound on rows cloned from the template; the counter checked against it is only ever
	/// incremented, so at most 20 rows exist for this component.
	/// </summary>
	private const int Limit = 20;
	/// <summary>
	/// Vertical spacing between rows in local units; a row is placed at the template's y plus this
	/// times its creation index, so the third row sits 190 below the template.
	/// </summary>
	private const float DistanceY = -95f;
	/// <summary>
	/// Values index AchieveAll and the save-id switches, so their order must match the list order
	/// in the static constructor. Max is a count sentinel used as the loop bound and has no list.
	/// </summary>
	public enum AchieveType
	{
		Stroke,
		Eat,
		Love,
		LoginDay,
		CatNum,
		StageNum,
		StageClear,
		StageGameOver,
		ItemUse,
		Level,
		PlayTime,
		Badge,
		Max
	}
	/// <summary>
	/// The three filters used when flattening tiers: Visible takes tiers whose progress is below
	/// the threshold, Clear takes reached but unclaimed tiers, and Get takes reached and claimed
	/// ones.
	/// </summary>
	public enum AchieveState
	{
		Visible,
		Clear,
		Get
	}
	/// <summary>
	/// One reward tier: reaching conditionNum for its type earns itemNum of the item named by
	/// itemCategory and itemId.
	/// </summary>
	[Serializable]
	public class Achieve
	{
		/// <summary>
		/// Tier index within its type. Every table here uses the list position, and it is compared
		/// with the saved id to decide whether the tier is claimed or is the current goal.
		/// </summary>
		public int id;
		public AchieveManager.AchieveType achieveType;
		public BuyDiamondWindow.Category itemCategory;
		public int itemId;
		public int itemNum;
		/// <summary>
		/// Progress threshold. Thresholds ascend within each list, which CheckAchieve relies on to
		/// stop early.
		/// </summary>
		public int conditionNum;
		public Achieve(int id, AchieveManager.AchieveType achieveType, BuyDiamondWindow.Category itemCategory, int itemId, int itemNum, int conditionNum)
		{
			this.id = id;
			this.achieveType = achieveType;
			this.itemCategory = itemCategory;
			this.itemId = itemId;
			this.itemNum = itemNum;
			this.conditionNum = conditionNum;
		}
	}
	/// <summary>
	/// Template row: each new row is cloned from it, its transform supplies the starting position
	/// and parent, and it is hidden once the list is built.
	/// </summary>
	public AchieveBase achieveBase;
	public MessageWindow achieveWindow;
	public MessageWindow getItemWindow;
	public UISprite getItemSprite;
	/// <summary>
	/// Objects shown only while at least one tier is reached but unclaimed; the labels below
	/// display that count.
	/// </summary>
	public List<GameObject> achieveNumObjectList;
	public List<UILabel> achieveNumLabelList;
	/// <summary>
	/// Static tier tables, one per type, filled by the static constructor and shared by every
	/// instance.
	/// </summary>
	public static List<AchieveManager.Achieve> StrokeAchieveList;
	public static List<AchieveManager.Achieve> EatAchieveList;
	public static List<AchieveManager.Achieve> LoveAchieveList;
	public static List<AchieveManager.Achieve> LoginDayAchieveList;
	public static List<AchieveManager.Achieve> CatNumAchieveList;
	public static List<AchieveManager.Achieve> StageNumAchieveList;
	public static List<AchieveManager.Achieve> StageClearAchieveList;
	public static List<AchieveManager.Achieve> StageGameOverAchieveList;
	public static List<AchieveManager.Achieve> ItemUseAchieveList;
	public static List<AchieveManager.Achieve> LevelAchieveList;
	public static List<AchieveManager.Achieve> PlayTimeAchieveList;
	public static List<AchieveManager.Achieve> BadgeAchieveList;
	/// <summary>
	/// All tier tables in AchieveType order, so AchieveAll[(int)type] is that type's table.
	/// </summary>
	public static List<List<AchieveManager.Achieve>> AchieveAll;
	/// <summary>
	/// Number of rows cloned so far, checked against Limit.
	/// </summary>
	private int limit;
	/// <summary>
	/// Rows left to reuse before new clones are made. It is set to the row count after each build
	/// and counted down once per entry during the next build.
	/// </summary>
	private int frameListCount;
	public List<AchieveBase> achieveFrameList = new List<AchieveBase>();
	/// <summary>
	/// Flat, ordered list of every displayed tier; the rows show a sliding window over it.
	/// </summary>
	public List<AchieveManager.Achieve> achieveAllDirect = new List<AchieveManager.Achieve>();
	private Vector3 pos;
	private Vector3 scl;
	/// <summary>
	/// Count of reached but unclaimed tiers across all types, rebuilt with the list.
	/// </summary>
	private int clearNotGetNum;
	[SerializeField]
	private UIPanel panel;
	[SerializeField]
	private GameObject limitTop;
	[SerializeField]
	private GameObject limitBottom;
	/// <summary>
	/// Index into achieveAllDirect of the entry shown by the highest row.
	/// </summary>
	private int topIndex;
	/// <summary>
	/// Row-to-row step: adding it to the bottom row's position gives the slot below, and
	/// subtracting it from the top row's position gives the slot above.
	/// </summary>
	private Vector3 offset = new Vector3(0f, AchieveManager.DistanceY, 0f);
	/// <summary>
	/// Panel position seen by the previous Switch call, used to get the scroll direction.
	/// </summary>
	private Vector3 oldPanelPosition = default(Vector3);
	/// <summary>
	/// Panel clip range captured by InitClipRange and restored by InitPanel.
	/// </summary>
	private Vector4 clipRange;
	static AchieveManager()
	{
		AchieveManager.StrokeAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 10),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 30),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 100),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 300),
			new AchieveManager.Achieve(4, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 3, 1, 500),
			new AchieveManager.Achieve(5, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 1000),
			new AchieveManager.Achieve(6, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 1500),
			new AchieveManager.Achieve(7, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 3000),
			new AchieveManager.Achieve(8, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 5000),
			new AchieveManager.Achieve(9, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 7500),
			new AchieveManager.Achieve(10, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 10000),
			new AchieveManager.Achieve(11, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 15000),
			new AchieveManager.Achieve(12, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 25000),
			new AchieveManager.Achieve(13, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 40000),
			new AchieveManager.Achieve(14, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 60000),
			new AchieveManager.Achieve(15, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 85000),
			new AchieveManager.Achieve(16, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 115000),
			new AchieveManager.Achieve(17, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 150000),
			new AchieveManager.Achieve(18, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 200000),
			new AchieveManager.Achieve(19, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 300000),
			new AchieveManager.Achieve(20, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 400000),
			new AchieveManager.Achieve(21, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 500000),
			new AchieveManager.Achieve(22, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 1000000),
			new AchieveManager.Achieve(23, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 1500000),
			new AchieveManager.Achieve(24, AchieveManager.AchieveType.Stroke, BuyDiamondWindow.Category.Diamond, 1, 1, 3000000)
		};
		AchieveManager.EatAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 3),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 10),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 50),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 100),
			new AchieveManager.Achieve(4, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 300),
			new AchieveManager.Achieve(5, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 1000),
			new AchieveManager.Achieve(6, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 2000),
			new AchieveManager.Achieve(7, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 5000),
			new AchieveManager.Achieve(8, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 10000),
			new AchieveManager.Achieve(9, AchieveManager.AchieveType.Eat, BuyDiamondWindow.Category.Diamond, 1, 1, 30000)
		};
		// Love tiers reward Cat-category items, which SetAchieveFrameContents draws in black until
		// the threshold is reached.
		AchieveManager.LoveAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.Love, BuyDiamondWindow.Category.Cat, 23, 1, 1),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.Love, BuyDiamondWindow.Category.Cat, 24, 1, 10)
		};
		// Some rewards give more than one unit: tier 0 here pays 3 LifeUp after 3 login days, and
		// tier 5 pays 10 Diamond after 100.
		AchieveManager.LoginDayAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.LoginDay, BuyDiamondWindow.Category.LifeUp, 1, 3, 3),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.LoginDay, BuyDiamondWindow.Category.Cross, 1, 1, 7),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.LoginDay, BuyDiamondWindow.Category.Hammer, 1, 1, 14),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.LoginDay, BuyDiamondWindow.Category.Bomb, 1, 1, 30),
			new AchieveManager.Achieve(4, AchieveManager.AchieveType.LoginDay, BuyDiamondWindow.Category.Rainbow, 1, 1, 50),
			new AchieveManager.Achieve(5, AchieveManager.AchieveType.LoginDay, BuyDiamondWindow.Category.Diamond, 1, 10, 100)
		};
		AchieveManager.CatNumAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.CatNum, BuyDiamondWindow.Category.Bomb, 1, 1, 3),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.CatNum, BuyDiamondWindow.Category.Rainbow, 1, 1, 5),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.CatNum, BuyDiamondWindow.Category.Cross, 1, 1, 10),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.CatNum, BuyDiamondWindow.Category.LifeUp, 1, 3, 15),
			new AchieveManager.Achieve(4, AchieveManager.AchieveType.CatNum, BuyDiamondWindow.Category.Diamond, 1, 5, 20)
		};
		AchieveManager.StageNumAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.StageNum, BuyDiamondWindow.Category.Rainbow, 1, 1, 30),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.StageNum, BuyDiamondWindow.Category.Cross, 1, 1, 50),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.StageNum, BuyDiamondWindow.Category.LifeUp, 1, 3, 100),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.StageNum, BuyDiamondWindow.Category.Bomb, 1, 1, 150)
		};
		AchieveManager.StageClearAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.StageClear, BuyDiamondWindow.Category.Cross, 1, 1, 50),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.StageClear, BuyDiamondWindow.Category.Bomb, 1, 1, 100),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.StageClear, BuyDiamondWindow.Category.Rainbow, 1, 1, 300),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.StageClear, BuyDiamondWindow.Category.LifeUp, 1, 3, 500),
			new AchieveManager.Achieve(4, AchieveManager.AchieveType.StageClear, BuyDiamondWindow.Category.Hammer, 1, 1, 1000)
		};
		AchieveManager.StageGameOverAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.StageGameOver, BuyDiamondWindow.Category.Hammer, 1, 1, 30),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.StageGameOver, BuyDiamondWindow.Category.LifeUp, 1, 3, 50),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.StageGameOver, BuyDiamondWindow.Category.Bomb, 1, 1, 100),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.StageGameOver, BuyDiamondWindow.Category.Cross, 1, 1, 300)
		};
		AchieveManager.ItemUseAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.LifeUp, 1, 3, 5),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.Bomb, 1, 1, 10),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.Cross, 1, 1, 30),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.Rainbow, 1, 1, 50),
			new AchieveManager.Achieve(4, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.Hammer, 1, 1, 75),
			new AchieveManager.Achieve(5, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.Bomb, 1, 1, 100),
			new AchieveManager.Achieve(6, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.Cross, 1, 1, 300),
			new AchieveManager.Achieve(7, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.Rainbow, 1, 1, 500),
			new AchieveManager.Achieve(8, AchieveManager.AchieveType.ItemUse, BuyDiamondWindow.Category.Hammer, 1, 1, 1000)
		};
		AchieveManager.LevelAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.Level, BuyDiamondWindow.Category.Bomb, 1, 1, 10),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.Level, BuyDiamondWindow.Category.Cross, 1, 1, 15),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.Level, BuyDiamondWindow.Category.Rainbow, 1, 1, 30),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.Level, BuyDiamondWindow.Category.LifeUp, 1, 3, 50),
			new AchieveManager.Achieve(4, AchieveManager.AchieveType.Level, BuyDiamondWindow.Category.Hammer, 1, 1, 70)
		};
		AchieveManager.PlayTimeAchieveList = new List<AchieveManager.Achieve>
		{
			new AchieveManager.Achieve(0, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.LifeUp, 1, 3, 3),
			new AchieveManager.Achieve(1, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.Bomb, 1, 1, 10),
			new AchieveManager.Achieve(2, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.Cross, 1, 1, 30),
			new AchieveManager.Achieve(3, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.Rainbow, 1, 1, 50),
			new AchieveManager.Achieve(4, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.Hammer, 1, 1, 75),
			new AchieveManager.Achieve(5, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.Bomb, 1, 1, 100),
			new AchieveManager.Achieve(6, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.Cross, 1, 1, 300),
			new AchieveManager.Achieve(7, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.Rainbow, 1, 1, 500),
			new AchieveManager.Achieve(8, AchieveManager.AchieveType.PlayTime, BuyDiamondWindow.Category.Hammer, 1, 1, 1000)
		};
		// Badge has no tiers, so CheckAchieve returns null for it and the list build adds no rows
		// for it.
		AchieveManager.BadgeAchieveList = new List<AchieveManager.Achieve>();
		// Order here must follow AchieveType, because GetAchieveList indexes this list by the enum
		// value.
		AchieveManager.AchieveAll = new List<List<AchieveManager.Achieve>>
		{
			AchieveManager.StrokeAchieveList,
			AchieveManager.EatAchieveList,
			AchieveManager.LoveAchieveList,
			AchieveManager.LoginDayAchieveList,
			AchieveManager.CatNumAchieveList,
			AchieveManager.StageNumAchieveList,
			AchieveManager.StageClearAchieveList,
			AchieveManager.StageGameOverAchieveList,
			AchieveManager.ItemUseAchieveList,
			AchieveManager.LevelAchieveList,
			AchieveManager.PlayTimeAchieveList,
			AchieveManager.BadgeAchieveList
		};
	}
	/// <summary>
	/// Returns the tier whose threshold equals conditionNum exactly, scanning in ascending order.
	/// With Eat thresholds 3, 10, 50 and so on, 10 returns tier 1; 7 returns null on reaching the
	/// 10 tier; 40000 passes every tier and returns null. Values between thresholds never match, so
	/// a tier is reported only when the count lands on it. Passing Max gets a null table, and
	/// reading its Count throws.
	/// </summary>
	public static AchieveManager.Achieve CheckAchieve(AchieveManager.AchieveType achieveType, int conditionNum)
	{
		List<AchieveManager.Achieve> achieveList = AchieveManager.GetAchieveList(achieveType);
		for (int i = 0; i < achieveList.Count; i++)
		{
			if (conditionNum <= achieveList[i].conditionNum)
			{
				if (conditionNum == achieveList[i].conditionNum)
				{
					return achieveList[i];
				}
				// Thresholds ascend, so once one exceeds the value no later tier can match.
				if (conditionNum < achieveList[i].conditionNum)
				{
					return null;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Returns null for an out-of-range index. This includes Max, because AchieveAll holds one list
	/// per type before it.
	/// </summary>
	public static List<AchieveManager.Achieve> GetAchieveList(AchieveManager.AchieveType achieveType)
	{
		int index = (int)achieveType;
		if (AchieveManager.AchieveAll == null || AchieveManager.AchieveAll.Count <= 0 || AchieveManager.AchieveAll.Count <= index)
		{
			return null;
		}
		return AchieveManager.AchieveAll[index];
	}
	/// <summary>
	/// Reads the id of the next tier to claim for that type. Lower ids count as claimed, the equal
	/// id is the current goal, and higher ids are left out of the list. Max falls to the default
	/// and reads as 0.
	/// </summary>
	public static int GetAchieveSaveId(AchieveManager.AchieveType achieveType)
	{
		switch (achieveType)
		{
		case AchieveManager.AchieveType.Stroke:
			return SaveData.instance.data.strokeAchieveId;
		case AchieveManager.AchieveType.Eat:
			return SaveData.instance.data.eatAchieveId;
		case AchieveManager.AchieveType.Love:
			return SaveData.instance.data.loveAchieveId;
		case AchieveManager.AchieveType.LoginDay:
			return SaveData.instance.data.loginDayAchieveId;
		case AchieveManager.AchieveType.CatNum:
			return SaveData.instance.data.catNumAchieveId;
		case AchieveManager.AchieveType.StageNum:
			return SaveData.instance.data.stageNumAchieveId;
		case AchieveManager.AchieveType.StageClear:
			return SaveData.instance.data.stageClearAchieveId;
		case AchieveManager.AchieveType.StageGameOver:
			return SaveData.instance.data.stageGameOverAchieveId;
		case AchieveManager.AchieveType.ItemUse:
			return SaveData.instance.data.itemUseAchieveId;
		case AchieveManager.AchieveType.Level:
			return SaveData.instance.data.levelAchieveId;
		case AchieveManager.AchieveType.PlayTime:
			return SaveData.instance.data.playTimeAchieveId;
		case AchieveManager.AchieveType.Badge:
			return SaveData.instance.data.badgeAchieveId;
		default:
			return 0;
		}
	}
	/// <summary>
	/// Stores the next-tier id in SaveData for that type; Max is ignored.
	/// </summary>
	public static void SetAchieveSaveId(AchieveManager.AchieveType achieveType, int id)
	{
		switch (achieveType)
		{
		case AchieveManager.AchieveType.Stroke:
			SaveData.instance.data.strokeAchieveId = id;
			return;
		case AchieveManager.AchieveType.Eat:
			SaveData.instance.data.eatAchieveId = id;
			return;
		case AchieveManager.AchieveType.Love:
			SaveData.instance.data.loveAchieveId = id;
			return;
		case AchieveManager.AchieveType.LoginDay:
			SaveData.instance.data.loginDayAchieveId = id;
			return;
		case AchieveManager.AchieveType.CatNum:
			SaveData.instance.data.catNumAchieveId = id;
			return;
		case AchieveManager.AchieveType.StageNum:
			SaveData.instance.data.stageNumAchieveId = id;
			return;
		case AchieveManager.AchieveType.StageClear:
			SaveData.instance.data.stageClearAchieveId = id;
			return;
		case AchieveManager.AchieveType.StageGameOver:
			SaveData.instance.data.stageGameOverAchieveId = id;
			return;
		case AchieveManager.AchieveType.ItemUse:
			SaveData.instance.data.itemUseAchieveId = id;
			return;
		case AchieveManager.AchieveType.Level:
			SaveData.instance.data.levelAchieveId = id;
			return;
		case AchieveManager.AchieveType.PlayTime:
			SaveData.instance.data.playTimeAchieveId = id;
			return;
		case AchieveManager.AchieveType.Badge:
			SaveData.instance.data.badgeAchieveId = id;
			return;
		default:
			return;
		}
	}
	/// <summary>
	/// Picks English or Japanese text for the type, writes it to the label and returns it. For Max,
	/// the label is set to the empty string.
	/// </summary>
	public static string SetAchieveConditionText(AchieveManager.AchieveType achieveType, UILabel label)
	{
		string conditionText = string.Empty;
		switch (achieveType)
		{
		case AchieveManager.AchieveType.Stroke:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Please stroke the animals" : "どうぶつをなでよう！");
			break;
		case AchieveManager.AchieveType.Eat:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Please give food to the animals" : "どうぶつにえさをあげよう！");
			break;
		case AchieveManager.AchieveType.Love:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Please love a lot of animalss" : "どうぶつ達の愛情度を上げてね！");
			break;
		case AchieveManager.AchieveType.LoginDay:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Total login day" : "ログイン日数");
			break;
		case AchieveManager.AchieveType.CatNum:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "animals num" : "どうぶつ飼育数");
			break;
		case AchieveManager.AchieveType.StageNum:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Stage num" : "ステージ到達数");
			break;
		case AchieveManager.AchieveType.StageClear:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Stage clear" : "ステージクリア回数");
			break;
		case AchieveManager.AchieveType.StageGameOver:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Game Over" : "ゲームオーバー回数");
			break;
		case AchieveManager.AchieveType.ItemUse:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Item use" : "アイテム使用数");
			break;
		case AchieveManager.AchieveType.Level:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Level" : "レベル");
			break;
		case AchieveManager.AchieveType.PlayTime:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Play time" : "プレイ時間");
			break;
		case AchieveManager.AchieveType.Badge:
			conditionText = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "animals badge num" : "どうぶつバッジ数");
			break;
		}
		label.text = conditionText;
		return conditionText;
	}
	/// <summary>
	/// Current progress for a type, compared with tier thresholds. CatNum counts the user's cat
	/// records and StageNum counts stage-star entries, rather than reading a stored total. Max
	/// returns 0.
	/// </summary>
	public static int GetAchieveConditionNum(AchieveManager.AchieveType achieveType)
	{
		switch (achieveType)
		{
		case AchieveManager.AchieveType.Stroke:
			return CatManager.StrokeNum;
		case AchieveManager.AchieveType.Eat:
			return CatManager.EatNum;
		case AchieveManager.AchieveType.Love:
			return CatManager.LoveMaxNum;
		case AchieveManager.AchieveType.LoginDay:
			return SaveData.instance.data.totalLoginDay;
		case AchieveManager.AchieveType.CatNum:
			return SaveData.instance.tbl_user_catList.Count;
		case AchieveManager.AchieveType.StageNum:
			return SaveData.instance.data.stageStars.Count;
		case AchieveManager.AchieveType.StageClear:
			return SaveData.instance.data.stageClearTotal;
		case AchieveManager.AchieveType.StageGameOver:
			return SaveData.instance.data.stageGameOverTotal;
		case AchieveManager.AchieveType.ItemUse:
			return SaveData.instance.data.itemUseTotal;
		case AchieveManager.AchieveType.Level:
			return SaveData.instance.data.level;
		case AchieveManager.AchieveType.PlayTime:
			// The cast binds before the division, so playTime is truncated to int and then divided
			// as an integer: 7300 gives 2, and anything under 3600 gives 0.
			return (int)SaveData.instance.data.playTime / 3600;
		case AchieveManager.AchieveType.Badge:
			return SaveData.instance.data.badgeNum;
		default:
			return 0;
		}
	}
	private void Awake()
	{
	}
	/// <summary>
	/// Builds the list only in the Cage scene. The clip range is captured before the first Switch
	/// can move anything.
	/// </summary>
	private void Start()
	{
		if (Application.loadedLevelName == "Cage")
		{
			this.achieveFrameList.Clear();
			this.InitClipRange();
			this.CreateAchieve();
		}
	}
	/// <summary>
	/// Runs every frame in Cage. Switch(false) returns early unless the panel moved vertically. The
	/// reward window caption is reset each frame in the current language.
	/// </summary>
	private void Update()
	{
		if (Application.loadedLevelName == "Cage")
		{
			this.Switch(false);
			this.getItemWindow.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? "Get item!" : "アイテムゲット！");
		}
	}
	/// <summary>
	/// Rebuilds the flat list and rows from current progress and saved ids, then refills the rows
	/// at once. frameListCount is set after the build, so the next rebuild reuses every existing
	/// row before cloning. The template is hidden only after cloning, and clones are activated
	/// explicitly.
	/// </summary>
	public void CreateAchieve()
	{
		this.achieveAllDirect.Clear();
		this.CreateAchieveFrameListAll();
		this.achieveBase.gameObject.SetActive(false);
		this.frameListCount = this.achieveFrameList.Count;
		this.Switch(true);
	}
	/// <summary>
	/// clearNotGetNum is reset here and grows only in the Clear pass, because the other two filters
	/// exclude reached but unclaimed tiers.
	/// </summary>
	private void CreateAchieveFrameListAll()
	{
		this.clearNotGetNum = 0;
		// Three passes fix the display order: claimable tiers first, then ones still in progress,
		// then already claimed ones. Each pass walks every AchieveType value before Max.
		for (int i = 0; i < (int)AchieveManager.AchieveType.Max; i++)
		{
			this.CreateAchieveFrameListType((AchieveManager.AchieveType)i, AchieveManager.AchieveState.Clear);
		}
		for (int j = 0; j < (int)AchieveManager.AchieveType.Max; j++)
		{
			this.CreateAchieveFrameListType((AchieveManager.AchieveType)j, AchieveManager.AchieveState.Visible);
		}
		for (int k = 0; k < (int)AchieveManager.AchieveType.Max; k++)
		{
			this.CreateAchieveFrameListType((AchieveManager.AchieveType)k, AchieveManager.AchieveState.Get);
		}
	}
	/// <summary>
	/// Appends one type's tiers that match the given state to achieveAllDirect and clones rows as
	/// needed. Only tiers with id up to the saved id are considered, so each type shows its claimed
	/// tiers plus one current goal. For example, with saved Eat id 2 and 60 meals, tiers 0 and 1 go
	/// in the Get pass and tier 2 (threshold 50) goes in the Clear pass.
	/// </summary>
	private void CreateAchieveFrameListType(AchieveManager.AchieveType achieveType, AchieveManager.AchieveState achieveState)
	{
		List<AchieveManager.Achieve> achieveList = AchieveManager.GetAchieveList(achieveType);
		AchieveBase newRow = null;
		for (int i = 0; i < achieveList.Count; i++)
		{
			if (achieveList[i].id <= AchieveManager.GetAchieveSaveId(achieveList[i].achieveType))
			{
				int achieveConditionNum = AchieveManager.GetAchieveConditionNum(achieveList[i].achieveType);
				bool cleared = achieveConditionNum >= achieveList[i].conditionNum;
				bool claimed = achieveList[i].id < AchieveManager.GetAchieveSaveId(achieveList[i].achieveType);
				// Visible skips only reached tiers, so a claimed tier whose progress is now below
				// its threshold lands in this pass.
				if (achieveState == AchieveManager.AchieveState.Visible)
				{
					if (cleared)
					{
						continue;
					}
				}
				else if (achieveState == AchieveManager.AchieveState.Clear)
				{
					if (!cleared || claimed)
					{
						continue;
					}
				}
				else if (achieveState == AchieveManager.AchieveState.Get && (!cleared || !claimed))
				{
					continue;
				}
				// Only reachable in the Clear pass, given the filters above.
				if (cleared && !claimed)
				{
					this.clearNotGetNum++;
				}
				// Counts down the reuse slots left from the previous build; once it goes negative,
				// each further entry needs a new row.
				if (this.frameListCount >= 0)
				{
					this.frameListCount--;
				}
				// On a first build the count starts at 0, so each entry up to 20 clones a row. A
				// rebuild starting at 20 reuses those 20 rows, and with limit already at 20 it
				// never clones more.
				if (this.limit < AchieveManager.Limit && this.frameListCount < 0)
				{
					newRow = (UnityEngine.Object.Instantiate(this.achieveBase) as AchieveBase);
					newRow.transform.name = "Achieve" + (this.achieveFrameList.Count + 1);
					newRow.transform.parent = this.achieveBase.transform.parent;
					newRow.transform.localScale = this.achieveBase.transform.localScale;
					newRow.transform.localEulerAngles = this.achieveBase.transform.localEulerAngles;
					this.pos = this.achieveBase.transform.localPosition;
					// Rows stack downward from the template's position, 95 units apart, by
					// creation index.
					this.pos.y += AchieveManager.DistanceY * this.achieveFrameList.Count;
					newRow.transform.localPosition = this.pos;
					newRow.gameObject.SetActive(true);
					this.achieveFrameList.Add(newRow);
					this.limit++;
				}
				// Every matching tier is listed even when no row is made; entries beyond the rows
				// are reached by recycling in Switch.
				this.achieveAllDirect.Add(achieveList[i]);
			}
		}
		// Runs after each type, so the badge shows a running total; the final value is in place
		// after the last pass.
		for (int j = 0; j < this.achieveNumObjectList.Count; j++)
		{
			if (this.achieveNumObjectList[j] != null)
			{
				this.achieveNumObjectList[j].SetActive(this.clearNotGetNum > 0);
			}
		}
		for (int k = 0; k < this.achieveNumLabelList.Count; k++)
		{
			if (this.achieveNumLabelList[k] != null)
			{
				this.achieveNumLabelList[k].text = this.clearNotGetNum.ToString();
			}
		}
	}
	/// <summary>
	/// Fills one row from a tier, and a row reassigned to a different tier has its getItem flag
	/// cleared. The progress label caps at the threshold: progress 12 of 30 shows "12/30", while 45
	/// shows "30/30". The Get button appears for reached unclaimed tiers, and the clear label for
	/// reached claimed ones.
	/// </summary>
	public void SetAchieveFrameContents(AchieveBase copy, AchieveManager.Achieve achieve)
	{
		if (achieve == null || copy == null)
		{
			return;
		}
		if (copy.achieve != achieve)
		{
			copy.getItem = false;
		}
		bool cleared = false;
		bool claimed = false;
		int achieveConditionNum = AchieveManager.GetAchieveConditionNum(achieve.achieveType);
		int shownNum = 0;
		copy.achieve = achieve;
		BuyDiamondWindow.SetSpriteName(copy.itemSprite, achieve.itemCategory, achieve.itemId, false);
		copy.itemLabel.text = "x" + achieve.itemNum;
		AchieveManager.SetAchieveConditionText(achieve.achieveType, copy.conditionLabel);
		cleared = (achieveConditionNum >= achieve.conditionNum);
		shownNum = ((!cleared) ? achieveConditionNum : achieve.conditionNum);
		copy.conditionNumLabel.text = shownNum + "/" + achieve.conditionNum;
		claimed = (achieve.id < AchieveManager.GetAchieveSaveId(achieve.achieveType));
		copy.getButton.SetActive(cleared && !claimed);
		copy.getButtonLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(true)) ? "Get" : "受け取る");
		copy.clearFlag = cleared;
		copy.getFlag = claimed;
		copy.clearLabel.gameObject.SetActive(cleared && claimed);
		// Cat rewards stay black until the tier is reached, and their z is set 10 less than the
		// template's. Other categories are drawn white.
		if (achieve.itemCategory == BuyDiamondWindow.Category.Cat)
		{
			copy.itemSprite.color = ((!cleared) ? Color.black : Color.white);
			this.pos = copy.itemSprite.transform.localPosition;
			this.pos.z = this.achieveBase.transform.localPosition.z - 10f;
			copy.itemSprite.transform.localPosition = this.pos;
			return;
		}
		copy.itemSprite.color = Color.white;
	}
	/// <summary>
	/// Rebuilds the whole list through CreateAchieve whichever row is passed. The row's achieve
	/// must be set, or reading its type throws.
	/// </summary>
	public void InsertAchieveFrameList(AchieveBase achieveBase)
	{
		AchieveManager.Achieve achieve = achieveBase.achieve;
		List<AchieveManager.Achieve> achieveList = AchieveManager.GetAchieveList(achieve.achieveType);
		this.CreateAchieve();
	}
	/// <summary>
	/// Recycles rows as the panel scrolls and refills them. Passing true forces the refill even
	/// with no vertical movement, which is how rows get their contents after a build or before
	/// opening.
	/// </summary>
	public void Switch(bool immediate)
	{
		if (this.achieveAllDirect == null || this.achieveFrameList == null || this.achieveFrameList.Count <= 0 || this.panel == null || this.limitTop == null || this.limitBottom == null)
		{
			return;
		}
		// Movement since the previous call: positive y means the panel moved up, negative means it
		// moved down.
		Vector3 panelMove = this.panel.transform.localPosition - this.oldPanelPosition;
		this.oldPanelPosition = this.panel.transform.localPosition;
		if (panelMove.y == 0f && !immediate)
		{
			return;
		}
		AchieveBase[] rows = new AchieveBase[this.achieveFrameList.Count];
		for (int i = 0; i < this.achieveFrameList.Count; i++)
		{
			if (this.achieveFrameList[i] != null)
			{
				// Any inactive row aborts the whole update.
				if (!this.achieveFrameList[i].gameObject.activeSelf)
				{
					return;
				}
				rows[i] = this.achieveFrameList[i];
			}
		}
		// Each pass moves at most one row, so up to one pass per row lets a large scroll recycle
		// several rows in one call.
		for (int j = 0; j < this.achieveFrameList.Count; j++)
		{
			GameObject topRow = null;
			GameObject bottomRow = null;
			for (int k = 0; k < this.achieveFrameList.Count; k++)
			{
				if (this.achieveFrameList[k] != null)
				{
					if (topRow == null || topRow.transform.localPosition.y < this.achieveFrameList[k].transform.localPosition.y)
					{
						topRow = this.achieveFrameList[k].gameObject;
					}
					if (bottomRow == null || bottomRow.transform.localPosition.y > this.achieveFrameList[k].transform.localPosition.y)
					{
						bottomRow = this.achieveFrameList[k].gameObject;
					}
				}
			}
			if (topRow == null || bottomRow == null)
			{
				return;
			}
			// When scrolling up with entries still below the window, a row that crossed limitTop
			// becomes the new bottom row and the window advances by one. A bottom row at y -1805
			// puts it at -1900.
			if (this.achieveAllDirect.Count > this.topIndex + this.achieveFrameList.Count && panelMove.y > 0f)
			{
				if (topRow.transform.position.y > this.limitTop.transform.position.y)
				{
					topRow.transform.localPosition = bottomRow.transform.localPosition + this.offset;
					this.topIndex++;
					// Skips the downward check for this pass.
					continue;
				}
			}
			// When scrolling down with entries above the window, a row below limitBottom moves 95
			// above the top row and the window steps back by one.
			if (0 < this.topIndex && panelMove.y < 0f)
			{
				if (bottomRow.transform.position.y < this.limitBottom.transform.position.y)
				{
					bottomRow.transform.localPosition = topRow.transform.localPosition - this.offset;
					this.topIndex--;
				}
			}
		}
		if (rows == null || rows.Length <= 0)
		{
			return;
		}
		// Bubble sort by descending local y, so rows[0] is the highest row on screen and maps to
		// achieveAllDirect[topIndex].
		for (int l = 0; l < this.achieveFrameList.Count; l++)
		{
			for (int m = 0; m < this.achieveFrameList.Count - 1; m++)
			{
				if (rows[m] == null || rows[m + 1] == null)
				{
					continue;
				}
				if (rows[m].transform.localPosition.y > rows[m + 1].transform.localPosition.y)
				{
					continue;
				}
				AchieveBase lower = rows[m];
				rows[m] = rows[m + 1];
				rows[m + 1] = lower;
			}
		}
		// Sorted rows take consecutive entries from topIndex: with topIndex 3, rows[0] shows entry
		// 3 and rows[1] shows entry 4. Filling stops when entries run out, leaving any later rows
		// unchanged.
		int entryIndex = this.topIndex;
		int count = this.achieveAllDirect.Count;
		for (int n = 0; n < rows.Length; n++)
		{
			if (count <= entryIndex)
			{
				break;
			}
			if (rows[n] != null)
			{
				if (!rows[n].gameObject.activeSelf)
				{
					continue;
				}
				this.SetAchieveFrameContents(rows[n], this.achieveAllDirect[entryIndex]);
				entryIndex++;
			}
		}
	}
	/// <summary>
	/// Must run before InitPanel, which restores the value saved here.
	/// </summary>
	public void InitClipRange()
	{
		this.clipRange = this.panel.clipRange;
	}
	/// <summary>
	/// Resets the window to the first entry and puts the panel at (0, 0, -100) with its captured
	/// clip range. Row positions are not changed here.
	/// </summary>
	public void InitPanel()
	{
		this.topIndex = 0;
		this.oldPanelPosition = default(Vector3);
		this.panel.transform.localPosition = Vector3.back * 100f;
		this.panel.clipRange = this.clipRange;
	}
	/// <summary>
	/// Refills the rows before opening so they show current progress; does nothing when the window
	/// is already open.
	/// </summary>
	public void Open()
	{
		if (!this.achieveWindow.openFlag)
		{
			this.Switch(true);
			this.achieveWindow.Open();
		}
	}
}
