/*
 * Runs a race through Ready, Run and Goal. Awake resets the mode to Ready and gives each CPU racer
 * a rival row, Start switches to Run, and Update ranks racers as they pass goalX. CurrentMode is
 * static, so RunSpeed can read it and move racers only during Run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// レースの進行。ライバルにマスターのデータを渡し、ゴールした順に順位をつける
/// </summary>
public class RaceModeManager : MonoBehaviour
{
	public enum Mode
	{
		Ready,
		Run,
		Goal,
	}

	public static Mode CurrentMode = Mode.Ready;

	/// <summary>ゴールの位置</summary>
	public float goalX = 2990f;
	/// <summary>走るどうぶつ</summary>
	public List<RootHumSter> racers = new List<RootHumSter>();
	private int goalCount;

	private void Awake()
	{
		CurrentMode = Mode.Ready;
		// ライバル（Resources/Mst.json の Mst_Race_Rival）を順に割り当てる
		List<Mst_Race_Rival> rivals = SaveData.instance.oRMAccessMst.GetTable<Mst_Race_Rival>();
		int rivalNo = 0;
		foreach (RootHumSter racer in racers)
		{
			if (racer.cpuFlag)
			{
				// Rivals are handed out in turn to CPU racers only; with 3 rivals and 5 CPU racers
				// the rows used are 0, 1, 2, 0, 1.
				racer.rivalData = rivals[rivalNo++ % rivals.Count];
			}
		}
	}

	private void Start()
	{
		CurrentMode = Mode.Run;
	}

	private void Update()
	{
		if (CurrentMode != Mode.Run)
		{
			return;
		}
		foreach (RootHumSter racer in racers)
		{
			if (!racer.goleFlag && racer.transform.localPosition.x >= goalX)
			{
				racer.goleFlag = true;
				// Rank is the finishing order; racers that cross in the same frame are ranked in
				// list order.
				racer.ranking = ++goalCount;
			}
		}
		// Once every racer has a rank, the mode becomes Goal and Update stops checking.
		if (goalCount == racers.Count)
		{
			CurrentMode = Mode.Goal;
		}
	}
}
