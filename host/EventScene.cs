using UnityEngine;

/// <summary>
/// The event window of the stage map ("StageSelect000"): EventRankingManager, its tabs' windows inside the event window,
/// and the rows that the ranking and reward lists are copied from. The rest is filled as the scene file would.
/// </summary>
public static class EventScene
{
	public static void Build()
	{
		EventRankingManager ev = Scenes.Add<EventRankingManager>("EventRankingManager");
		ev.eventWindow = Scenes.Window("EventWindow", ev.transform);
		Transform inside = ev.eventWindow.window.transform;
		ev.rewardWindow = Empty("RewardWindow", inside, false);
		ev.rewardIndexOriginal = Scenes.Add<RewardIndex>("RewardIndex", ev.rewardWindow.transform);
		ev.rankingWindow = Scenes.Window("RankingWindow", inside);
		Transform list = ev.rankingWindow.window.transform;
		ev.selfRankLabel = Scenes.Add<UILabel>("SelfRank", list);
		ev.reloadLabel = Scenes.Add<UILabel>("Reload", list);
		ev.indexOriginal = Scenes.Add<RankingIndex>("RankingIndex", list);
		ev.indexSelf = Scenes.Add<RankingIndex>("SelfIndex", list);
		ev.informationWindow = Empty("InformationWindow", inside, false);
		ev.informationLabel = Scenes.Add<UILabel>("Text", ev.informationWindow.transform);
		ev.messageWindow = Empty("MessageWindow", ev.transform, true);
		ev.messageText = Scenes.Add<UILabel>("Text", ev.messageWindow.transform);
	}

	static GameObject Empty(string name, Transform parent, bool active)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}
}
