/// <summary>
/// Play Games achievement names; the names are the first column of the tab-separated text
/// (Resources/GooglePlayGamesAchievementId) that GooglePlayGamesAchievementId reads.
/// </summary>
public enum GooglePlayGamesAchievementIdName
{
	Stroke_10,
	Stroke_100,
	Stroke_1000,
	Eat_10,
	Eat_100,
	Eat_1000,
}
