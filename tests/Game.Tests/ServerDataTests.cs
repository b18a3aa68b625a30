/*
 * Checks what the game keeps across restarts, using a test server backed by a JSON store file.
 * Each test makes a fresh store path and starts the game against it. StartAgain quits and
 * relaunches on that same store, optionally with a new data folder as for a new install or phone.
 * It stops the old server before building the new one, and publishes the new URL before the game
 * restarts, so the relaunched game reaches the new server. Assertions read both the game's
 * SaveData and the tables the server records.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the game server keeps between starts: a returning player, two phones, and its ad status.</summary>
public class ServerDataTests : IDisposable
{
	/// <summary>
	/// Clears the device id set by the two-phone test, so later tests in this class do not start as
	/// that phone.
	/// </summary>
	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
	}

	static string NewStore()
	{
		// A new GUID in the file name gives every test its own store, so server rows from one test
		// cannot show up in another.
		return Path.Combine(Path.GetTempPath(), "game-tests-server-" + Guid.NewGuid().ToString("N") + ".json");
	}

	/// <summary>The host started again: the game quits, then a new process and a new server on the same store.
	/// On a new data folder (a new install or another phone), until the player's ids have come.</summary>
	static void StartAgain(string store, bool newPhone = false)
	{
		// Quit messages go out before the engine is reset, so anything the game writes on quit is
		// saved before its state is dropped.
		Engine.SendToAll("OnApplicationQuit", null);
		Engine.Reset();
		// A fresh GAME_DATA_DIR leaves the local save empty, so the relaunched game can only get
		// the player's data back from the server.
		if (newPhone) Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		TestGame.server.Stop();
		TestGame.server = new GameServer.Server(store);
		// Url is read only after Start, so the game is given the address the new server actually
		// listens on.
		TestGame.server.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", TestGame.server.Url);
		TestGame.Restart();
		// On a new data folder the relaunch counts as finished only once the server has handed
		// back a resisteredId. Callers assert right after, so without this wait they would read an
		// empty save.
		if (newPhone) TestGame.Until(() => !string.IsNullOrEmpty(SaveData.instance.data.resisteredId));
	}

	static void ToCage()
	{
		TestGame.Until(() => SaveData.instance.CheckHaveCat(1));
		TestGame.Run("frames 3", "tap Title", "frames 2");
	}

	[Fact]
	public void ASecondStartLogsInWithoutRegisteringAgain()
	{
		string store = NewStore();
		TestGame.Start(store);
		// On an empty store the first start must register: the log shows a Register event and the
		// save flags a new user.
		Assert.Contains("TrackEvent: Register", TestGame.Log(() => TestGame.Until(() => SaveData.instance.CheckHaveCat(1) && SaveData.instance.data.newUser == 1)));
		string log = TestGame.Log(() => {
			StartAgain(store);
			ToCage();
			// the pet put in the cage is saved at the pause: the start's answers have come by then
			TestGame.Run("call CageManager ChangeCatAtlas 1 0 1", "frames 1", "pause", "resume");
			// The wait ends on an updateCatStatus3 row whose cat_state, split on underscores,
			// holds "0" at index 9. That row shows the save made at the pause reached the server.
			TestGame.Until(() => TestGame.server.Table("updateCatStatus3").Any(r => ((string)r["cat_state"]).Split('_')[9] == "0"));
		});
		// The whole relaunch, including that save, must pass without another Register, and the
		// player keeps user id 1.
		Assert.DoesNotContain("Register", log);
		Assert.Equal(1, SaveData.instance.data.user_id);
	}

	[Fact]
	public void ALoginOnANewInstallGivesBackThePetsFurnitureCollectionAndDress()
	{
		string store = NewStore();
		TestGame.Start(store);
		// the title's news is closed, the first pet put in the cage and stroked
		TestGame.Until(() => SaveData.instance.CheckHaveCat(1) && MainManager.instance.informationDialog.openFlag);
		TestGame.Run("tap MainManager/InformationDialog/Window/Close", "tap Title", "frames 2", "call CageManager ChangeCatAtlas 1 0 1", "frames 1",
			"call CageManager/Cat1 TouchEventDown", "call CageManager/Cat1 TouchEventUp", "frames 1");
		// The bed is written straight into the local item table with distinct state values, which
		// the assertion after the new install compares field by field.
		SaveData.instance.oRMAccess.InsertDataItem(ORMAccess.CategoryType.Bed, 2, 10, 20, 0, 0, 1, 0, 0, 0, 0, 0, ORMAccess.UseFlagType.Cage1);
		BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Collection, 5, 1);
		BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.DressUpGacha, (int)DressUp.Type.head, 2);
		// The pause makes the game send its data. The wait for an updateUserDress row with h "0_1"
		// makes sure the dress reached the server before the install is replaced.
		TestGame.Run("pause", "resume");
		TestGame.Until(() => TestGame.server.Table("updateUserDress").Any(r => (string)r["h"] == "0_1"));
		StartAgain(store, true);
		Tbl_User_Item cat = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0);
		Assert.Equal(1, cat.state01);
		Assert.Equal((int)ORMAccess.UseFlagType.Cage1, cat.use_flag);
		Tbl_User_Item bed = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Bed, 2, 0);
		Assert.Equal(new[] { 10, 20, 1, (int)ORMAccess.UseFlagType.Cage1 }, new[] { bed.state01, bed.state02, bed.state05, bed.use_flag });
		// Collection 5, given above, shows up at list index 4.
		Assert.Equal(1, SaveData.instance.collectionNumList[4]);
		Assert.Equal(1, SaveData.instance.GetDress(DressUp.Type.head, 2));
		Assert.Equal(0, SaveData.instance.data.newUser);
		Assert.Equal(1, SaveData.instance.data.user_id);
	}

	[Fact]
	public void TwoPhonesGetTheirOwnCodesAndTheSecondTakesTheFirstsInvite()
	{
		string store = NewStore();
		// A different GAME_DEVICE_ID before each start makes the server see two devices. That is
		// why the second start gets user id 2 and its own code.
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "phone-a");
		TestGame.Start(store);
		TestGame.Until(() => !string.IsNullOrEmpty(SaveData.instance.data.resisteredId));
		string first = SaveData.instance.data.resisteredId;
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "phone-b");
		StartAgain(store, true);
		Assert.Equal(2, SaveData.instance.data.user_id);
		Assert.NotEqual(first, SaveData.instance.data.resisteredId);
		ToCage();
		// Types the first phone's resisteredId into the invite window; inviteCodeFlag turns on
		// once the submission succeeds.
		TestGame.Run("call Invite OpenInviteCodeWindow", "type Invite/CodeWindow/Window/Input " + first, "call Invite SubmitInviteOkButton");
		TestGame.Until(() => SaveData.instance.data.inviteCodeFlag);
		Assert.Equal("Success", Shell.Find("Invite/CodeWindow/Window/Error").GetComponent<UILabel>().text);
	}

	[Fact]
	public void WithNoLifeLeftTheServersAdStatusOpensTheNoLifeWindowAndLifeOpensItsBuyWindow()
	{
		TestGame.Start();
		ToCage();
		// Uses the default store and waits until the ad status for id 22 has come from the server,
		// instead of setting it by hand.
		TestGame.Until(() => MainManager.instance.GetAdFlag(22) != null);
		SaveData.instance.data.chancePoint = 0;
		// Reloads Cage with zero lives, and EndOfFrame lets the load complete before the next
		// frame runs.
		SceneManager2.instance.Load("Cage");
		UnityEngine.Engine.EndOfFrame();
		Assert.Contains("Title [\"No Life!!\"]", TestGame.Run("frames 1", "screen NoLifeWindow"));
		Assert.True(Shell.Find("NoLifeWindow/Body/Facebook").activeInHierarchy);
		TestGame.Run("call NoLifeWindow Life", "frames 1");
		Assert.True(Shell.Find("BuyWindow/Body").activeSelf);
		Assert.Equal("Life", Shell.Find("BuyWindow/Body/Title").GetComponent<UILabel>().text);
	}
}
