using System.Linq;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using Xunit;

/// <summary>Visits: the player's home sent to the server, the list of other homes, a visit in "Cage" with its friend strokes, and home again.</summary>
public class VisitTests
{
	/// <summary>What another player's phone posts to the server stand-in; its answer.</summary>
	public static JsonOperation Post(string path, params string[] form)
	{
		bool done = false;
		JsonOperation jo = JsonManager.Create(TestGame.server.Url + "/ForestLife_2Web/rest/" + path, null, null, j => done = true, form);
		jo.Start();
		TestGame.Until(() => done);
		return jo;
	}

	/// <summary>A new start with the first pet put in the cage; another player, Nana, has sent her home with two pets and a bed.</summary>
	internal static void StartWithNanasHome()
	{
		TestGame.Start();
		Post("user/updateUserStatus", "device_id", "dev-b", "user_name", "Nana", "country_code", "GB");
		Post("friend/updateUserOuchiInfo", "device_id", "dev-b", "cats", "5_120_7_100_-1_-1", "house", "3_10_20", "floor", "4");
		TestGame.Until(() => SaveData.instance.CheckHaveCat(1) && MainManager.instance.informationDialog.openFlag);
		TestGame.Run("tap MainManager/InformationDialog/Window/Close", "tap Title", "frames 2", "call CageManager ChangeCatAtlas 1 0 1", "frames 1");
	}

	/// <summary>The house select lists the other players' homes.</summary>
	internal static void OpenHouseSelect()
	{
		TestGame.Run("call CageManager/VisitManager OpenVisitWindow");
		TestGame.Until(() => Shell.Find("CageManager/VisitManager/VisitWindow/Window").transform.Find("VisitUserButton 0") != null);
		TestGame.Run("frames 1");
	}

	/// <summary>Nana's button loads the Cage with her home.</summary>
	static void VisitNana()
	{
		OpenHouseSelect();
		TestGame.Run("tap CageManager/VisitManager/VisitWindow/Window/VisitUserButton 0");
		TestGame.Until(() => VisitManager.VisitMode && Pet(5) != null);
		CloseWindows();
	}

	/// <summary>The player closes the windows that are open (the first visit's explanation, news), as their buttons do.</summary>
	static void CloseWindows()
	{
		TestGame.Run("frames 1");
		foreach (MessageWindow w in Object.FindObjectsOfType<MessageWindow>()) if (w.openFlag) w.Close();
	}

	/// <summary>The pet of that kind walking in the cage, if any.</summary>
	internal static CatManager Pet(int catNo)
	{
		return Object.FindObjectsOfType<CatManager>().FirstOrDefault(c => !c.iconFlag && c.catNo == catNo);
	}

	/// <summary>Strokes the pet each time it is free again (a stroke, a nap or a meal takes a while).</summary>
	static void Stroke(int catNo, int times)
	{
		for (int i = 0; i < times; i++)
		{
			for (int f = 0; f < 900 && !Pet(catNo).CheckDoubleTouchCome(); f++) Engine.Frame();
			TestGame.Run("call CageManager/Cat" + catNo + " TouchEventDown", "call CageManager/Cat" + catNo + " TouchEventUp", "frames 1");
		}
	}

	[Fact]
	public void AVisitShowsTheirPetsCountsAStrokeAndGoingHomeShowsOurs()
	{
		StartWithNanasHome();
		OpenHouseSelect();
		string list = TestGame.Run("screen CageManager/VisitManager/VisitWindow/Window");
		Assert.Contains("VisitUserButton 0", list);
		Assert.Contains("userName [\"Nana\"]", list);
		Assert.Contains("bed <bed_3>", list);
		VisitNana();
		Assert.Equal(1.2f, Pet(5).scale, 3);
		Assert.NotNull(Pet(7));
		Assert.Null(Pet(1));
		Assert.Contains("friendName [\"Nana\"]", TestGame.Run("frames 1", "screen"));
		Stroke(5, 1);
		Assert.Equal(100f, VisitManager.FriendStrokeValue);
		TestGame.Run("call CageManager/VisitManager SetVisitReturnCage", "frames 2");
		Assert.False(VisitManager.VisitMode);
		Assert.NotNull(Pet(1));
		Assert.Null(Pet(5));
	}

	[Fact]
	public void AFullMeterGivesOneLifeAVisitAndNoMoreAfterThreeADay()
	{
		StartWithNanasHome();
		SaveData.instance.data.friendStrokeGetNum = 2;
		int lives = SaveData.instance.data.chancePoint;
		VisitNana();
		Stroke(5, 9);
		Assert.Equal(900f, VisitManager.FriendStrokeValue);
		Assert.Equal(lives, SaveData.instance.data.chancePoint);
		Stroke(5, 1);
		Assert.Equal(lives + 1, SaveData.instance.data.chancePoint);
		Assert.Equal(3, SaveData.instance.data.friendStrokeGetNum);
		TestGame.Until(() => TestGame.server.Table("userAction").Count(a => (string)a["action_category"] == "104") == 1);
		Stroke(5, 1);
		Assert.Equal(0f, VisitManager.FriendStrokeValue);
		TestGame.Run("call CageManager/VisitManager SetVisitReturnCage", "frames 2");
		VisitNana();
		Stroke(5, 1);
		Assert.Equal(0f, VisitManager.FriendStrokeValue);
		Assert.Equal(lives + 1, SaveData.instance.data.chancePoint);
		// the next day the limit starts again
		SaveData.instance.data.loginDate = "2000-01-01";
		TestGame.Restart();
		Assert.Equal(0, SaveData.instance.data.friendStrokeGetNum);
	}

	[Fact]
	public void ThePlayersHomeIsSentWithTheirPetForOthersToVisit()
	{
		StartWithNanasHome();
		// the next start sends the home with the pet that was put in the cage
		TestGame.Restart();
		TestGame.Until(() => TestGame.server.Table("ouchi").Any(h => (string)h["device_id"] == Global.deviceId && ((string)h["cats"]).StartsWith("1_")));
		Assert.Equal(30, ((string)TestGame.server.Table("ouchi").Last(h => (string)h["device_id"] == Global.deviceId)["cats"]).Split('_').Length);
		VisitManager.VisitUser seen = Post("friend/loadOuchiUserList", "device_id", "dev-b").GetJson<VisitManager.VisitUser>();
		Assert.Equal(1, seen.userList.Single().catId);
		Assert.Equal(SaveData.instance.data.user_id, seen.userList.Single().userId);
	}
}
