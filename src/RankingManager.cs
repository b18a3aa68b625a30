/*
 * Posts the value of TrainingLevelManager.ChangeLevelNum as the score through
 * FacebookManager.PostScore, with no callback.
 */
using Cross;

/// <summary>
/// オンラインランキング
/// </summary>
public class RankingManager
{
	/// <summary>育成レベルをランキングのスコアとして送る</summary>
	public static void SetScoreCageLevel()
	{
		FacebookManager.PostScore(TrainingLevelManager.ChangeLevelNum(), null);
	}
}
