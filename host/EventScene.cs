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
		ev.eventWindow = Window("EventWindow", ev.transform);
		Transform inside = ev.eventWindow.window.transform;
		ev.rewardWindow = Hidden("RewardWindow", inside);
		ev.rewardIndexOriginal = Scenes.Add<RewardIndex>("RewardIndex", ev.rewardWindow.transform);
		ev.rankingWindow = Window("RankingWindow", inside);
		Transform list = ev.rankingWindow.window.transform;
		ev.selfRankLabel = Scenes.Add<UILabel>("SelfRank", list);
		ev.reloadLabel = Scenes.Add<UILabel>("Reload", list);
		ev.indexOriginal = Scenes.Add<RankingIndex>("RankingIndex", list);
		ev.indexSelf = Scenes.Add<RankingIndex>("SelfIndex", list);
		ev.informationWindow = Hidden("InformationWindow", inside);
		ev.informationLabel = Scenes.Add<UILabel>("Text", ev.informationWindow.transform);
		ev.messageWindow = new GameObject("MessageWindow");
		ev.messageWindow.transform.parent = ev.transform;
		ev.messageText = Scenes.Add<UILabel>("Text", ev.messageWindow.transform);
	}

	/// <summary>A MessageWindow with its window object, to put what it shows inside.</summary>
	public static MessageWindow Window(string name, Transform parent)
	{
		MessageWindow w = Scenes.Add<MessageWindow>(name, parent);
		w.window = new GameObject("Window");
		w.window.transform.parent = w.transform;
		return w;
	}

	static GameObject Hidden(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.SetActive(false);
		return g;
	}
}
