/*
 * Checks how stages unlock on the stage map. A stage's ready window opens only for an unlocked
 * stage; ReadyWindowOpens probes this by closing the window, tapping the map stage and reading
 * openFlag. PlayToClear forces a clear by zeroing every remaining goal and setting the score to
 * the one-star threshold before each block tap, then asserts the result title. Cleared stages'
 * stars live in SaveData's stageStars list, which tests also fill directly to unlock a stage
 * without playing it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stages open one after another by their stars; the stage unlock item; the cleared stage's share.</summary>
public class StageLockTests
{
	static bool ReadyWindowOpens(string stage)
	{
		// The window is closed and given 10 frames first, so a window left open by the previous
		// probe cannot count as opening again.
		TestGame.Run("call StageSelectManager/ReadyWindow Close", "frames 10", "tap StageMap/" + stage, "frames 1");
		return Object.FindObjectOfType<StageSelectManager>().readyWindow.openFlag;
	}

	/// <summary>Plays the stage that the command opens to its clear: its missions are taken as done, then a group is released.</summary>
	static void PlayToClear(string open)
	{
		TestGame.Run(open, "frames 1", "tap StageSelectManager/ReadyWindow/Window/Play", "frames 60", "frames 95");
		BlockManager blocks = Object.FindObjectOfType<BlockManager>();
		StageModeManager mode = Object.FindObjectOfType<StageModeManager>();
		UILabel title = Shell.Find("ResultWindow/titleLabel").GetComponent<UILabel>();
		// Up to 81 taps, one per cell of a 9 by 9 board, stopping once the result title has text.
		// Cell i maps to Block(1 + i/9)_(i%9), so i = 10 taps Block2_1.
		for (int i = 0; i < 81 && title.text == ""; i++)
		{
			// Goals and score are set again before every tap, so the first tap that releases a
			// group finds the stage complete.
			blocks.plateTotal = blocks.clearBlockExist = blocks.enemyTotal = blocks.flowerNeed = 0;
			mode.colorRestTotals = mode.colorRestTotals.Select(rest => 0).ToList();
			Object.FindObjectOfType<Score>().currentValue = mode.scoreStar1;
			TestGame.Run("tap BlockManager/Block" + (1 + i / 9) + "_" + i % 9, "frames 1");
		}
		Assert.Equal("Clear!", title.text);
	}

	[Fact]
	public void ANewPlayerOpensStageOneOnlyAndItsClearOpensStageTwo()
	{
		TestGame.Start();
		TestGame.Run("frames 3", "call SceneManager2 Load StageSelect000", "frames 1");
		Assert.False(ReadyWindowOpens("002"));
		Assert.True(ReadyWindowOpens("001"));
		TestGame.Run("call StageSelectManager/ReadyWindow Close", "frames 10");
		// Clearing 001 records its stars, which must open 002 but not 003.
		PlayToClear("tap StageMap/001");
		TestGame.Run("call SceneManager2 Load StageSelect000", "frames 1");
		Assert.True(ReadyWindowOpens("002"));
		Assert.False(ReadyWindowOpens("003"));
	}

	[Fact]
	public void AStageUnlockBoughtWithDiamondsGivesTheNextStageAStar()
	{
		TestGame.Start();
		TestGame.Run("frames 3");
		// One two-star entry marks stage 1 as cleared. The 30 diamonds pay the unlock exactly,
		// leaving 0, and the unlock adds a one-star entry and sets level to 3.
		SaveData.instance.data.stageStars.Add(2);
		SaveData.instance.data.diamondPoint = 30;
		TestGame.Run("call SceneManager2 Load StageSelect000", "frames 1");
		Assert.False(ReadyWindowOpens("003"));
		TestGame.Run("call StageUnlockButton OpenBuyWindow", "frames 10", "tap StageUnlockWindow/Body/Yes", "frames 5");
		Assert.Equal(0, SaveData.instance.data.diamondPoint);
		// 星は下げない
		Assert.Equal(new[] { 2, 1 }, SaveData.instance.data.stageStars);
		Assert.Equal(3, SaveData.instance.data.level);
		Assert.True(ReadyWindowOpens("003"));
		// ダイヤが足りなければ何も開かない
		TestGame.Run("call StageUnlockButton OpenBuyWindow", "frames 10", "tap StageUnlockWindow/Body/Yes", "frames 5");
		Assert.True(Shell.Find("NotEnough/Window/Window").activeSelf);
		Assert.Equal(2, SaveData.instance.data.stageStars.Count);
	}

	[Fact]
	public void TheClearedStagesResultSharesThatStage()
	{
		TestGame.Start();
		TestGame.Run("frames 3");
		// A one-star entry for stage 1 is enough to open stage 002, which is then played to its
		// clear.
		SaveData.instance.data.stageStars.Add(1);
		TestGame.Run("call SceneManager2 Load StageSelect000", "frames 1");
		PlayToClear("tap StageMap/002");
		// Waits for the resisteredId from the server before the share is tapped.
		TestGame.Until(() => !string.IsNullOrEmpty(SaveData.instance.data.resisteredId));
		Assert.True(Shell.Find("ResultWindow/StageShareButton").activeInHierarchy);
		Assert.Contains("ステージ2をクリアしたよ！", TestGame.Log(() => TestGame.Run("tap ResultWindow/StageShareButton", "tap ResultWindow/StageShareButton")));
		TestGame.Until(() => TestGame.server.Table("userAction").Count == 1);
		// The share is recorded as a userAction row with action_category 201 and the stage number
		// in action_state01.
		Assert.Equal("201", TestGame.server.Table("userAction").Single()["action_category"]);
		Assert.Equal("2", TestGame.server.Table("userAction").Single()["action_state01"]);
	}

	[Fact]
	public void APlayersStageClearOffersNoShare()
	{
		TestGame.Start();
		TestGame.Run("frames 3", "call SceneManager2 Load StageSelect000");
		// The test waits until three UserStage entries are active before playing one of them, a
		// stage made by a player.
		TestGame.Until(() => Object.FindObjectsOfType<UserStage>().Count(s => s.gameObject.activeSelf) == 3);
		PlayToClear("call UserStageManager/UserStage(Clone) Play");
		Assert.False(Shell.Find("ResultWindow/StageShareButton").activeInHierarchy);
	}
}
