/*
 * Drives the game through the TestGame harness and checks the player's saved data: coins and item
 * rows that must be kept across a restart, lookups and state sums in ORMAccess, and screens,
 * buttons and log lines that follow the data. Each test starts a fresh game, changes
 * SaveData.instance directly, then runs frames before reading the result, because the screen and
 * buttons only show a change after a frame.
 */
using UnityEngine;
using Xunit;
using Category = ORMAccess.CategoryType;
using UseFlag = ORMAccess.UseFlagType;

/// <summary>The player's data (SaveData, ORMAccess) and the files that show it.</summary>
public class DataTests
{
	[Fact]
	public void FirstStartMakesANewPlayerWhoseCoinsAndItemsSurviveARestart()
	{
		TestGame.Start();
		TestGame.Run("frames 2");
		Assert.Equal("test-device-0001", Global.deviceId);
		Assert.Equal(0, SaveData.instance.data.coinNum);
		SaveData.instance.data.coinNum += 150;
		// A bed numbered 3 with identity 1, set in cage 1; after the restart the same category,
		// number and identity must still find it.
		SaveData.instance.oRMAccess.InsertDataItem(Category.Bed, 3, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, UseFlag.Cage1);
		TestGame.Restart();
		TestGame.Run("frames 2");
		Assert.Equal(150, SaveData.instance.data.coinNum);
		Assert.NotNull(SaveData.instance.oRMAccess.GetDataItemOne(Category.Bed, 3, 1));
	}

	[Fact]
	public void ItemsAreFoundByCategoryNumberAndIdentityAndStatesAddUp()
	{
		TestGame.Start();
		ORMAccess orm = SaveData.instance.oRMAccess;
		orm.InsertDataItem(Category.Cat, 2, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, UseFlag.Cage1);
		orm.InsertDataItem(Category.Cat, 2, 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, UseFlag.Get);
		orm.InsertDataItem(Category.Bowl, 2, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, UseFlag.Cage1);
		// A list by number matches both cats numbered 2, and the bowl is left out by its category;
		// a list by use flag matches only the Cage1 cat.
		Assert.Equal(2, orm.GetDataItemList(Category.Cat, 2).Count);
		Assert.Single(orm.GetDataItemList(Category.Cat, UseFlag.Cage1));
		// The fifth InsertDataItem argument comes back as state03, and GetDataItemOne's third
		// argument picks the row by it: 2 finds a row, 3 finds none.
		Assert.Equal(2, orm.GetDataItemOne(Category.Cat, 2, 2).state03);
		Assert.Null(orm.GetDataItemOne(Category.Cat, 2, 3));
		// AddDataState returns the new total of state09 on the matched row: 0 + 5 = 5, then 5 + 7
		// = 12, while the row with identity 1 stays 0 and an absent number returns 0.
		Assert.Equal(5, orm.AddDataState(Category.Cat, 2, 2, 9, 5));
		Assert.Equal(12, orm.AddDataState(Category.Cat, 2, 2, 9, 7));
		Assert.Equal(0, orm.GetDataItemOne(Category.Cat, 2, 1).state09);
		Assert.Equal(0, orm.AddDataState(Category.Cat, 9, 1, 9, 7));
	}

	[Fact]
	public void PossessionItemShowsHowManyThePlayerHolds()
	{
		TestGame.Start();
		TestGame.Run("frames 3", "tap Title", "frames 2");
		SaveData.instance.data.chancePoint = 3;
		Assert.Contains("Count [\"x3\"]", TestGame.Run("frames 1", "screen"));
	}

	[Fact]
	public void CreateStageButtonUnlocksAtLevelFiveWithItsFingerUntilClicked()
	{
		TestGame.Start();
		SceneManager2.instance.Load("StageSelect000");
		TestGame.Run("frames 2");
		CreateStageButton button = Object.FindObjectOfType<CreateStageButton>();
		Assert.True(button.lockObj.activeSelf);
		Assert.False(button.colider.enabled);
		// Level 5 unlocks the button, but only after the next frame.
		SaveData.instance.data.level = 5;
		TestGame.Run("frames 1");
		Assert.False(button.lockObj.activeSelf);
		Assert.True(button.colider.enabled);
		Assert.True(button.finger.activeSelf);
		TestGame.Run("call CreateStageButton Click", "frames 1");
		Assert.False(button.finger.activeSelf);
	}

	[Fact]
	public void TitleAdPlaysOnceWhenTheSettingsSaySo()
	{
		TestGame.Start();
		Assert.DoesNotContain("AdController.Play", TestGame.Log(() => TestGame.Run("frames 10")));
		// AdDispStage is 5 in the settings: four cleared stages show the title ad
		TestGame.Start();
		SaveData.instance.data.stageStars.AddRange(new[] { 3, 3, 2, 1 });
		string log = TestGame.Log(() => TestGame.Run("frames 10"));
		// Splitting on the call name gives one more piece than the number of calls, so exactly one
		// ad must have played.
		Assert.Equal(1, log.Split("AdController.Play").Length - 1);
	}

	[Fact]
	public void MatInitReportsTheSessionToTheTrackingStandIn()
	{
		TestGame.Start();
		string log = TestGame.Log(() => TestGame.Run("frames 1"));
		Assert.Contains("MATBinding.MeasureSession", log);
	}
}
