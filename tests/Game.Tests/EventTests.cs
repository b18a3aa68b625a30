using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The event on the stage map: the current event, the ranking, the rewards, the scores that stage results post.</summary>
public class EventTests
{
	static string Now(double days)
	{
		return DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss");
	}

	/// <summary>Another player's phone has sent its name and its score in the current event.</summary>
	static void Player(string deviceId, string name, int score)
	{
		VisitTests.Post("user/updateUserStatus", "device_id", deviceId, "user_name", name, "country_code", "gb");
		VisitTests.Post("battle/insertEventUserScore", "device_id", deviceId, "user_value01", score.ToString(), "login_datetime", Now(0));
	}

	/// <summary>From the start to the stage map, once the current event and its rewards have come.</summary>
	static EventRankingManager ToStageMap()
	{
		TestGame.Run("frames 3", "tap Title", "frames 2", "call SceneManager2 Load StageSelect000", "frames 1");
		EventRankingManager ev = UnityEngine.Object.FindObjectOfType<EventRankingManager>();
		TestGame.Until(() => ev.rewardWindow.activeSelf);
		return ev;
	}

	static List<RewardIndex> Rewards(EventRankingManager ev)
	{
		return ev.rewardWindow.GetComponentsInChildren<RewardIndex>(true).Where(r => r.gameObject.activeSelf).ToList();
	}

	[Fact]
	public void TheRankingShowsTheScoresInOrderWithThePlayersOwnRank()
	{
		TestGame.Start();
		SaveData.instance.data.userName = "Mika";
		Player("dev-b", "Nana", 3000);
		Player("dev-c", "Ken", 800);
		EventRankingManager ev = ToStageMap();
		// a stage result posts the player's score
		EventRankingManager.SaveUserEventData(1500);
		TestGame.Until(() => EventRankingManager.SaveSuccess);
		TestGame.Run("call EventRankingManager/EventWindow Open", "call EventRankingManager SetRanking");
		TestGame.Until(() => ev.rankingWindow.openFlag);
		Transform list = ev.rankingWindow.window.transform;
		Assert.Equal(new[] { "1th Nana 3000 GB", "2th Mika 1500 ", "3th Ken 800 GB" }, Enumerable.Range(0, 3).Select(i => list.Find("Index_" + i).GetComponent<RankingIndex>())
			.Select(r => r.rank.text + " " + r.playerName.text + " " + r.point.text + " " + r.countrySprite.spriteName));
		Assert.Equal("Rank : [2222FF]2", ev.selfRankLabel.text);
		Assert.Contains("SelfRank [\"Rank : [2222FF]2\"]", TestGame.Run("screen"));
	}

	[Fact]
	public void AStageResultPostsTheScoreOnlyWhenItBeatsThePlayersBest()
	{
		TestGame.Start();
		Player(Global.deviceId, "", 1500);
		ToStageMap();
		Assert.Equal(1500, EventRankingManager.CurrentScore);
		EventRankingManager.SaveUserEventData(1200);
		Assert.True(EventRankingManager.SaveSuccess);
		EventRankingManager.SaveUserEventData(2000);
		Assert.False(EventRankingManager.SaveSuccess);
		TestGame.Until(() => EventRankingManager.SaveSuccess);
		Assert.Equal("2000", TestGame.server.Table("eventScore").Single(r => (string)r["device_id"] == Global.deviceId)["user_value01"]);
	}

	[Fact]
	public void OnceTheEventHasEndedTheRewardOfThePlayersPlaceIsGivenOnce()
	{
		TestGame.Start();
		Player("dev-b", "Nana", 3000);
		Player(Global.deviceId, "", 1500);
		// the play period ended yesterday; the results are shown until tomorrow
		TestGame.server.Table("event")[0]["ttlEndDatetime"] = Now(-1);
		EventRankingManager ev = ToStageMap();
		Assert.True(ev.playEventButtonLock.activeSelf);
		List<RewardIndex> rewards = Rewards(ev);
		Assert.Equal(new[] { "Rank.1 ～ 1", "Rank.2 ～ 3", "Rank.4 ～ 10", "Rank.11 ～ 100" }, rewards.Select(r => r.getRankLabel.text));
		Assert.Equal(new[] { false, true, false, false }, rewards.Select(r => r.icon.color != Color.black));
		Func<List<Dictionary<string, object>>> given = () => TestGame.server.Table("present").Where(p => (string)p["device_id"] == Global.deviceId).ToList();
		Assert.Equal(5, given().Single()["element_volume"]);
		// the next start shows the rewards again, and gives nothing more
		TestGame.Restart();
		ToStageMap();
		Assert.Single(given());
	}

	[Fact]
	public void WithTheServerDownTheLoadingWindowClosesAndTheFailureShows()
	{
		TestGame.Start();
		EventRankingManager ev = ToStageMap();
		TestGame.server.Stop();
		TestGame.Run("call EventRankingManager/EventWindow Open", "call EventRankingManager SetRanking", "frames 1");
		Assert.Contains("Text [\"Loading...\"]", TestGame.Run("screen EventRankingManager/MessageWindow"));
		TestGame.Until(() => !ev.messageWindow.activeSelf);
		Assert.False(ev.rankingWindow.openFlag);
		// the next start finds no event: its button stays locked and the rewards tab says why
		TestGame.Restart();
		TestGame.Run("frames 3", "tap Title", "frames 2", "call SceneManager2 Load StageSelect000", "frames 30");
		ev = UnityEngine.Object.FindObjectOfType<EventRankingManager>();
		Assert.False(ev.eventButtonCollider.enabled);
		TestGame.Run("call EventRankingManager SwitchTab Gift");
		Assert.Contains("Text [\"Network error\"]", TestGame.Run("screen EventRankingManager/MessageWindow"));
		TestGame.Run("touch 100 100", "frames 1", "release", "frames 1");
		Assert.False(ev.messageWindow.activeSelf);
	}
}
