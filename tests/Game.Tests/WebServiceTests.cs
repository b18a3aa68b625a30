using System.Collections.Generic;
using System.Linq;
using Cross.WebService;
using UnityEngine;
using Xunit;
using CrossService = Cross.WebService.Service;

/// <summary>The public web calls, through the real JsonManager, WWW and the server stand-in.</summary>
public class WebServiceTests
{
	[Fact]
	public void LoginAnswersWhatRegisterStoredAndRenameKeepsTheUser()
	{
		TestGame.Start();
		User registered = null, loggedIn = null, renamed = null;
		// The CrossService calls take the success, failure and finish callbacks last, in that
		// order, and null leaves a case unhandled.
		CrossService.UserRegister("dev-a", "JP", "Mika", 1, "Android", j => registered = j.GetJson<User>(), null, null);
		TestGame.Until(() => registered != null);
		CrossService.UserLogin("dev-a", 1, j => loggedIn = j.GetJson<User>(), null, null);
		TestGame.Until(() => loggedIn != null);
		// Login with the same device id must return the resisteredId that register gave.
		Assert.Equal(registered.resisteredId, loggedIn.resisteredId);
		Assert.Equal("Mika", loggedIn.userName);
		CrossService.UpdateUserName("dev-a", "Nana", j => renamed = j.GetJson<User>(), null, null);
		TestGame.Until(() => renamed != null);
		Assert.Equal(registered.resisteredId, renamed.resisteredId);
		Assert.Equal("Nana", renamed.userName);
	}

	[Fact]
	public void UnknownDeviceOrStoppedServerRunsTheFailureCallback()
	{
		TestGame.Start();
		bool failed = false, finished = false;
		// The test waits on finish, which runs in either outcome, and then checks that failure was
		// the one taken.
		CrossService.UserLogin("nobody", 1, null, j => failed = true, j => finished = true);
		TestGame.Until(() => finished);
		Assert.True(failed);
		// Once the server is stopped, even a register for a fresh device must reach the failure
		// callback.
		TestGame.server.Stop();
		failed = finished = false;
		CrossService.UserRegister("dev-b", "JP", "Mika", 1, "Android", null, j => failed = true, j => finished = true);
		TestGame.Until(() => finished);
		Assert.True(failed);
	}

	[Fact]
	public void UserStatusIsLoadedBackAndADeviceChangeMovesTheUser()
	{
		TestGame.Start();
		Answer status = null, loaded = null, code = null, changed = null;
		global::Service.UpdateUserStatus(j => status = j.GetJson<Answer>(), null, null, "1", "dev-a", "JP", "Mika",
			12, 300, 0, 30, 4, 0, 0, 5, 100, "a", "e", "d", "1,2,3", true, "", 1, 1, 0);
		TestGame.Until(() => status != null);
		global::Service.LoadUserStatusJewel12(j => loaded = j.GetJson<Answer>(), null, null, "dev-a");
		TestGame.Until(() => loaded != null);
		Assert.Equal("1,2,3", loaded.userItems);
		global::Service.DeviceLoadChangeCode(j => code = j.GetJson<Answer>(), null, null, "dev-a");
		TestGame.Until(() => code != null);
		bool refused = false;
		// The change code here is not the one just loaded, so the call must be refused before the
		// real code is tried.
		global::Service.DeviceExecuteDeviceChange(null, j => refused = true, null, "dev-b", code.resistered_id, "0");
		TestGame.Until(() => refused);
		global::Service.DeviceExecuteDeviceChange(j => changed = j.GetJson<Answer>(), null, null, "dev-b", code.resistered_id, code.change_code);
		TestGame.Until(() => changed != null);
		Assert.Equal("dev-a", changed.deviceId);
		Assert.Equal(status.user_id, changed.user_id);
	}

	/// <summary>The fields of the server's answers that these calls read.</summary>
	public class Answer
	{
		/// <summary>
		/// These names must match the answer's keys as written.
		/// </summary>
		public int user_id;
		public string deviceId, userItems, resistered_id, change_code;
	}

	[Fact]
	public void PuzzleFinishIsRecordedByTheServer()
	{
		TestGame.Start();
		StagePlayStatusPuzzle play = new GameObject("Play").AddComponent<StagePlayStatusPuzzle>();
		play.Play(7, 2);
		TestGame.Run("frames 30");
		play.Finish(CrossService.StageResultType.Success, 1200, 3, 20, 14, false, null, null, null);
		// The last stored row is read, and its stageId is the string "7" from Play(7, 2).
		TestGame.Until(() => TestGame.server.Table("stageHistoryPlay").Count > 0);
		Dictionary<string, object> row = TestGame.server.Table("stageHistoryPlay").Last();
		Assert.Equal("7", row["stageId"]);
	}
}
