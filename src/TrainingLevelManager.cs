/*
 * Tracks the training level, experience and stamina kept in SaveData and drives the HUD around
 * them. Strokes call AddLevelPoint and GiveCoin, which check stamina, add experience or coins and
 * spawn floating number effects. AddLevelPoint also spends stamina, and on a level-up it pays the
 * level's item, refills stamina, saves and opens the level-up window. Update runs every frame to
 * redraw the stamina meter and timer, open the paid recovery window when stamina runs out, fade
 * the coin counter, place the playground finger and keep the unlock table and plus button in step.
 * ChangeLevelNum derives the level from experience and is shared with TrainingLevelMeter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainingLevelManager : MonoBehaviour
{
    private const int OpenRecoveryLimit = 10;//スタミナ回復ボタンを開くレベル制限

    private const float CoinNumStartClearlyDispTime = 0.5f;//どんぐり、経験値立ち上げの明瞭化表示フレーム
    private const float CoinNumDispTime = 2.5f;//どんぐり、経験値の表示フレーム
    private const float CoinNumClearlyDispTime = 2.0f;//どんぐり、経験値の明瞭化表示フレーム

    public MessageWindow trainingLevelUpWindow;
    public TrainingLevelMeter trainingLevelMeter;
    public TrainingEffect trainingEffectBase;
    public UILabel levelLabel;
    public UILabel staminaTimeLabel;
    [SerializeField]
    private GameObject staminaPlusButton;
    public UISprite trainingLife;
    public UISprite levelUpTitle;
    public GameObject staminaMeterParent;
    public UILabel staminaNumLabel;
    public UISprite staminaFreeSprite;
    /// <summary>
    /// Static, so it outlives this instance. It is set once the recovery window has been offered or
    /// when the scene starts with no stamina, which stops Update reopening the window every frame
    /// and shows the stamina plus button. Only AddStamina clears it.
    /// </summary>
    private static bool StaminaWindowFlag;
    public UISprite itemSprite;
    public BuyDiamondButton recoveryButton;
    public MessageWindow diamondShopWindow;
    public MessageWindow recoverySuccess;
    public UILabel recoveryLabel;
    public UILabel getLabel;
    [SerializeField]
    private UISprite coinNumSprite;//どんぐりの灰色背景
    [SerializeField]
    private UISprite coinNumFrame;//どんぐりの枠
    [SerializeField]
    private UILabel coinNumLabel;//どんぐりの所持数
    /// <summary>
    /// Counts up during the fade-in and is resynced from the display timer during the fade-out, so
    /// a retrigger resumes the fade-in from the current alpha.
    /// </summary>
    private float coinNumStartClearDsipTimer;//どんぐりの明瞭化表示タイマー
    /// <summary>
    /// PlayCoinNum sets it to CoinNumDispTime and UpdateCoinNumLabel counts it down by
    /// Time.deltaTime; the counter shows while it is above zero.
    /// </summary>
    private float coinNumDispTimer;//どんぐりの、経験値の表示タイマー
    [SerializeField]
    private GameObject rouletteButton;
    public CageManager cageManager;
    [SerializeField]
    private MessageWindow unlockWindow;
    [SerializeField]
    private UISprite unlockWindowSprite;//開放タイトル
    [SerializeField]
    private BannerAdBalance bannerAdBalance;
    [SerializeField]
    private UISprite playgroundFinger;//遊び場解放の時の指アイコン

    private Vector3 playgroundFingerDefaultPos;//遊び場解放の時の指アイコンの初期位置

    /// <summary>
    /// Static so the unlock action in unlockList can set it; UpdateFinger reads it each frame and
    /// Start clears it in the dress-up scene.
    /// </summary>
    public static bool PlaygroundFinger;//遊び場に移動するための指を出すフラグ

    /// <summary>
    /// The level in entry 0 is only a starting value, because UpdateUnlockList overwrites it with
    /// DiamondShop.DressUpUnlockLevel every frame.
    /// </summary>
    private List<Unlock> unlockList = new List<Unlock>
    {
        new Unlock()
        {
            level = 10,
            messageJp = "遊び場が解放されたよ！",
            messageEn = "Unlock playground!",
            spriteNameJp = "playground_jp",
            spriteNameEn = "playground",
            spriteWidth = 100,
            spriteHeight = 90,
            action = () =>
            {
                PlaygroundFinger = true;
            },
        },
      };
    #region 解放タイプ

    public enum UnlockType
    {
        DressUp,//着せ替え
        Max,
    }

    #endregion

    /// <summary>
    /// Read once in Start; while true, UpdateStaminaButton leaves the plus button untouched.
    /// </summary>
    private bool dressUpFlag;//着せ替えシーンの時はスタミナボタン非表示

	/// <summary>
	/// 開始時の処理
	/// </summary>
	private void Start ()
    {
        if (VisitManager.VisitMode)
        {
            // Visit mode hides the stamina meter and skips the rest of setup, including saving the
            // finger's default position.
            staminaMeterParent.SetActive(false);
            return;
        }

        if(CageManager.DressUpScene)
        {
            PlaygroundFinger = false;
        }

        SetTrainingLife();
        recoveryButton.itemType = BuyDiamondButton.ItemType.TrainingStamina;

        //スタミナがない状態で開始した時はウィンドウを自動で開かない
        if(SaveData.instance.TrainingStamina <= 0)
        {
            // Marking the window as already offered keeps Update from popping the recovery window
            // up the moment the scene opens.
            StaminaWindowFlag = true;
        }

        //レベルごとに獲得可能画像の変更
        if(cageManager != null)
        {
            cageManager.SetDressLock();
        }

        // Must run before the first Update, since UpdateFinger resets the finger to this saved
        // position every frame.
        InitFinger();
        dressUpFlag = CageManager.DressUpScene;
    }

    /// <summary>
    /// レベルアップページを開く
    /// </summary>
    public void OpenTrainingLevelUpWindow()
    {
        // Returns if the window is already showing, so it is neither reopened nor relabelled while
        // visible.
        if (trainingLevelUpWindow == null || trainingLevelUpWindow.gameObject.activeSelf)
        {
            return;
        }
        trainingLevelUpWindow.Open();
        if(MainManager.instance.GetLanguageIsJapanese(true))
        {
            // ChangeLevelNum already includes the added experience here, so the label shows the
            // new level.
            this.levelLabel.text = trainingLevelUpWindow.titleJp + " " + ChangeLevelNum() + "\nになりました。";
            levelUpTitle.spriteName = "logo_level_up_1";
            if(getLabel != null)
            {
                getLabel.text = "ゲット！";
            }
        }
        else
        {
            this.levelLabel.text = trainingLevelUpWindow.titleEn + " " + ChangeLevelNum();
            levelUpTitle.spriteName = "logo_level_up_2";
            if (getLabel != null)
            {
                getLabel.text = "Get!";
            }
        }
    }

    /// <summary>
    /// レベルアップページを閉じる
    /// </summary>
    private void CloseTrainingLevelUpWindow()
    {
        this.trainingLevelUpWindow.Close();
    }

    /// <summary>
    /// 特訓ポイントの加算処理
    /// </summary>
    /// <param name="num">加算</param>
    public void AddLevelPoint(int num, bool staminaDown, Vector3 pos, Vector3 scl)
    {
        //特訓ポイント残量の演出の関係で、先に特訓レベルの判定をとっておく
        if(SaveData.instance.TrainingStamina > 0 || SaveData.instance.data.strokeFreeTimer > 0f || staminaDown == false)
        {
            //経験値が最大値に達していたら受け取らない
            if (SaveData.instance.data.trainingExp >= SaveData.instance.trainingList[SaveData.instance.trainingList.Count - 1].exp)
            {
                //大きすぎる数値が入ってたら修正する
                SaveData.instance.data.trainingExp = SaveData.instance.trainingList[SaveData.instance.trainingList.Count - 1].exp;
                // Experience is already at the last threshold, so it is clamped and the call ends
                // with no effect, no stamina cost and no reward.
                return;
            }
            // Reached only when stamina remains, a free-stroke timer is running or the caller does
            // not spend stamina. The level is sampled before and after adding so a threshold
            // crossing can be detected.
            int beforeLevel = ChangeLevelNum();
            SaveData.instance.data.trainingExp += num;
            //上限値を超えた場合は上限値にする
            if (SaveData.instance.data.trainingExp >= SaveData.instance.trainingList[SaveData.instance.trainingList.Count - 1].exp)
            {
                SaveData.instance.data.trainingExp = SaveData.instance.trainingList[SaveData.instance.trainingList.Count - 1].exp;
            }

            int afterLevel = ChangeLevelNum();
            trainingLevelMeter.UpdateLevel();
            CreateEffect(TrainingEffect.EffectType.Exp, num, pos, scl);

            if(staminaDown && SaveData.instance.data.strokeFreeTimer <= 0f)
            {
                // Spends one StaminaTime's worth of the stamina timer, except while the
                // free-stroke timer runs. This comes before the level-up refill below, so a stroke
                // that levels up ends with full stamina.
                AddTrainingLife(-(float)SaveData.StaminaTime);
            }

            if (beforeLevel < afterLevel)
            {
                //レベルアップ効果音再生
                MainManager.instance.PlaySound(MainManager.SoundType.LevelUp);
                OpenTrainingLevelUpWindow();
                SetTrainingLife();
                // The reward comes from the entry of the level being left (beforeLevel - 1), so
                // one call that crosses several levels pays that single entry. Item types other
                // than Diamond and Coin change neither the sprite nor any balance.
                switch ((ORMAccessMst.ItemType)SaveData.instance.trainingList[beforeLevel - 1].item_type)
                {
                    case ORMAccessMst.ItemType.Diamond:
                        itemSprite.spriteName = "diamond";
                        SaveData.instance.data.diamondPoint += SaveData.instance.trainingList[beforeLevel - 1].item_num;
                        break;

                    case ORMAccessMst.ItemType.Coin:
                        itemSprite.spriteName = "coin";
                        SaveData.instance.data.coinNum += SaveData.instance.trainingList[beforeLevel - 1].item_num;
                        break;
                }

                // This exceeds any cap, so AddTrainingLife clamps it to the new level's maximum,
                // because ChangeLevelNum now returns afterLevel. Save then stores the reward and
                // the refill together.
                AddTrainingLife(9999f);
                SaveData.instance.Save();

                //レベルが上がった時にオンラインランキングのスコアを更新する（複数レベル上がっても送信するのは一回）
                RankingManager.SetScoreCageLevel();
                //レベルごとに獲得可能画像の変更
                if (cageManager != null)
                {
                    cageManager.SetDressLock();
                }
            }
        }
    }

    /// <summary>
    /// エフェクトを作る
    /// </summary>
    /// <param name="type">エフェクトのタイプ</param>
    /// <param name="num">表示する数値</param>
    private void CreateEffect(TrainingEffect.EffectType type, int num, Vector3 pos, Vector3 scl)
    {
        if (trainingEffectBase)
        {
            // Clones the template under the template's own parent. SetActive(true) matters because
            // Instantiate copies the template's active state, so an inactive template still yields
            // a visible effect.
            TrainingEffect effect = Instantiate(trainingEffectBase) as TrainingEffect;
            effect.transform.parent = trainingEffectBase.transform.parent;
            effect.transform.localScale = scl;
            effect.transform.localPosition = pos;
            effect.gameObject.SetActive(true);
            effect.Init(type, num);
        }
    }

    /// <summary>
    /// 特訓レベルを経験値から計算して返す
    /// </summary>
    /// <returns></returns>
    public static int ChangeLevelNum()
    {
        // Returns 0 when no save data is loaded and 1 when the level table is empty.
        if (SaveData.instance == null || SaveData.instance.data == null)
        {
            return 0;
        }
        int exp = SaveData.instance.data.trainingExp;
        if (SaveData.instance.trainingList == null ||
            SaveData.instance.trainingList.Count <= 0)
        {
            return 1;
        }
        // Each entry's exp is the total needed to leave that level, and null entries are skipped.
        // With thresholds 10, 30, 60, exp 25 fails 25 < 10, passes 25 < 30 at i = 1 and returns 2.
        // Exp 60 passes none and falls through to Count, 3, which is also the cap that
        // AddLevelPoint clamps to.
        for (int i = 0, count = SaveData.instance.trainingList.Count; i < count; i++)
        {
            if (SaveData.instance.trainingList[i] == null)
            {
                continue;
            }
            if (exp < SaveData.instance.trainingList[i].exp)
            {
                return i + 1;
            }
        }
        return SaveData.instance.trainingList.Count;
    }

    /// <summary>
    /// コインの獲得
    /// </summary>
    /// <param name="coinNum">獲得数</param>
    public void GiveCoin(int coinNum, Vector3 pos, Vector3 scl, bool staminaDown)
    {
        // Stroke coins are paid only while this shop flag is on, behind the same stamina check as
        // AddLevelPoint; this method never spends stamina itself.
        if(DiamondShop.StrokeCoinFlag)
        {
            if (SaveData.instance.TrainingStamina > 0 || SaveData.instance.data.strokeFreeTimer > 0f || staminaDown == false)
            {
                SaveData.instance.data.coinNum += coinNum;
                CreateEffect(TrainingEffect.EffectType.Coin, coinNum, pos, scl);
                // Restarts the coin counter fade so the new total shows.
                PlayCoinNum();
            }
        }
    }

    /// <summary>
    /// 特訓メーターとスタミナ回復ウィンドウの開く処理
    /// </summary>
    private void Update()
    {
        //表示文字列の設定
        int trainingStamina = SaveData.instance.trainingList[ChangeLevelNum() - 1].stamina;
        // trainingStamina is the current level's maximum stamina; multiplied by StaminaTime it
        // gives the full timer, and time is the part still missing.
        float time = (float)trainingStamina * SaveData.StaminaTime - SaveData.instance.data.trainingStaminaTimer;
        //ストローク中なら特訓ポイント表記を回復ボタンに変更
        bool isStroke = SaveData.instance.data.strokeFreeTimer > 0f;
        if (isStroke)
        {
            staminaTimeLabel.gameObject.SetActive(true);
            // Shows the free-stroke countdown as mm:ss: 125.7 gives 2 and 5, shown as 02:05.
            staminaTimeLabel.text = ((int)SaveData.instance.data.strokeFreeTimer / 60).ToString("00") + ":" + ((int)SaveData.instance.data.strokeFreeTimer % 60).ToString("00");
        }
        else if (SaveData.instance.TrainingStamina >= trainingStamina)
        {
            // Full stamina hides the countdown.
            staminaTimeLabel.gameObject.SetActive(false);
        }
        else
        {
            staminaTimeLabel.gameObject.SetActive(true);
            // Minutes come from the missing time modulo one StaminaTime, while seconds use the
            // whole missing time modulo 60.
            staminaTimeLabel.text = (((int)time % SaveData.StaminaTime) / 60).ToString("00") + ":" + (((int)time) % 60).ToString("00");
        }

        // The fill is the timer over the full timer, from 0 when empty to 1 at the level's cap.
        trainingLife.fillAmount = SaveData.instance.data.trainingStaminaTimer / ((float)trainingStamina * SaveData.StaminaTime);
        staminaNumLabel.text = SaveData.instance.TrainingStamina.ToString();
        staminaNumLabel.gameObject.SetActive(!isStroke);
        if (staminaFreeSprite != null)
        {
            staminaFreeSprite.gameObject.SetActive(isStroke);
        }

        // Once OpenRecoveryWindow succeeds it sets StaminaWindowFlag, and only AddStamina clears
        // it, so the window opens at most once per empty spell.
        if (DiamondShop.RecoveryStaminaFlag && !StaminaWindowFlag && SaveData.instance.TrainingStamina <= 0)
        {
            OpenRecoveryWindow();
        }

        UpdateCoinNumLabel();

        UpdateFinger();

        // Runs before OpenUnlockWindow can be used, so entry 0's level follows
        // DiamondShop.DressUpUnlockLevel when it is matched.
        UpdateUnlockList();

        UpdateStaminaButton();
    }

    /// <summary>
    /// 遊び場でスタミナ回復ウィンドウを開く処理
    /// </summary>
    public void OpenRecoveryWindow()
    {
        // The stamina recovery item's entry in BuyDiamondButton.itemList gets its price from
        // DiamondShop right before the buy window opens.
        int id = (int)BuyDiamondButton.ItemType.TrainingStamina;
        // If the entry is missing nothing opens and the flag stays clear, so Update tries again on
        // the next frame.
        if(BuyDiamondButton.itemList[id] != null)
        {
            BuyDiamondButton.itemList[id].itemPrice = DiamondShop.RecoveryStaminaNum;
            recoveryButton.OpenBuyWindow();
            StaminaWindowFlag = true;
        }
    }

    /// <summary>
    /// 特訓ポイントの増減処理
    /// </summary>
    /// <param name="num"></param>
    private void AddTrainingLife(float num)
    {
        // The cap is read for the level at call time, so a call made after a level-up clamps to
        // the new level's maximum. With a maximum stamina of 5 the timer caps at 5 × StaminaTime;
        // subtracting StaminaTime spends one point, and the result never drops below 0.
        int maxNum = SaveData.instance.trainingList[ChangeLevelNum() - 1].stamina;
        SaveData.instance.data.trainingStaminaTimer += num;
        //時間の上限値の確認
        if (SaveData.instance.data.trainingStaminaTimer >= (float)maxNum * SaveData.StaminaTime)
        {
            SaveData.instance.data.trainingStaminaTimer = maxNum * SaveData.StaminaTime;
        }
        else if(SaveData.instance.data.trainingStaminaTimer <= 0f)
        {
            SaveData.instance.data.trainingStaminaTimer = 0f;
        }
    }

    /// <summary>
    /// 特訓ポイントのメーターの変数の計算
    /// </summary>
    private void SetTrainingLife()
    {
    }

    /// <summary>
    /// 回復が完了したときにおすお知らせメッセージ
    /// </summary>
    private void OpenSuccessWindow()
    {
        if (recoverySuccess != null)
        {
            recoverySuccess.openFlag = true;
            recoveryLabel.text = MainManager.Japanese(false) ? "どんぐりで回復しました！" : "Success!";
        }
        // A successful recovery refills stamina and re-arms the automatic recovery window.
        AddStamina();
    }

    /// <summary>
    /// スタミナ加算処理
    /// </summary>
    private void AddStamina()
    {
        // AddTrainingLife clamps any amount above the cap, so this is a full refill. Clearing the
        // flag hides the plus button and lets Update offer the window again the next time stamina
        // reaches zero.
        AddTrainingLife(99999);
        StaminaWindowFlag = false;
    }

    /// <summary>
    /// スタミナ回復ウィンドウの閉じる処理
    /// </summary>
    private void CloseRecoveryWindow()
    {
    }

    /// <summary>
    /// どんぐり、経験値が増えたときにどんぐりラベルが明瞭化して表示される処理
    /// </summary>
    public void PlayCoinNum()
    {
        // Restarting from CoinNumDispTime gives a fade-in until the timer reaches
        // CoinNumClearlyDispTime, then a hold, then a fade-out over the last
        // CoinNumStartClearlyDispTime, all in Time.deltaTime seconds.
        coinNumDispTimer = CoinNumDispTime;
    }

    private void UpdateCoinNumLabel()
    {
        if (coinNumLabel == null || coinNumSprite == null)
        {
            return;
        }

        // While the roulette button is showing, the counter is hidden and the display timer is not
        // decremented, so the remaining display time resumes afterward.
        if (rouletteButton != null && rouletteButton.activeInHierarchy)
        {
            coinNumSprite.alpha = 0;
            coinNumStartClearDsipTimer = 0;
            return;
        }

        if (coinNumDispTimer > 0)
        {
            coinNumDispTimer -= Time.deltaTime;
            if (coinNumDispTimer <= 0)
            {
                coinNumDispTimer = 0f;
            }

            float alpha = 0f;

            // Fade-in: alpha rises from 0 to 1 over CoinNumStartClearlyDispTime while the display
            // timer is still in its first half second.
            if (coinNumStartClearDsipTimer < CoinNumStartClearlyDispTime && coinNumDispTimer >= CoinNumClearlyDispTime)
            {
                coinNumStartClearDsipTimer += Time.deltaTime;
                alpha = coinNumStartClearDsipTimer / CoinNumStartClearlyDispTime;
            }
            else
            {
                float t = CoinNumStartClearlyDispTime;
                // Keeps the divisor positive if the constant is ever zero.
                if (t <= 0)
                {
                    t = 0.001f;
                }
                // Fade-out: alpha is the display timer over 0.5, which stays above 1 until the
                // last half second and then falls to 0. Writing alpha × 0.5 back into the start
                // timer keeps the two in step. A PlayCoinNum at timer 0.2 gives alpha 0.4 and
                // start timer 0.2, so the next fade-in continues from 0.4 instead of dropping to
                // 0.
                alpha = coinNumDispTimer / t;
                coinNumStartClearDsipTimer = alpha * CoinNumStartClearlyDispTime;
            }

            coinNumSprite.alpha = alpha;
            // The text is refreshed only while the counter is visible.
            coinNumLabel.text = SaveData.instance.data.coinNum + string.Empty;
        }
        else
        {
            coinNumSprite.alpha = 0;
            coinNumStartClearDsipTimer = 0;
        }
    }

    /// <summary>
    /// 解放ウィンドウを開く
    /// </summary>
    public void OpenUnlockWindow()
    {
        // With no window, or no unlock entry for the current level, the generic level-up
        // information dialog opens instead.
        if (unlockWindow == null)
        {
            NoUnlockPlay();
            return;
        }

        Unlock unlock = null;
        int level = ChangeLevelNum();
        for (int i = 0, count = unlockList.Count; i < count; i++)
        {
            if (unlockList[i] == null)
            {
                continue;
            }
            // Matches the level at call time exactly, so an entry for a level that was skipped
            // over is not found later.
            if (unlockList[i].level == level)
            {
                unlock = unlockList[i];
                break;
            }
        }
        if (unlock == null)
        {
            NoUnlockPlay();
            return;
        }
        if (unlockWindowSprite != null)
        {
            // The language picks both the sprite and the message; the size comes from the entry.
            unlockWindowSprite.spriteName = MainManager.Japanese(false) ? unlock.spriteNameJp : unlock.spriteNameEn;
            unlockWindowSprite.SetDimensions(unlock.spriteWidth, unlock.spriteHeight);
        }
        unlockWindow.text = MainManager.Japanese(false) ? unlock.messageJp : unlock.messageEn;
        if (unlock.action != null)
        {
            // The action runs before the window opens, so the playground finger flag is already
            // set when the window appears.
            unlock.action.Invoke();
        }
        unlockWindow.Open();
    }

    /// <summary>
    /// 解放ウィンドウを開けないとき
    /// </summary>
    private void NoUnlockPlay()
    {
        MainManager.instance.OpenInformationDialog((int)MainManager.IncentiveParamsType.TrainingLevelUp);
    }

    /// <summary>
    /// One unlock announcement: the level that triggers it, the texts and sprites per language, and
    /// an optional action run just before the window opens.
    /// </summary>
    public class Unlock
    {
        public int level;
        public string messageJp;
        public string messageEn;
        public string spriteNameJp;
        public string spriteNameEn;
        public int spriteWidth;
        public int spriteHeight;

        public Action action;
    }

    private void InitFinger()
    {
        //指の位置を保存
        if (playgroundFinger != null)
        {
            playgroundFingerDefaultPos = playgroundFinger.gameObject.transform.localPosition;
        }
    }

    /// <summary>
    /// 遊び場解放アイコン指示
    /// </summary>
    private void UpdateFinger()
    {
        if (playgroundFinger == null) return;

        // Resetting to the saved position first applies the banner offset below once per frame
        // instead of letting it accumulate.
        playgroundFinger.gameObject.transform.localPosition = playgroundFingerDefaultPos;

        playgroundFinger.gameObject.SetActive(PlaygroundFinger);

        //バナー広告の表示状況に合わせて移動
        if (bannerAdBalance != null && bannerAdBalance.success)
        {
            // Shifts the finger by the differencePos that bannerAdBalance reports once its banner
            // has loaded.
            playgroundFinger.gameObject.transform.localPosition += bannerAdBalance.differencePos;
        }
    }

    /// <summary>
    /// 解放リスト更新
    /// </summary>
    private void UpdateUnlockList()
    {
        for (int i = 0, count = unlockList.Count; i < count; i++)
        {
            if (unlockList[i] == null) continue;

            // Only index 0 is refreshed; any other entry keeps its initial level.
            switch (i)
            {
                case 0:
                    unlockList[i].level = DiamondShop.DressUpUnlockLevel;
                    break;
            }
        }
    }

    /// <summary>
    /// スタミナボタン更新
    /// </summary>
    private void UpdateStaminaButton()
    {
        if (dressUpFlag) return;
        if (staminaPlusButton == null) return;
        // The plus button is visible only while StaminaWindowFlag is set.
        staminaPlusButton.SetActive(StaminaWindowFlag);
    }
}
