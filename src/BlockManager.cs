/*
 * Runs a 9-by-11 tap puzzle. Init turns the stage string into grids of cell codes, colors and
 * plate hits and counts the mission targets. A tap flood-fills the same-colored group, clears it,
 * wears plates, removes neighboring enemies and seeds, drops blocks, updates combo, score and
 * moves, runs the release callbacks, redraws and checks for the end. Finish works out stars, opens
 * the result window, reports the play and updates the save data. Update only counts down the combo
 * timer and ends the stage when a timed run runs out, and only while not stopped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パズルのブロック。タップした同じ色のつながり（2個以上）を解放し、上のブロックを落とす。
/// ミッションを終えるか、手数・時間がなくなるとステージを終える
/// </summary>
public class BlockManager : MonoBehaviour
{
	/// <summary>
	/// The stage string is read row by row as Height rows of Width characters, 99 characters in
	/// all.
	/// </summary>
	private const int Width = 9;
	private const int Height = 11;
	/// <summary>前の解放からこの秒数のうちに解放するとコンボになる</summary>
	private const float ComboTime = 2f;
	/// <summary>ブロック1個のスコア</summary>
	private const int BlockScore = 10;
	/// <summary>空きマス</summary>
	private const char Empty = 'g';
	/// <summary>落とすどうぶつ</summary>
	private const char ClearBlock = 'a';
	/// <summary>色ブロック（色は colors に持つ）</summary>
	private const char ColorBlock = '0';

	/// <summary>ブロック解放時に呼ぶ処理</summary>
	public List<System.Action> blockReleaseFuncs = new List<System.Action>();
	/// <summary>止まっている時 true（開始前・メニュー・結果）</summary>
	public bool stopFlag;
	/// <summary>コンボ数</summary>
	public int comboCount;
	/// <summary>今回の解放のスコア</summary>
	public int releaseScore;
	/// <summary>残りのパネル</summary>
	public int plateTotal;
	/// <summary>残りの落とすどうぶつ</summary>
	public int clearBlockExist;
	/// <summary>残りの敵</summary>
	public int enemyTotal;
	/// <summary>残りの咲かせるヒマワリ</summary>
	public int flowerNeed;
	public int ribbonTotal;
	public int loopPlateTotal;
	public bool bossFlag;

	/// <summary>マスの元（マスごとに複製する、子にパネル Plate）</summary>
	public UISprite blockBase;
	/// <summary>残り手数</summary>
	public UILabel restTouchLabel;
	public List<LockDoor> lockDoors = new List<LockDoor>();
	public StageModeManager stageModeManager;
	public TimeGauge timeGauge;
	public Score score;
	public ResultWindow resultWindow;
	public Cross.WebService.StagePlayStatusPuzzle playStatus;

	// マスの中身（ステージデータの文字）、色ブロックの色、パネルの残り回数
	private char[,] blocks;
	private int[,] colors;
	private int[,] plates;
	private UISprite[,] sprites;
	/// <summary>
	/// A touchTotal of 0 means no move limit: restTouch is never lowered and the out-of-moves check
	/// is skipped.
	/// </summary>
	private int touchTotal;
	private int restTouch;
	/// <summary>
	/// Counts down in Update, and a release made while it is above zero extends the combo.
	/// </summary>
	private float comboTimer;

	/// <summary>ステージデータからマスを作り、ミッションを数える</summary>
	public void Init()
	{
		// Init leaves the board stopped, so something else must clear stopFlag before taps count.
		stopFlag = true;
		comboCount = 0;
		// Stage numbers start at 1, while StageData rows are indexed from 0.
		int stageNo = WorldManager.GetStageNumber() - 1;
		int colorTotal = int.Parse(StageData.Get(stageNo, StageData.DataOffset.BlockColorTotal));
		touchTotal = restTouch = int.Parse(StageData.Get(stageNo, StageData.DataOffset.TouchTotal));
		string data = StageData.Get(stageNo, StageData.DataOffset.Blocks);
		blocks = new char[Height, Width];
		colors = new int[Height, Width];
		plates = new int[Height, Width];
		plateTotal = clearBlockExist = enemyTotal = flowerNeed = 0;
		for (int y = 0; y < Height; y++)
		{
			for (int x = 0; x < Width; x++)
			{
				// Row-major index, so row 2, column 3 reads character 21.
				char code = data[y * Width + x];
				// 0-8 は色ブロック。1,4,7 は1回、2,5,8 は2回で割れるパネルの上
				if ('0' <= code && code <= '8')
				{
					// A plate's hit count is the digit mod 3: '5' gives 2 hits, while '3' gives 0,
					// which means no plate.
					plates[y, x] = (code - '0') % 3;
					plateTotal += plates[y, x] > 0 ? 1 : 0;
					// Random.Range with integers leaves out its upper bound, so colors run from 1
					// to colorTotal and change on every Init.
					colors[y, x] = Random.Range(1, colorTotal + 1);
					code = ColorBlock;
				}
				clearBlockExist += code == ClearBlock ? 1 : 0;
				enemyTotal += IsEnemy(code) ? 1 : 0;
				flowerNeed += code == '種' ? 1 : 0;
				blocks[y, x] = code;
			}
		}
		// The sprites are made only once, and later Init calls reuse them.
		if (sprites == null)
		{
			InitSprites();
		}
		Draw();
		playStatus.Play(WorldManager.GetStageNumber(), 1);
	}

	private void InitSprites()
	{
		sprites = new UISprite[Height, Width];
		for (int y = 0; y < Height; y++)
		{
			for (int x = 0; x < Width; x++)
			{
				UISprite sprite = ((GameObject)Instantiate(blockBase.gameObject)).GetComponent<UISprite>();
				sprite.transform.parent = blockBase.transform.parent;
				// Each clone sits 52 units to the right per column and 52 units down per row from
				// the template.
				sprite.transform.localPosition = blockBase.transform.localPosition + new Vector3(52f * x, -52f * y, 0f);
				sprite.name = "Block" + y + "_" + x;
				UIEventListener.Get(sprite.gameObject).onClick = OnClickBlock;
				sprites[y, x] = sprite;
			}
		}
		// The template is hidden so it neither shows nor catches taps.
		blockBase.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (stopFlag)
		{
			return;
		}
		// The timer keeps falling below zero; only whether it is above zero matters.
		comboTimer -= Time.deltaTime;
		// A maxTime of 0 marks a stage with no time limit.
		if (timeGauge.maxTime > 0 && timeGauge.restTime <= 0f)
		{
			Finish(false);
		}
	}

	/// <summary>条件を満たしたドアを開ける（block は壊したブロック、スコアで開ける時は null）</summary>
	public void BreakDoor(GameObject block, int value, LockDoor.LockType lockType)
	{
		// Every closed door of this type whose lockValue the value reaches opens, so one call can
		// open several doors.
		foreach (LockDoor door in lockDoors)
		{
			if (!door.openFlag && door.lockType == lockType && value >= door.lockValue)
			{
				door.Open();
			}
		}
	}

	private void OnClickBlock(GameObject block)
	{
		if (stopFlag)
		{
			return;
		}
		for (int y = 0; y < Height; y++)
		{
			for (int x = 0; x < Width; x++)
			{
				// Scans every cell to find the one whose sprite was tapped.
				if (sprites[y, x].gameObject == block)
				{
					Release(y, x);
				}
			}
		}
	}

	/// <summary>つながった同じ色のブロックを解放する</summary>
	private void Release(int y, int x)
	{
		// Only color blocks react to a tap; empty cells, animals, enemies and seeds do nothing.
		if (blocks[y, x] != ColorBlock)
		{
			return;
		}
		int color = colors[y, x];
		List<Vector2> group = new List<Vector2>();
		Collect(y, x, color, group);
		// A lone block is not released and uses no move.
		if (group.Count < 2)
		{
			return;
		}
		foreach (Vector2 cell in group)
		{
			int cy = (int)cell.y, cx = (int)cell.x;
			blocks[cy, cx] = Empty;
			// Each release wears a plate by one hit. plateTotal counts plates, not hits, so it
			// drops only when a plate reaches zero.
			if (plates[cy, cx] > 0 && --plates[cy, cx] == 0)
			{
				plateTotal--;
			}
			// となりの敵を倒し、ヒマワリを咲かせる
			for (int i = 0; i < 4; i++)
			{
				// i from 0 to 3 picks the cell below, above, to the right and to the left.
				int ny = cy + (i == 0 ? 1 : i == 1 ? -1 : 0), nx = cx + (i == 2 ? 1 : i == 3 ? -1 : 0);
				if (ny < 0 || ny >= Height || nx < 0 || nx >= Width)
				{
					continue;
				}
				// Once a neighbor is cleared its cell is Empty, so an enemy or seed next to
				// several group blocks is counted only once.
				if (IsEnemy(blocks[ny, nx]))
				{
					blocks[ny, nx] = Empty;
					enemyTotal--;
				}
				else if (blocks[ny, nx] == '種')
				{
					blocks[ny, nx] = Empty;
					flowerNeed--;
				}
			}
		}
		// Lowers this color's quota, floored at zero; color 2 with 5 left and a group of 7 becomes
		// 0. Colors beyond the list's length are not tracked.
		List<int> colorRest = stageModeManager.colorRestTotals;
		if (color <= colorRest.Count)
		{
			colorRest[color - 1] = Mathf.Max(0, colorRest[color - 1] - group.Count);
		}
		// Dropping happens before the redraw and the end check, so both see the settled grid.
		Fall();

		// A release 1.5 s after the last one finds 0.5 s left on the timer, so the combo goes up
		// by one; after more than 2 s it starts again at 1.
		comboCount = comboTimer > 0f ? comboCount + 1 : 1;
		comboTimer = ComboTime;
		// A group of 6 blocks scores 60.
		releaseScore = group.Count * BlockScore;
		if (touchTotal > 0)
		{
			restTouch--;
		}
		// Looping over a copy lets a callback add or remove entries without breaking the loop.
		foreach (System.Action func in new List<System.Action>(blockReleaseFuncs))
		{
			func();
		}
		Draw();
		CheckFinish();
	}

	private void Collect(int y, int x, int color, List<Vector2> group)
	{
		// The Contains check stops cells from being visited twice; recursion can go up to 99 cells
		// deep.
		if (y < 0 || y >= Height || x < 0 || x >= Width || blocks[y, x] != ColorBlock || colors[y, x] != color || group.Contains(new Vector2(x, y)))
		{
			return;
		}
		group.Add(new Vector2(x, y));
		Collect(y + 1, x, color, group);
		Collect(y - 1, x, color, group);
		Collect(y, x + 1, color, group);
		Collect(y, x - 1, color, group);
	}

	/// <summary>色ブロックとどうぶつを空きマスへ落とす。一番下の段に着いたどうぶつは落ちていく</summary>
	private void Fall()
	{
		// Each pass moves any block down by at most one cell, so passes repeat until nothing
		// moves.
		bool moved = true;
		while (moved)
		{
			moved = false;
			for (int x = 0; x < Width; x++)
			{
				// Row index 9 is the exit row: an animal that reaches it is removed and counted.
				// Row 10 is never a fall target, because y starts at Height - 3.
				if (blocks[Height - 2, x] == ClearBlock)
				{
					blocks[Height - 2, x] = Empty;
					clearBlockExist--;
					moved = true;
				}
				for (int y = Height - 3; y >= 0; y--)
				{
					if ((blocks[y, x] == ColorBlock || blocks[y, x] == ClearBlock) && blocks[y + 1, x] == Empty)
					{
						blocks[y + 1, x] = blocks[y, x];
						colors[y + 1, x] = colors[y, x];
						blocks[y, x] = Empty;
						moved = true;
					}
				}
			}
		}
	}

	private static bool IsEnemy(char code)
	{
		return code == '&' || code == '%';
	}

	private void Draw()
	{
		for (int y = 0; y < Height; y++)
		{
			for (int x = 0; x < Width; x++)
			{
				UISprite sprite = sprites[y, x];
				char code = blocks[y, x];
				// Empty cells are hidden. Other codes take the sprite name found at the same
				// position in CreateBlock's tables.
				sprite.enabled = code != Empty;
				sprite.spriteName = code == ColorBlock ? "block_" + colors[y, x] + "_1"
					: CreateBlock.SpriteName[System.Array.IndexOf(CreateBlock.ModeString, code.ToString())];
				Transform plate = sprite.transform.Find("Plate");
				plate.gameObject.SetActive(plates[y, x] > 0);
				// The plate sprite name carries the hits left, such as "block_6_2".
				plate.GetComponent<UISprite>().spriteName = "block_6_" + plates[y, x];
			}
		}
		restTouchLabel.text = restTouch.ToString();
	}

	/// <summary>
	/// ミッションを終えてスコアが星1つに届けばクリア（イベントステージは時間まで続く）、
	/// 手数がなくなるか解放できるつながりが無くなれば失敗
	/// </summary>
	private void CheckFinish()
	{
		// The mission is over when every counted target and every color quota is zero.
		bool missionEnd = plateTotal + clearBlockExist + enemyTotal + flowerNeed == 0
			&& stageModeManager.colorRestTotals.TrueForAll(rest => rest == 0);
		// An endless event never clears here; it ends only through time, moves or having no group
		// left.
		if (!StageData.EndlessEventFlag && missionEnd && score.currentValue >= stageModeManager.scoreStar1)
		{
			Finish(true);
		}
		else if ((touchTotal > 0 && restTouch <= 0) || !HasGroup())
		{
			// The move limit applies only when touchTotal is above 0. A board with no group of two
			// ends the stage even with moves left.
			Finish(false);
		}
	}

	/// <summary>同じ色の2個以上のつながりが残っていれば true</summary>
	private bool HasGroup()
	{
		for (int y = 0; y < Height; y++)
		{
			for (int x = 0; x < Width; x++)
			{
				List<Vector2> group = new List<Vector2>();
				// Collect rejects cells that are not color blocks, so those cells give empty
				// groups.
				Collect(y, x, colors[y, x], group);
				if (group.Count >= 2)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>結果を出し、プレイ記録を送り、イベントのスコアかクリア・ゲームオーバーの数と、通常ステージの星を保存する</summary>
	private void Finish(bool clear)
	{
		stopFlag = true;
		timeGauge.stop = true;
		int stageNo = WorldManager.GetStageNumber();
		int star = 0;
		if (clear)
		{
			int star2 = int.Parse(StageData.Get(stageNo - 1, StageData.DataOffset.Star2));
			int star3 = int.Parse(StageData.Get(stageNo - 1, StageData.DataOffset.ScoreTotal));
			// With Star2 at 1000 and ScoreTotal at 2000, a score of 1500 gives 2 stars and 2500
			// gives 3. If ScoreTotal is not above Star2, the third star is never given.
			star = 1 + (score.currentValue >= star2 ? 1 : 0) + (star3 > star2 && score.currentValue >= star3 ? 1 : 0);
		}
		resultWindow.Open(clear, score.currentValue, star);
		playStatus.Finish(clear ? Cross.WebService.Service.StageResultType.Success : Cross.WebService.Service.StageResultType.Failure,
			score.currentValue, star, touchTotal, touchTotal - restTouch, false, null, null, null);

		// イベントはスコアを記録して送り（累積イベントは足し、それ以外は最高スコア）、通常はクリアとゲームオーバーを数える
		SaveData.Data data = SaveData.instance.data;
		if (StageData.EndlessEventFlag)
		{
			// An accumulating event adds this score; otherwise the larger of the current ranking
			// score and this score is kept.
			data.eventScore = StageModeManager.AccumulationEventFlag ? data.eventScore + score.currentValue : Mathf.Max(EventRankingManager.CurrentScore, score.currentValue);
			EventRankingManager.SaveUserEventData(data.eventScore);
		}
		else if (clear)
		{
			data.stageClearTotal++;
		}
		else
		{
			data.stageGameOverTotal++;
		}

		List<int> stars = SaveData.instance.data.stageStars;
		// Stars are stored only for a cleared normal stage outside try mode, and only when the
		// stage is new or the new star count is higher. With 5 entries and stage 8, indices 5 to 7
		// are filled with 0 first and then index 7 is set.
		if (clear && !StageModeManager.TryFlag && !StageData.EndlessEventFlag && (stars.Count < stageNo || stars[stageNo - 1] < star))
		{
			while (stars.Count < stageNo)
			{
				stars.Add(0);
			}
			stars[stageNo - 1] = star;
			SaveData.instance.StageSave((int)WorldManager.Mode.Normal, stageNo, star);
			SaveData.instance.SetLevelFromStar(true);
		}
		// Saving runs on every finish, so the counts changed above are stored.
		SaveData.instance.Save();
	}
}
