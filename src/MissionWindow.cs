/*
 * Builds and shows the stage's mission list when Open is called, then hides the window after a
 * fixed time. Open skips endless events and first-time tutorial stages, appends one starred line
 * per goal found in BlockManager and StageModeManager, and sets the boss label. It opens the
 * window only if some text resulted. Update clears the window's openFlag once closeTime has
 * passed.
 */
using UnityEngine;
using System.Collections.Generic;

//========================================
/// <summary>
/// ミッションを表示する為のクラス
/// </summary>
//========================================
public class MissionWindow : MonoBehaviour
{
	/// <summary>
	/// Seconds that Update counts before clearing openFlag.
	/// </summary>
	private	const	float	closeTime	= 2.0f;

	public	MessageWindow	window;
	public	BlockManager	blockManager;
    public StageModeManager stageModeManager;
    public UILabel bossLabel;

	private	float	timer;

    /// <summary>
    /// Normal-mode stage numbers on which the mission window is withheld while the stage is new;
    /// TutorialDifficultStageList does the same for difficult mode.
    /// </summary>
    private readonly List<int> TutorialStageList = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 10, 15, 37 };
    private readonly List<int> TutorialDifficultStageList = new List<int>() { 1 };

	void Start ()
	{
	}

	public void Open ()
	{
        if (StageData.EndlessEventFlag)
        {
            return;
        }
        var stageNum = WorldManager.GetStageNumber();
        for (int i = 0, max = TutorialStageList.Count; i < max; ++i)
        {
            // A stage counts as new when its number exceeds the number of entries in stageStars.
            // Stage 5 with four entries returns here; with five entries it continues.
            if (TutorialStageList[i] == stageNum && TutorialStageList[i] > SaveData.instance.data.stageStars.Count)
            {
                return;
            }
        }
        var diffNum = WorldManager.GetStageNumber();
        for (int i = 0, max = TutorialDifficultStageList.Count; i < max; ++i)
        {
            if (WorldManager.worldMode == WorldManager.Mode.Difficult && TutorialDifficultStageList[i] == diffNum && TutorialDifficultStageList[i] > SaveData.instance.stageStarsData.difficult.Count)
            {
                return;
            }
        }
		// Lines are appended to any text already in window.text. Each later goal adds a newline
		// only when text already exists, so the list never starts with a blank line.
		if (blockManager.plateTotal > 0)
		{
			window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "★Let's break the panel" : "★パネルを壊しましょう";
		}

        if (blockManager.clearBlockExist > 0)
        {
            if (!string.IsNullOrEmpty(window.text))
            {
                window.text += "\n";
            }
            window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "★Let's drop the animals" : "★どうぶつを落としましょう";
        }

		if (blockManager.enemyTotal > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}

			window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "★Let's defeat the enemy" : "★敵を倒しましょう";
		}

		if (blockManager.flowerNeed > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}

			window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "★Let's bloom sunflower" : "★ヒマワリを咲かせましょう";
		}

		if (blockManager.ribbonTotal > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}

			window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "★Let's eat the eclair" : "★エクレアを食べましょう";
		}

		if (blockManager.loopPlateTotal > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}

			window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "★Let's break the loop panel" : "★ループパネルを壊しましょう";
		}

        // The color goal adds one line if the remaining totals summed across all colors are above
        // zero.
        int colorCountTotal = 0;
        for (int i = 0; i < this.stageModeManager.colorRestTotals.Count; i++)
        {
            colorCountTotal += this.stageModeManager.colorRestTotals[i];
        }
        if (colorCountTotal > 0)
        {
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}

			window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "★Let's turn off the color specified" : "★指定の色を消しましょう";
        }

		if (stageModeManager.scoreStar1 > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}

			window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "★Let's accumulate score" : "★スコアを貯めましょう";
		}

		if (stageModeManager.timeGauge.maxTime > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}

			// The time-limit line carries a red color tag in the label markup.
			window.text += (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "[FF0000]★Let's clear the mission in time" : "[FF0000]★時間内にミッションをクリアしましょう";
		}

        if(blockManager.bossFlag)
        {
            this.bossLabel.text = (MainManager.instance.GetLanguageIsJapanese(false) == false) ? "!Boss appearance!" : "!ボス出現!";
        }
        else
        {
            this.bossLabel.text = string.Empty;
        }

		// With no goals the window stays closed, but the boss label has still been set.
		if (!string.IsNullOrEmpty(window.text))
		{
			window.Open();
		}
	}

	void Update ()
	{
		// timer starts when the component begins updating and Open never resets it, so openFlag is
		// cleared once 2 s of total time have passed.
		timer += Time.deltaTime;

		if (window.openFlag)
		{
			if (timer >= closeTime)
			{
				window.openFlag = false;
			}
		}
	}
}
