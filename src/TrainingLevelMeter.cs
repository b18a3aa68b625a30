/*
 * Shows the training level number, the experience earned within that level and a fill meter, all
 * from the thresholds in SaveData.trainingList. TrainingLevelManager calls UpdateLevel after each
 * experience gain, and Start draws it once unless visit mode hides the whole object.
 */
using UnityEngine;

public class TrainingLevelMeter : MonoBehaviour
{
    public TrainingLevelManager trainingLevelManager;
    public UILabel nowLevel;
    public UILabel empirical;
    public UISprite meterSprite;

	/// <summary>
	/// 開始時の処理
	/// </summary>
	private void Start ()
    {
        if (VisitManager.VisitMode)
        {
            gameObject.SetActive(false);
            return;
        }
        UpdateLevel();
	}

    /// <summary>
    /// メーターの表示更新
    /// </summary>
    public void UpdateLevel()
    {
        // level is the zero-based table index, and progress is measured from the previous
        // threshold. With thresholds 10, 30, 60 and exp 25, level is 1, now 15 and next 20, giving
        // a fill of 0.75 and the label 2.
        int level = TrainingLevelManager.ChangeLevelNum() - 1;
        int now, next;
        if (level > 0)
        {
            now = SaveData.instance.data.trainingExp - SaveData.instance.trainingList[level - 1].exp;
            next = SaveData.instance.trainingList[level].exp - SaveData.instance.trainingList[level - 1].exp;
        }
        else
        {
            now = SaveData.instance.data.trainingExp;
            next =SaveData.instance.trainingList[level].exp;
        }
        nowLevel.text = (level + 1).ToString();
        // A span of zero or less between thresholds shows MAX and a full meter.
        if (next > 0)
        {
            empirical.text = now.ToString();
        }
        else
        {
            empirical.text = "MAX";
        }
        meterSprite.fillAmount = (next > 0) ? (float)now / next : 1f;
    }
}
