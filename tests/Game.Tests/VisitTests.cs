using System.Collections.Generic;
using System.Linq;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using Xunit;

/// <summary>Visits: the player's home sent to the server, the list of other homes, a visit in "Cage" with its friend strokes, and home again.</summary>
public class VisitTests
{
	/// <summary>What another player's phone posts to the server stand-in.</summary>
	public static void Post(string path, params string[] form)
	{
		bool done = false;
		JsonManager.Create(TestGame.server.Url + "/ForestLife_2Web/rest/" + path, null, null, j => done = true, form).Start();
		TestGame.Until(() => done);
	}

	/// <summary>A new start with the first pet put in the cage; another player, Nana, has sent her home with two pets and a bed.</summary>
	static void StartWithNanasHome()
	{
		TestGame.Start();
		Post("user/updateUserStatus", "device_id", "dev-b", "user_name", "Nana", "country_code", "GB");
		Post("friend/updateUserOuchiInfo", "device_id", "dev-b", "cats", "5_120_7_100_-1_-1", "house", "3_10_20", "floor", "4");
		TestGame.Until(() => SaveData.instance.CheckHaveCat(1));
		TestGame.Run("tap Title", "frames 2", "call CageManager ChangeCatAtlas 1 0 1", "frames 1");
	}

	/// <summary>The house select lists Nana; her button loads the Cage with her home.</summary>
	static void VisitNana()
	{
		TestGame.Run("call VisitManager OpenVisitWindow");
		TestGame.Until(() => Shell.Find("VisitManager/VisitWindow/Window").transform.childCount > 1);
		TestGame.Run("tap VisitManager/VisitWindow/Window/VisitUserButton 0");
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
	static CatManager Pet(int catNo)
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
		TestGame.Run("call VisitManager OpenVisitWindow");
		TestGame.Until(() => Shell.Find("VisitManager/VisitWindow/Window").transform.childCount > 1);
		string list = TestGame.Run("frames 1", "screen");
		Assert.Contains("VisitUserButton 0", list);
		Assert.Contains("userName [\"Nana\"]", list);
		Assert.Contains("bed <bed_3>", list);
		TestGame.Run("tap VisitManager/VisitWindow/Window/VisitUserButton 0");
		TestGame.Until(() => VisitManager.VisitMode && Pet(5) != null);
		CloseWindows();
		Assert.Equal(1.2f, Pet(5).scale, 3);
		Assert.NotNull(Pet(7));
		Assert.Null(Pet(1));
		Assert.Contains("friendName [\"Nana\"]", TestGame.Run("frames 1", "screen"));
		Stroke(5, 1);
		Assert.Equal(100f, VisitManager.FriendStrokeValue);
		TestGame.Run("call VisitManager SetVisitReturnCage", "frames 2");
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
		Stroke(5, 1);
		Assert.Equal(0f, VisitManager.FriendStrokeValue);
		TestGame.Run("call VisitManager SetVisitReturnCage", "frames 2");
		VisitNana();
		Stroke(5, 1);
		Assert.Equal(0f, VisitManager.FriendStrokeValue);
		Assert.Equal(lives + 1, SaveData.instance.data.chancePoint);
		TestGame.Run("call VisitManager SetVisitReturnCage", "frames 2");
	}

	[Fact]
	public void ThePlayersHomeIsSentWithTheirPetForOthersToVisit()
	{
		StartWithNanasHome();
		// 次の起動で、最初のどうぶつのいるお家を送る
		TestGame.Restart();
		TestGame.Until(() => TestGame.server.Table("ouchi").Any(h => (string)h["device_id"] == Global.deviceId && ((string)h["cats"]).StartsWith("1_")));
		Dictionary<string, object> home = TestGame.server.Table("ouchi").Last(h => (string)h["device_id"] == Global.deviceId);
		Assert.Equal(30, ((string)home["cats"]).Split('_').Length);
	}
}
