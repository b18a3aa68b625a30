/*
 * Checks the Cage's friend and sharing features against the test server, asserting both what the
 * screen shows and the rows the server records. ToCage waits until the invite reward panel holds
 * rows and the player has a registered id, because the invite tests read that id as the player's
 * own code. Friend registers a second device and returns its id. Server answers arrive over
 * several frames, so the tests poll with TestGame.Until or step frames with Wait. Dispose logs out
 * and clears the two environment variables so that no test inherits another's login or
 * installed-apps setting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Friends and sharing in the Cage: invite codes, Facebook, tweets and LINE, screenshots and shares.</summary>
public class FriendsTests : IDisposable
{
	/// <summary>The Facebook session and the settings do not outlast a test.</summary>
	public void Dispose()
	{
		// Logout only runs when a session exists.
		if (FB.IsLoggedIn) FB.Logout();
		// Passing null deletes the variable, which the tweet and LINE tests set to mark apps as
		// installed.
		Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", null);
		Environment.SetEnvironmentVariable("GAME_FACEBOOK_FILE", null);
	}

	/// <summary>From the start to the Cage, once the invite rewards have come.</summary>
	static void ToCage()
	{
		TestGame.Start();
		TestGame.Run("frames 3", "tap Title");
		// Both conditions are needed: the panel must hold more than one child, and resisteredId
		// must be filled in, because the tests submit or share the player's own code.
		TestGame.Until(() => Shell.Find("Invite/RewardWindow/Window/Panel").transform.childCount > 1 && SaveData.instance.data.resisteredId != "");
	}

	/// <summary>Frames while the server's answers come in.</summary>
	static void Wait()
	{
		// A fixed 20 frames with 10 ms sleeps, with no condition to wait for, so a test can check
		// that nothing more happened in that time.
		for (int i = 0; i < 20; i++)
		{
			TestGame.Run("frames 1");
			System.Threading.Thread.Sleep(10);
		}
	}

	/// <summary>Another phone that plays the game: its serial code.</summary>
	static string Friend()
	{
		WebServiceTests.Answer status = null;
		// The tests only use the device id "friend-phone" and the resistered_id of the answer; the
		// lambda stores the parsed answer so the Until below can wait for it.
		global::Service.UpdateUserStatus(j => status = j.GetJson<WebServiceTests.Answer>(), null, null, "1", "friend-phone", "JP", "Mika",
			12, 300, 0, 30, 4, 0, 0, 5, 100, "a", "e", "d", "", true, "", 1, 1, 0);
		TestGame.Until(() => status != null);
		return status.resistered_id;
	}

	static string Text(string path)
	{
		return Shell.Find(path).GetComponent<UILabel>().text;
	}

	static void LogIn()
	{
		// The button toggles the session, so it is tapped only when logged out; tapping it while
		// logged in would log out, as the button test shows.
		if (!FB.IsLoggedIn) TestGame.Run("tap FacebookButton");
		TestGame.Until(() => FB.IsLoggedIn);
	}

	[Fact]
	public void AFriendsCodeIsTakenAndFriendsWhoEnterOursReachTheRewards()
	{
		ToCage();
		// A new player has no friends who entered the code: 0 of 5.
		Assert.Contains("Num [\"0 / 5\"]", TestGame.Run("call Invite OpenRewardWindow", "screen"));
		string code = Friend();
		TestGame.Run("call Invite OpenInviteCodeWindow", "type Invite/CodeWindow/Window/Input " + code, "call Invite SubmitInviteOkButton");
		TestGame.Until(() => SaveData.instance.data.inviteCodeFlag);
		// On success the error label reads "Success", inviteCodeFlag is set and the code window
		// closes.
		Assert.Equal("Success", Text("Invite/CodeWindow/Window/Error"));
		Assert.False(Shell.Find("Invite/CodeWindow/Window").activeSelf);
		// the friend's phone enters ours; at the next start the first reward is reached
		ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(TestGame.server.Url + "/ForestLife_2Web/rest/user/submitInviteCode",
			"device_id", "friend-phone", "invite_code", SaveData.instance.data.resisteredId).Start();
		// Two rows: this phone's entry of the friend's code and the friend's entry of ours.
		TestGame.Until(() => TestGame.server.Table("inviteCode").Count == 2);
		TestGame.Restart();
		TestGame.Run("frames 3", "tap Title");
		TestGame.Until(() => Shell.Find("Invite/RewardWindow/Window/Panel").transform.childCount > 1);
		// After the restart one friend counts, 1 of 5, and the first reward row is marked Clear.
		Assert.Contains("Num [\"1 / 5\"]", TestGame.Run("call Invite OpenRewardWindow", "screen"));
		Assert.True(Shell.Find("Invite/RewardWindow/Window/Panel/Row(Clone)/Clear").activeSelf);
	}

	/// <summary>
	/// The case "own" is replaced by the player's resisteredId, and "friend" by a freshly
	/// registered friend's code; "99999" and the empty code are sent as they are.
	/// </summary>
	[Theory]
	[InlineData("own", "It's your ID")]
	[InlineData("99999", "Invalid ID")]
	[InlineData("", "Invalid ID")]
	[InlineData("friend", "Previously entered ID")]
	public void AWrongCodeShowsItsError(string code, string error)
	{
		ToCage();
		string friend = Friend();
		if (code == "friend")
		{
			// this phone entered the friend's code before (the server keeps it)
			TestGame.server.Table("inviteCode").Add(new System.Collections.Generic.Dictionary<string, object> { { "device_id", Global.deviceId }, { "invite_code", friend } });
			code = friend;
		}
		Shell.Find("Invite").GetComponent<InviteManager>().SubmitInviteCode(code == "own" ? SaveData.instance.data.resisteredId : code);
		// Waits for the error label to change from empty, and none of the cases may set
		// inviteCodeFlag.
		TestGame.Until(() => Text("Invite/CodeWindow/Window/Error") != "");
		Assert.Equal(error, Text("Invite/CodeWindow/Window/Error"));
		Assert.False(SaveData.instance.data.inviteCodeFlag);
	}

	[Fact]
	public void InviteShareSharesTheSerialCodeOnlyForARegisteredPlayer()
	{
		ToCage();
		// Reopens the reward window each poll until the Invite screen shows Share.
		TestGame.Until(() => TestGame.Run("call Invite OpenRewardWindow", "frames 1", "screen Invite").Contains("Share"));
		Assert.Contains("Serial code : " + SaveData.instance.data.resisteredId, TestGame.Log(() => TestGame.Run("tap Invite/RewardWindow/Window/Share")));
		TestGame.Until(() => TestGame.server.Table("userAction").Count == 1);
		// One userAction row is recorded for the share, with action_category "200".
		Assert.Equal("200", TestGame.server.Table("userAction")[0]["action_category"]);
		// With no registered id the share button logs no SocialConnector call and adds no server
		// row, so the table still holds one.
		SaveData.instance.data.resisteredId = "";
		Assert.DoesNotContain("SocialConnector", TestGame.Log(() => TestGame.Run("tap Invite/RewardWindow/Window/Share", "frames 10")));
		Assert.Single(TestGame.server.Table("userAction"));
	}

	[Fact]
	public void TheFacebookButtonLogsInAndOutAndShowsWhich()
	{
		ToCage();
		Assert.True(Cross.FacebookManager.Initialized);
		Assert.Contains("SignIn [\"Facebook ログイン\"]", TestGame.Run("screen"));
		LogIn();
		TestGame.Run("frames 1");
		Assert.Contains("SignOut [\"Facebook ログアウト\"]", TestGame.Run("screen"));
		// Logging in records one facebookLogin row on the server.
		TestGame.Until(() => TestGame.server.Table("facebookLogin").Count == 1);
		// The second tap toggles the session off and the label returns to sign-in.
		TestGame.Run("tap FacebookButton", "frames 2");
		Assert.False(FB.IsLoggedIn);
		Assert.Contains("SignIn [\"Facebook ログイン\"]", TestGame.Run("screen"));
	}

	[Fact]
	public void AHeartInviteTakesOneFriendReportsItAndGivesAChancePoint()
	{
		ToCage();
		LogIn();
		TestGame.Run("call FacebookInvite OpenFacebookInviteWindowHeart");
		TestGame.Until(() => Shell.Find("FacebookInvite/InviteWindow/Window").activeSelf);
		TestGame.Run("frames 1");
		// one slot: the second friend is refused
		TestGame.Run("tap FacebookInvite/InviteWindow/Window/Friends/facebookInviteButton 0", "tap FacebookInvite/InviteWindow/Window/Friends/facebookInviteButton 1");
		Assert.True(Shell.Find("FacebookInvite/InviteWindow/Window/Friends/facebookInviteButton 0/Check").activeSelf);
		Assert.False(Shell.Find("FacebookInvite/InviteWindow/Window/Friends/facebookInviteButton 1/Check").activeSelf);
		// The friend tapped first fills slot 0.
		Assert.Equal("Hana", Text("FacebookInvite/InviteWindow/Window/Slots/facebookInviteButtonDecision 0/Name"));
		int chance = SaveData.instance.data.chancePoint;
		TestGame.Run("call FacebookInvite AppRequest");
		TestGame.Until(() => Shell.Find("FacebookInvite/SuccessWindow/Window").activeSelf);
		// The single invite row holds the chosen friend's Facebook id.
		Assert.Equal("100000000000002", TestGame.server.Table("facebookInvite").Single()["receive_facebook_id"]);
		TestGame.Run("call FacebookInvite/SuccessWindow Close");
		// The chance point and the invite count are only checked after the success window is
		// closed.
		Assert.Equal(chance + 1, SaveData.instance.data.chancePoint);
		Assert.Equal(1, SaveData.instance.data.facebookInviteNum);
		// the friend invited today is not offered again
		TestGame.Run("call FacebookInvite OpenFacebookInviteWindowHeart");
		TestGame.Until(() => Shell.Find("FacebookInvite/InviteWindow/Window").activeSelf);
		Assert.DoesNotContain("Hana", Shell.Find("FacebookInvite/InviteWindow/Window/Friends").GetComponentsInChildren<UILabel>().Select(l => l.text));
	}

	[Fact]
	public void AStageInviteNeedsThreeFriendsAndUnlocksTheStage()
	{
		ToCage();
		LogIn();
		TestGame.Run("call FacebookInvite OpenFacebookInviteWindowStagePlayLock");
		TestGame.Until(() => Shell.Find("FacebookInvite/InviteWindow/Window").activeSelf);
		TestGame.Run("frames 1");
		// OK is checked before each tap, so it stays hidden with zero, one and two friends chosen
		// and appears after the third.
		for (int i = 0; i < 3; i++)
		{
			Assert.False(Shell.Find("FacebookInvite/InviteWindow/Window/OK").activeSelf);
			TestGame.Run("tap FacebookInvite/InviteWindow/Window/Friends/facebookInviteButton " + i);
		}
		Assert.True(Shell.Find("FacebookInvite/InviteWindow/Window/OK").activeSelf);
		TestGame.Run("call FacebookInvite AppRequest");
		TestGame.Until(() => Shell.Find("FacebookInvite/SuccessWindow/Window").activeSelf);
		// One facebookInvite row per chosen friend: three.
		Assert.Equal(3, TestGame.server.Table("facebookInvite").Count);
		TestGame.Run("call FacebookInvite/SuccessWindow Close");
		// kept in the saved data
		Assert.Contains("\"playUnlockList\":[" + (int)SaveData.PlayUnlockType.Facebook + "]", File.ReadAllText(Path.Combine(Application.persistentDataPath, "SaveData.json")));
	}

	[Fact]
	public void WithNoFriendsTheInviteWindowSaysSo()
	{
		// A unique temp file for each run, from a Guid in "N" form (32 hex digits), so runs cannot
		// overwrite each other's profile.
		string file = Path.Combine(Path.GetTempPath(), "facebook-alone-" + Guid.NewGuid().ToString("N") + ".json");
		// A profile with an empty friends list.
		File.WriteAllText(file, "{ \"me\": { \"id\": \"200\", \"first_name\": \"Solo\", \"name\": \"Solo\" }, \"friends\": [] }");
		// Set before ToCage starts the game; Dispose clears it.
		Environment.SetEnvironmentVariable("GAME_FACEBOOK_FILE", file);
		ToCage();
		LogIn();
		TestGame.Run("call FacebookInvite OpenFacebookInviteWindowHeart");
		TestGame.Until(() => Shell.Find("FacebookInvite/ErrorWindow/Window").activeSelf);
		Assert.Equal("No friends to invite.", Text("FacebookInvite/ErrorWindow/Window/Text"));
	}

	[Fact]
	public void ATweetGoesThroughTwitterOnlyWhenItIsInstalled()
	{
		ToCage();
		TestGame.Run("tap TweetButton");
		// With GAME_INSTALLED_APPS unset, the tweet button shows the not-installed error.
		Assert.Equal("Not installed!", Text("TweetButton/ErrorWindow/Window/Text"));
		TestGame.Run("call TweetButton/ErrorWindow Close");
		// The error window is closed first, so the check below shows the tweet does not reopen it.
		Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", "twitter");
		Assert.Contains("TwitterManager.Tweet: いっしょにあそぼう！！", TestGame.Log(() => TestGame.Run("tap TweetButton")));
		Assert.False(Shell.Find("TweetButton/ErrorWindow/Window").activeSelf);
	}

	[Fact]
	public void ALineSendWithinTheDailyLimitGivesAChancePoint()
	{
		TestGame.Start();
		// The language is set before the title tap, so the LINE error below is the Japanese text.
		PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageJapanese);
		TestGame.Run("frames 3", "tap Title", "frames 2");
		TestGame.Run("tap LineButton");
		Assert.Equal("インストールしてないよ！", Text("LineButton/ErrorWindow/Window/Text"));
		int chance = SaveData.instance.data.chancePoint;
		Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", "line");
		TestGame.Run("tap LineButton");
		// The first send of the day raises chancePoint by one.
		TestGame.Until(() => SaveData.instance.data.chancePoint == chance + 1);
		// the second send of the day is over the limit of one
		TestGame.Run("tap LineButton");
		Wait();
		// Both sends reach the server, two lineMessage rows, but chancePoint stays one above its
		// start.
		Assert.Equal(2, TestGame.server.Table("lineMessage").Count);
		Assert.Equal(chance + 1, SaveData.instance.data.chancePoint);
	}

	[Fact]
	public void AScreenshotIsSavedUnderTheDataFolderAndOfferedToShare()
	{
		ToCage();
		TestGame.Run("tap ScreenShotButton");
		TestGame.Until(() => Shell.Find("ScreenShotButton/ScreenShotWindow/Window").activeSelf);
		ScreenShotShareButton share = Shell.Find("ScreenShotButton/ScreenShotWindow/Window/Share").GetComponent<ScreenShotShareButton>();
		// The screenshot file lies under persistentDataPath and already exists when the window
		// opens.
		Assert.StartsWith(Application.persistentDataPath, share.textureUrl);
		Assert.True(File.Exists(share.textureUrl));
		Assert.Equal("SHARE", Text("ScreenShotButton/ScreenShotWindow/Window/Share/Label"));
		Assert.Contains(share.textureUrl, TestGame.Log(() => TestGame.Run("tap ScreenShotButton/ScreenShotWindow/Window/Share")));
		TestGame.Until(() => TestGame.server.Table("userAction").Count == 1);
		// The share records one userAction row with action_category "105".
		Assert.Equal("105", TestGame.server.Table("userAction")[0]["action_category"]);
	}

	[Fact]
	public void AScreenshotWhoseFolderCannotBeMadeLeavesTheButtonFree()
	{
		ToCage();
		// Plain concatenation, so the MyPictures path is appended straight after
		// persistentDataPath.
		string folder = Application.persistentDataPath + Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + "/animalsLife";
		Directory.CreateDirectory(Path.GetDirectoryName(folder));
		// A file in the folder's place makes creating that directory fail.
		File.WriteAllText(folder, "");	// the folder cannot be made
		TestGame.Run("tap ScreenShotButton", "frames 1");
		// After the failure the screenshot window stays closed.
		Assert.False(Shell.Find("ScreenShotButton/ScreenShotWindow/Window").activeSelf);
		File.Delete(folder);
		// Once the blocking file is gone a second tap opens the window, so the failure did not
		// leave the button stuck.
		TestGame.Run("tap ScreenShotButton");
		TestGame.Until(() => Shell.Find("ScreenShotButton/ScreenShotWindow/Window").activeSelf);
	}
}
