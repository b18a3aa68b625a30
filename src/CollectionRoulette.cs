/*
 * Drives a prize wheel that hands out collection items, coins and other rewards. A shared static
 * reward table, which a list fetched at Start can replace, is grouped by CreateTarget into wheel
 * slots (categoryList) with matching on-screen targets that drop in through iTween. When every
 * drop tween has finished, rouletteOkFlag enables the start button. CatStart picks a slot by
 * weighted chance and sets how far the board turns; Update then rotates and slows the board each
 * frame, tracks the slot under the pointer in targetNo, and on stopping draws one piece inside
 * that slot. EnterItem shows that piece and grants it through GetItem, while price and currency
 * come from the table's piece_id 0 row and are shared through static fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObveZa.MonoBehaviour.WWW.Json;


public class CollectionRoulette : MonoBehaviour
{
    #region 変数
    /// <summary>
    /// Price held by the built-in price row, and the value RoulettePrice starts with until a
    /// piece_id 0 row is read.
    /// </summary>
    private const int DefaultRoulettePrice = 300;            // 共通価格

    /// <summary>
    /// FallTween lifts each target to y FallTop and tweens it back over FallTime seconds; target i
    /// waits (i+1)*FallDelay, so the fifth target starts 0.5 s in.
    /// </summary>
    private const float FallTime = 2f;
    private const float FallTop = 400;
    private const float FallDelay = 0.1f;

    /// <summary>
    /// When true, wedges and highlight ranges are all equal width, but CatStart still picks the
    /// slot index from the real category percentages.
    /// </summary>
    public static bool DispPercentageEqualFlag = true;          // 確立を均等に表示するか


    /// <summary>
    /// Optional; every use is null-checked, and Start hides it when MainManager.catFlag is false.
    /// </summary>
    public CatManager catIconSprite;         // ねことにゃんこ

    public MessageWindow getItemWindow;      // あたり文字
    public MessageWindow getItemWindowfirst; // 無料で回す文字
    public UISprite getItemSprite;           // あたりの画像
    public UISprite getItemSpritefirst;      // 無料で回す画像

    public UILabel getItemNumLabel;          // あたりの数量
    public UILabel getItemNumLabelfirst;     // 無料で回す数量

    /// <summary>
    /// Update enables this only while no spin runs and rouletteOkFlag is true.
    /// </summary>
    public BoxCollider startButtonCollider;  // タッチしたらルーレットを回す

    public GameObject baloon;                    // 当たりの吹き出し
    public UILabel baloonLabel;                  // Labelの文字

    /// <summary>
    /// Template that CreateTarget clones once per slot and then hides; its item scale is the base
    /// size for the 1.5x highlight.
    /// </summary>
    public RouletteTarget targetBase;        // ルーレットの数
    public UISprite finger;                  // ゆれる指
    public GameObject board;                 // 回るルーレット盤

    /// <summary>
    /// Set true when a fetched list replaces the table, and back to false when a spin starts.
    /// </summary>
    public static bool RouletteBonusFlag;                  // ボーナス価格が来てる価格
    public static string RoulettePrize;

    /// <summary>
    /// Rewritten by Update on every spinning frame from the board angle; the reward is read from
    /// this slot when the board stops.
    /// </summary>
    public int targetNo;          //　いま指している場所
    /// <summary>
    /// Slot index drawn by CatStart; the award itself uses targetNo, not this field.
    /// </summary>
    public int prizeNo;           // 当選をする
    /// <summary>
    /// Index into the current slot's parallel lists, drawn by weight when the board stops.
    /// </summary>
    public int pieceListNo;       // 何当たりか

    /// <summary>
    /// Value in [0,100] that CatStart compares against cumulative category percentages.
    /// </summary>
    public float randomPercentage;   // 適当な確率
    /// <summary>
    /// Degrees the board turns at full speed before slowing starts; set by CatStart.
    /// </summary>
    public float rotPrizeZ;          // 回転する数値
    /// <summary>
    /// Degrees turned since CatStart, compared with rotPrizeZ.
    /// </summary>
    public float rotTotal;           // 最終回転数
    /// <summary>
    /// Set on the first frame past rotPrizeZ so the one-off angle correction runs once per spin.
    /// </summary>
    public bool minusStart;          // デクリメント開始か
    /// <summary>
    /// Resting z angle of the finger, captured in CreateTarget; ReturnFinger swings back to it.
    /// </summary>
    public float fingerRotZ;         // 指の角度

    /// <summary>
    /// Built by CreateTarget and sorted by p_id; index i matches targetList[i] and the slot order
    /// on the wheel.
    /// </summary>
    public List<Category> categoryList = new List<Category>();  // 確率表
    public List<RouletteTarget> targetList = new List<RouletteTarget>(); 

    /// <summary>
    /// Degrees per frame; CatStart resets it to 20, and deceleration lowers it until it reaches 0
    /// and the spin ends.
    /// </summary>
    public float rotSpeed = 20;         // 回転速度
    /// <summary>
    /// Snapshot of the starting speed; once speed falls to a third of it, the running cat switches
    /// to walking.
    /// </summary>
    public float rotSpeedBuff = 20;     // 回転速度保存
    /// <summary>
    /// Recomputed by the rouletteFlag setter so speed falls linearly to zero in rotFrame frames;
    /// for 20 and 300 it is about -0.0667 per frame.
    /// </summary>
    public float minusSpeed = -0.1f;    // 緩やかに回転をとめる
    public float rotFrame = 300;        // 完全に止まるフレーム

    public float fingerTime = 0.2f;     // 指のゆれる速さ
    public float fingerMove = 25;       // 指のゆれる角度

    public float timeMin = 0.05f;       // 指の最低ゆれ時間
    public float moveMin = 10f;         // 指の最低ゆれ幅

    /// <summary>
    /// Setting true through this setter snapshots rotSpeed and derives minusSpeed; writing the
    /// RouletteFlag field directly skips that step, so spins should start through this property.
    /// </summary>
    public bool rouletteFlag           // ルーレットが終わるまでのフラグ
    {
        get
        {
            return this.RouletteFlag;
        }
        set
        {
            RouletteFlag = value;

            if (value)
            {
                minusSpeed = -rotSpeed / rotFrame;
                rotSpeedBuff = rotSpeed;
            }
        }
    }
    public bool RouletteFlag;

    public NormalTweetButton tweetButton;// タップしたら呟く

    public UILabel priceLabel;               // ルーレット価格表示
    public BuyDiamondButton collectionRouletteButton;    // ガチャ開く
    public UILabel coinNum;                    // コイン表示

    /// <summary>
    /// Set true by FallTweenEnd once all drop tweens finish and false when a spin stops, so each
    /// build of the targets allows one spin.
    /// </summary>
    public bool rouletteOkFlag;                // ルーレットボタンを押す許可

    /// <summary>
    /// When false, CreateTarget rebuilds slots and targets; when true it only replays the drop
    /// animations on the existing targets.
    /// </summary>
    public bool createFlag;                    // ターゲットの再作成をする


    /// <summary>
    /// Scratch vectors reused by FallTween, CreateTarget and Update.
    /// </summary>
    private Vector3 pos;
    private Vector3 rot;

    /// <summary>
    /// Radius, in local units, of the circle on which CreateTarget places each slot's icon.
    /// </summary>
    public float distance = 65;                // ターゲット間の長さ

    /// <summary>
    /// Incremented by each FallTween and decremented by each FallTweenEnd; reaching zero unlocks
    /// the button.
    /// </summary>
    private int fallCount;                     // 落ちてくる物が落ちてきてない数

    /// <summary>
    /// Shared default table, replaced as a whole by a non-empty fetched list. The piece_id 0 row
    /// carries price (weight) and currency (e_cat). Positive rows with equal piece_id form one slot
    /// whose share is the weight of its first row; negative rows are fallbacks for slot -piece_id
    /// when that slot has no row left after owned items are removed.
    /// </summary>
    public static List<RouletteList> roulette_list = new List<RouletteList>()
    {
        new RouletteList(){gacca_id = 1, weight = DefaultRoulettePrice, piece_id = 0, piece_weight = -1, name = "ガチャ価格", e_cat = 1, e_id = -1, e_vol = -1},//ガチャ価格

        new RouletteList(){id = 1, gacca_id = 1, weight = 5 ,piece_id = 1 ,piece_weight = 30, name = "コレクション", e_cat = 73, e_id = 5 },
        new RouletteList(){id = 2, gacca_id = 1, weight = 5 ,piece_id = 1 ,piece_weight = 25, name = "コレクション", e_cat = 73, e_id = 6 },
        new RouletteList(){id = 3, gacca_id = 1, weight = 5 ,piece_id = 1 ,piece_weight = 15, name = "コレクション", e_cat = 73, e_id = 7 },
        new RouletteList(){id = 4, gacca_id = 1, weight = 5 ,piece_id = 1 ,piece_weight = 10, name = "コレクション", e_cat = 73, e_id = 8 },
        new RouletteList(){id = 5, gacca_id = 1, weight = 45,piece_id = 2 ,piece_weight = -1, name = "コイン"    , e_cat = 1 , e_id = -1, e_vol = 150 },
        new RouletteList(){id = 6, gacca_id = 1, weight = 5 ,piece_id = 3 ,piece_weight = 15, name = "コレクション", e_cat = 73, e_id = 15 },
        new RouletteList(){id = 7, gacca_id = 1, weight = 5 ,piece_id = 3 ,piece_weight = 10, name = "コレクション", e_cat = 73, e_id = 16 },
        new RouletteList(){id = 8, gacca_id = 1, weight = 5 ,piece_id = 3 ,piece_weight = 10, name = "コレクション", e_cat = 73, e_id = 17 },
        new RouletteList(){id = 9, gacca_id = 1, weight = 5 ,piece_id = 3 ,piece_weight = 10, name = "コレクション", e_cat = 73, e_id = 18 },
        new RouletteList(){id = 10,gacca_id = 1, weight = 5 ,piece_id = 3 ,piece_weight = 35, name = "コレクション", e_cat = 73, e_id = 14 },
        new RouletteList(){id = 11,gacca_id = 1, weight = 15,piece_id = 4 ,piece_weight = -1, name = "コイン"    , e_cat = 1 , e_id = -1, e_vol = 300 },
        new RouletteList(){id = 12,gacca_id = 1, weight = 1 ,piece_id = 5 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 19 },
        new RouletteList(){id = 13,gacca_id = 1, weight = 20,piece_id = 6 ,piece_weight = -1, name = "ハート", e_cat = 5 , e_id = -1, e_vol = 3},
        new RouletteList(){id = 14,gacca_id = 1, weight = 1 ,piece_id = 7 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 20 },
        new RouletteList(){id = 15,gacca_id = 1, weight = 8 ,piece_id = 8 ,piece_weight = -1, name = "どんぐり", e_cat = 21, e_id = -1, e_vol = 1 },

        new RouletteList(){id = 16,gacca_id = 1, weight = 5 ,piece_id = -1,piece_weight = -1, name = "どんぐり", e_cat = 21, e_id = -1, e_vol = 1 },
        new RouletteList(){id = 17,gacca_id = 1, weight = 5, piece_id = -3,piece_weight = -1, name = "どんぐり", e_cat = 21, e_id = -1, e_vol = 1 },
        new RouletteList(){id = 18,gacca_id = 1, weight = 1, piece_id = -5,piece_weight = -1, name = "どんぐり", e_cat = 21, e_id = -1, e_vol = 2 },
        new RouletteList(){id = 19,gacca_id = 1, weight = 1, piece_id = -7,piece_weight = -1, name = "どんぐり", e_cat = 21, e_id = -1, e_vol = 2 },

        new RouletteList(){id = 20,gacca_id = 1, weight = 5 ,piece_id = 1 ,piece_weight = 10, name = "コレクション", e_cat = 73, e_id = 21 },
        new RouletteList(){id = 21,gacca_id = 1, weight = 5 ,piece_id = 1 ,piece_weight = 10, name = "コレクション", e_cat = 73, e_id = 22 },
        new RouletteList(){id = 22,gacca_id = 1, weight = 5 ,piece_id = 3 ,piece_weight = 10, name = "コレクション", e_cat = 73, e_id = 23 },
        new RouletteList(){id = 23,gacca_id = 1, weight = 5 ,piece_id = 3 ,piece_weight = 10, name = "コレクション", e_cat = 73, e_id = 24 },
        new RouletteList(){id = 24,gacca_id = 1, weight = 1 ,piece_id = 5 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 25 },
        new RouletteList(){id = 25,gacca_id = 1, weight = 1 ,piece_id = 5 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 26 },
        new RouletteList(){id = 26,gacca_id = 1, weight = 1 ,piece_id = 5 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 27 },
        new RouletteList(){id = 27,gacca_id = 1, weight = 1 ,piece_id = 5 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 28 },
        new RouletteList(){id = 28,gacca_id = 1, weight = 1 ,piece_id = 7 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 29 },
        new RouletteList(){id = 29,gacca_id = 1, weight = 1 ,piece_id = 7 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 30 },
        new RouletteList(){id = 30,gacca_id = 1, weight = 1 ,piece_id = 7 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 31 },
        new RouletteList(){id = 31,gacca_id = 1, weight = 1 ,piece_id = 7 ,piece_weight = 20, name = "コレクション", e_cat = 73, e_id = 32 },
    };

    #endregion 変数

    #region 本物
    /// <summary>
    /// One reward table row; the field meanings below follow how CreateTarget and UpdateGachaPrice
    /// read them.
    /// </summary>
    [Serializable]
    // データクラス
    public class RouletteList
    {
        public int id;                              // テーブルID
        public int gacca_id;                        // ガチャID
        /// <summary>
        /// Slot key: 0 marks the price row, a positive value groups rows into one slot, and a
        /// negative value is a fallback for the slot with the matching positive key.
        /// </summary>
        public int piece_id;                        // 数値
        /// <summary>
        /// Relative chance of this row inside its slot; rows with -1 sit alone in their slot.
        /// </summary>
        public int piece_weight;                    // 回転する価格比
        public string name;                         // ガチャ名
        /// <summary>
        /// Slot share in percent, taken only from the first row of each slot; on the price row it
        /// is the price instead.
        /// </summary>
        public int weight;                          // 回転する価格比
        /// <summary>
        /// Cast to BuyDiamondWindow.Category; on the price row it is the currency.
        /// </summary>
        public int e_cat;                           // 景品種別
        /// <summary>
        /// For collection rows, a 1-based index into SaveData collectionNumList; for beastman rows,
        /// it is compared with the item_id of owned cats.
        /// </summary>
        public int e_id;                            // 景品ID
        /// <summary>
        /// Quantity granted; wheel and result labels show nothing when it is 0 or less.
        /// </summary>
        public int e_vol;                           // 景品値
    }
    // josn用データクラス
    [Serializable]
    public class LoadRouletteList
    {
        public List<RouletteList> gacca_list = new List<RouletteList>();
    } 
    #endregion


    /// <summary>
    /// One wheel slot built by CreateTarget. p_weight, category, itemId and itemNum are parallel
    /// lists, one entry per eligible row, indexed by pieceListNo; entry 0 supplies the icon and
    /// count shown on the wheel.
    /// </summary>
    [Serializable]
    // 設定項目
    public class Category
    {
        /// <summary>
        /// id of the slot's first row; GetItem reports id + pieceListNo.
        /// </summary>
        public int id = 1;                          // テーブルID
        public int r_id = 1;                        // ガチャID
        /// <summary>
        /// Sort key; fallback slots store the negated piece_id, so they sort into the position of
        /// the slot they replace.
        /// </summary>
        public int p_id = -1;                      // ガチャ内容ID

        public List<int> p_weight = new List<int>();// ガチャ 数値定義
        public List<BuyDiamondWindow.Category> category = new List<BuyDiamondWindow.Category>(); // 報酬カテゴリ
        public List<int> itemId = new List<int>();  // 報酬ID
        public List<int> itemNum = new List<int>(); // 報酬数量
        public float percentage;                    // ルーレットの率(カテゴリ)
    }

    /// <summary>
    /// Layout pairs that Change3D switches between: board tilt and the positions of cat, finger and
    /// balloon.
    /// </summary>
    private Vector3 board3DRot = new Vector3(66, 0, 0);
    private Vector3 cat3DPos = new Vector3(0, -62, -1000);
    private Vector3 cat2DPos = new Vector3(0, -145, -1000);
    private Vector3 finger3DPos = new Vector3(-6, 60, 0);
    private Vector3 finger2DPos = new Vector3(-6, 220, 0);
    private Vector3 baloon3DPos = new Vector3(0, -155, 0);
    private Vector3 baloon2DPos = new Vector3(0, -250, 0);

    /// <summary>
    /// Static, so the chosen layout carries over to other instances; it starts true, so the first
    /// Change3D switches to the flat layout.
    /// </summary>
    private static bool board3DFlag = true;

    public GameObject activeFalseObject;        // 非表示する親
    public GameObject fillterPanelObject;       // 専用フィルターパネル
    public GameObject rouletteButtonObject;     // ルーレットボタン名
    public UILabel rouletteButtonLabel;         // ルーレットボタン名
    public MessageWindow loginWindow;          // ログイン状態の時に出す文字


    #region 全型

    public static int RoulettePrice = DefaultRoulettePrice;   // 01ルーレット価格
    private LoadRouletteList loadRouletteList; // ルーレット情報
    /// <summary>
    /// Currency category from the price row's e_cat; OpenCollectionRouletteWindow treats POINT as
    /// POLKADOT and any other value as coins.
    /// </summary>
    public static int PayItem = 1;            // コレクションで使用している通貨(1:ポイント)

    /// <summary>
    /// Set by UnityAdsResult; static, so it persists across instances.
    /// </summary>
    private static bool UnityAdsOK = false;          // 広告見たかどうか

    public GameObject gachaLock;                     // あと何回広告を見たらルーレットが回るかの画像
    public UISprite payItemSprite;                   // 通貨画像 

    /// <summary>
    /// Reset after a fetched list arrives so that UpdateGachaPrice rereads the price;
    /// OpenCollectionRouletteWindow does nothing until it is true.
    /// </summary>
    private bool LoadGachaPriceFlag = false;                 // 価格をロードしたか
    #endregion


    #region メソッド

    // ------------------------------
    // 開始時処理
    // ------------------------------
    void Start()
    {
        if (MainManager.instance.GetLanguageIsJapanese())
        {
            this.tweetButton.text = "どうぶつライフをいっしょにあそびませんか？\n\nAndroid\nhttp://applink.example/UK/S/cxasw\n\n#animalslife_game";
        }
        else
        {
            this.tweetButton.text = "Do not you play with animals life?\n\nAndroid\nhttp://applink.example/UK/S/cxasw\n\n#animalslife_game";
        }

        // The cat is optional and is hidden when the global cat flag is off.
        if (!MainManager.instance.catFlag)
        {
            if (this.catIconSprite != null)
            {
                this.catIconSprite.gameObject.SetActive(false);
            }
        }

        // コレクションガチャ、価格
        LoadCollectionRoulette();

        // Reads the price from the current table at once, so the label has a value before any
        // reply arrives; this text has no "x" prefix, which UpdateGachaPrice adds on the first
        // Update.
        for (int i = 0, iMax = roulette_list.Count; i < iMax; i++)
        {
            if (roulette_list[i] == null) continue;
                                              
            if (roulette_list[i].piece_id == 0)
            {
                // ガチャ、価格
                CollectionRoulette.RoulettePrice = roulette_list[i].weight;
                CollectionRoulette.PayItem = roulette_list[i].e_cat;
                this.priceLabel.text = CollectionRoulette.RoulettePrice.ToString();
                break;
            }
        }
    }

    // 毎フレーム更新処理
    void Update()
    {

        // Collider state is recomputed every frame, so it follows rouletteFlag and rouletteOkFlag
        // without other calls.
        if(startButtonCollider != null)
        { 
            // ルーレットが回転する時は, 触らせないようにする
            if (this.rouletteFlag || this.rouletteOkFlag == false)
            {
                this.startButtonCollider.enabled = false;
            }
            else
            {
                this.startButtonCollider.enabled = true;
            }
        }

        // Labels are rewritten every frame from the current language.
        if (MainManager.instance.GetLanguageIsJapanese())
        {
            this.baloonLabel.text = "タップ！";
            this.rouletteButtonLabel.text = "1日1回！";
            this.loginWindow.text = "動画を見て\nルーレットに挑戦しよう！";
        }
        else
        {
            this.baloonLabel.text = "Tap!";
            this.rouletteButtonLabel.text = "Once a day";
            this.loginWindow.text = "Watch videos to roulette!";
        }

        UpdateGachaPrice();   // ガチャの価格表示

        // しょじしているコイン
        if (this.coinNum != null)
        {
            this.coinNum.text = SaveData.instance.data.coinNum.ToString();
        }

        // Everything below runs only while a spin is active.
        if(this.rouletteFlag == false) return;

        // Vector3.back turns the board clockwise by rotSpeed degrees, so its z angle, which Unity
        // keeps in [0,360), decreases.
        this.board.transform.localEulerAngles += Vector3.back * rotSpeed;
        rotTotal += rotSpeed;

        // z is truncated to one decimal, and 0 counts as 360 so nowPercentage stays in [0,1); for
        // example, z 270 gives 0.25 of a turn.
        double nowPos = ToRoundDown(board.transform.localEulerAngles.z, 1);

        if(nowPos == 0)
        {
            nowPos = 360;
        }

        // 当たりを光らせる
        float startPercentage = 0;
        float endPercentage = 0;
        double nowPercentage = 1 - nowPos / 360.0;

        float equalPercentage = GetEqualPercentage(1);

        int targetNoBuff = targetNo;

        // Each slot spans [start,end] in turn fractions, either equal or percentage/100, and the
        // last slot is forced to end at 1. Bounds are inclusive, so on a shared edge the later
        // slot wins: with four equal slots, 0.25 selects slot 1. The slot under the pointer is
        // scaled 1.5x and stored in targetNo.
        for (int i = 0, iMax = categoryList.Count; i < iMax; i++)
        {
            if (categoryList[i] == null) continue;

            startPercentage = endPercentage;

            if (DispPercentageEqualFlag)
            {
                endPercentage += equalPercentage;
            }
            else
            {
                endPercentage += categoryList[i].percentage / 100.0f;
            }

            if (i == iMax - 1)
            {
                endPercentage = 1;
            }


            if (nowPercentage >= startPercentage && nowPercentage <= endPercentage)
            {
                targetList[i].itemObject.transform.localScale = targetBase.itemObject.transform.localScale * 1.5f;
                targetNo = i;
            }
            else
            {
                targetList[i].itemObject.transform.localScale = targetBase.itemObject.transform.localScale;
            }
        }
        

        // 1 回転分回ったら減速を始める
        if (rotTotal >= rotPrizeZ)
        {
            // 指定数値だけ足りないので足す
            if (!minusStart)
            {
                minusStart = true;
                // On the first frame past rotPrizeZ, turns the board a further rotSpeed minus the
                // overshoot; minusStart limits this to once per spin.
                this.board.transform.localEulerAngles += Vector3.back * (rotSpeed - (rotTotal - rotPrizeZ));
            }

            rotSpeed += minusSpeed;
        }

        // 指定場所に着いたら画像挿入

        if (rotSpeed <= 0)
        {
            // Setting false through the property leaves minusSpeed unchanged; clearing
            // rouletteOkFlag keeps the button off until the targets drop in again.
            rouletteFlag = false;

            this.rouletteOkFlag = false;

            // Snaps the board to the truncated angle that the highlight was computed from.
            rot = board.transform.localEulerAngles;
            rot.z = (float)nowPos;
            board.transform.localEulerAngles = rot;

            if (this.catIconSprite != null)
            {
                this.catIconSprite.ChangeMotion(CatManager.MotionType.Sleep);
            }

            // 回転場所決め
            int total = 0;

            for (int i = 0, iMax = categoryList[targetNo].p_weight.Count; i < iMax; i++)
            {
                total += categoryList[targetNo].p_weight[i];
            }

            pieceListNo = 0;

            for (int i = 0, iMax = categoryList[targetNo].p_weight.Count; i < iMax; i++)
            {
                if (categoryList[targetNo].p_weight[i] > UnityEngine.Random.Range(0, total))
                {
                    pieceListNo = i;
                    break;
                }

                total -= categoryList[targetNo].p_weight[i];


            }

        // あたりを表示

            EnterItem();         //アイテム挿入
            
        }
        else if (this.catIconSprite != null && this.catIconSprite.motionType == CatManager.MotionType.Run && rotSpeed <= rotSpeedBuff/3f)
        {
            // Reached while the cat is still running and speed has dropped to a third of the
            // start, for example below about 6.67 when starting at 20.
            this.catIconSprite.ChangeMotion(CatManager.MotionType.Walk);
            this.catIconSprite.SetDirection(1);
        }

        // 指を動かす
        if (targetNo != targetNoBuff)
        {
            float rotSpeedTry = rotSpeed < 1 ? 1 : rotSpeed;
            float move = fingerMove / rotSpeedTry;
            float time = fingerTime / rotSpeedTry;

            if(time < timeMin)
            {
                time = timeMin;
            }

            if (move < moveMin)
            {
                move = moveMin;
            }

            iTween.RotateTo(this.finger.gameObject, iTween.Hash("z", fingerRotZ + move, "islocal", true, "time", time, "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", this.gameObject, "oncomplete", "ReturnFinger"));
        }
    }

    /// <summary>
    /// Width of one slot when equal display is on, in the units of defaultValue: 1 gives a turn
    /// fraction and 100 a percent, so eight slots give 0.125 or 12.5. Returns defaultValue
    /// unchanged when the flag is off or there are no slots.
    /// </summary>
    float GetEqualPercentage(float defaultValue)
    {
        float equalPercentage = defaultValue;
        if (DispPercentageEqualFlag)
        {
            if (categoryList != null && categoryList.Count > 0)
            {
                equalPercentage = defaultValue / categoryList.Count;
            }
        }

        return equalPercentage;
    }

    // 指を戻す
    void ReturnFinger()
    {
        // Uses the same speed-scaled duration as the kick, rotating back to fingerRotZ.
        float rotSpeedTry = rotSpeed < 1 ? 1 : rotSpeed;
        float time = fingerTime / rotSpeedTry;
        if (time < timeMin)
        {
            time = timeMin;
        }

        iTween.RotateTo(this.finger.gameObject, iTween.Hash("z", fingerRotZ, "islocal", true, "time", time, "easetype", iTween.EaseType.easeOutBack));
    }

    /// <summary>
    /// Runs on inspector edits; reassigning true through the property reruns the setter, so
    /// minusSpeed and rotSpeedBuff follow a changed rotSpeed or rotFrame during a spin.
    /// </summary>
    void OnValidate()
    {
        // 開始状態にするとき
        if (this.rouletteFlag == true && rotSpeed > 0)
        {
            this.rouletteFlag = true;
        }
    }

    // ガチャの獲得判定 (引数 : あたりの演出を始めたかどうか)
    void GetItem(bool sceneLoadFlag)
    {
        // Called with false from EnterItem and with true from EndFinish after the closing
        // animation. Only the call whose flag equals isCat grants the reward, so a reward in the
        // CAT_RANDOM_EQUIP range waits for the close and any other reward is granted at once.
        bool isCat = categoryList[targetNo].category[pieceListNo] >= BuyDiamondWindow.Category.CAT_RANDOM_EQUIP_START && categoryList[targetNo].category[pieceListNo] <= BuyDiamondWindow.Category.CAT_RANDOM_EQUIP_END;

        if(sceneLoadFlag != isCat)
        {
            return;
        }

        int newTotal = BuyDiamondWindow.GetItem(categoryList[targetNo].category[pieceListNo], categoryList[targetNo].itemId[pieceListNo], categoryList[targetNo].itemNum[pieceListNo], 0, true);

        // The reported per-mille chance is the slot's share of all slot percentages times the
        // piece's share of the slot weights, times 1000. For percentage 5 of 100 and weight 30 of
        // 80 that gives 18.75, sent as 18; slots whose weights sum to 0 or less use the slot share
        // alone.
        float totalCategory = 0;
        for (int i = 0, iMax = categoryList.Count; i < iMax; i++)
        {
            totalCategory += (int)categoryList[i].percentage;
        }

        float total = 0;
        for (int i = 0, iMax = categoryList[targetNo].p_weight.Count; i < iMax; i++)
        {
            total += categoryList[targetNo].p_weight[i];
        }

        float permille = 0;
        if (total <= 0)
        {
            permille = categoryList[targetNo].percentage / totalCategory * 1000f;
        }
        else
        {
            permille = categoryList[targetNo].percentage / totalCategory * (categoryList[targetNo].p_weight[pieceListNo] / total) * 1000f;
        }

        // 取得記録
        BuyDiamondWindow.SendUserItemsData((int)categoryList[targetNo].category[pieceListNo], (int)BuyDiamondWindow.ItemId.CollectionRoulette, categoryList[targetNo].itemId[pieceListNo], categoryList[targetNo].itemNum[pieceListNo], newTotal, CollectionRoulette.PayItem, categoryList[targetNo].id + pieceListNo, (int)permille, CollectionRoulette.RoulettePrice);
    }

    // 切り捨て
    public static double ToRoundDown(double dValue, int iDigits)
    {
        // Truncates toward zero to iDigits decimals: (123.456, 1) gives 123.4, and (-1.26, 1)
        // gives -1.2.
        double dCoef = Math.Pow(10, iDigits);

        return dValue > 0 ? Math.Floor(dValue * dCoef) / dCoef :
                            Math.Ceiling(dValue * dCoef) / dCoef;
    }

    // 背景ロードで閉じる
    void EndAnime()
    {
        // Squashes the panel's y scale to 0 over 0.5 s; EndFinish then hides the panel and grants
        // any deferred cat-range reward.
        iTween.ScaleTo(this.activeFalseObject, iTween.Hash("y", 0, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncompletetarget", this.gameObject, "oncomplete", "EndFinish"));
    }

    // 終了
    void EndFinish()
    {
        this.activeFalseObject.SetActive(false);
        this.fillterPanelObject.SetActive(false);
        GetItem(true);
    }

    //ターゲットを作る
    public void CreateTarget(int rouletteNum)
    {
        // Builds slots for the given gacca_id. Eligible positive rows are grouped by key, and
        // owned collections and owned beastmen are left out so they are not offered. A second pass
        // adds a negative row as slot -piece_id only if that slot ended up empty: in the built-in
        // table, the piece_id -1 row appears only after all six piece 1 collections are owned.
        // Slots are then sorted by p_id, and one target is cloned per slot.
        RouletteTarget rouletteTarget = null;

        //作成確認
        if (!createFlag)
        {
            this.targetBase.gameObject.SetActive(true);
            fallCount = 0;

            // The finger's resting angle is captured before any kick tween changes it.
            this.fingerRotZ = this.finger.transform.localEulerAngles.z;

            // すでに存在するゲームオブジェクトを削除
            for (int i = 0; i < targetList.Count; i++)
            {
                // Old targets are destroyed so that repeated builds do not stack clones.
                Destroy(targetList[i].gameObject);
            }

            targetList.Clear();

            // 参照しているルーレットを作る
            if (roulette_list != null && roulette_list.Count > 0)
            {
                categoryList.Clear();

                Category newCategory = null;

                // カテゴリから作る
                // リストに入っている回数参照
                int existingIndex = -1;

                // The collection ownership filter applies only when save data and its list exist.
                bool useEquipFlag = SaveData.instance != null && SaveData.instance.collectionNumList != null;

                // カテゴリから作る
                for (int i = 0, iMax = roulette_list.Count; i < iMax; i++)
                {
                    if (roulette_list[i] == null) continue;

                    // ガチャIDを見る
                    if (rouletteNum != roulette_list[i].gacca_id) continue;

                    // コレクションは登録をしない
                    if (roulette_list[i].piece_id == 0) continue;

                    // インデックスが -1 ~ -9 : はずれ
                    if(roulette_list[i].piece_id < 0) continue;

                    // 既にコレクションを持っているならスキップ
                    if (useEquipFlag)
                    {
                        if (roulette_list[i].e_cat == (int)BuyDiamondWindow.Category.COLLECTION)
                        {
                            // e_id is 1-based: e_id 5 checks collectionNumList[4]; rows whose ids
                            // fall outside the list are kept.
                            if (roulette_list[i].e_id - 1 >= 0 && SaveData.instance.collectionNumList.Count > roulette_list[i].e_id - 1)
                            {
                                if (SaveData.instance.collectionNumList[roulette_list[i].e_id - 1] > 0)
                                {
                                    continue;
                                }
                            }
                        }
                    }

                    // 持っている獣人なら外す
                    if (roulette_list[i].e_cat == (int)BuyDiamondWindow.Category.BEASTMAN)
                    {
                        bool owned = false;
                        for (int j = 0, jMax = SaveData.instance.tbl_user_catList.Count; j < jMax; j++)
                        {
                            if (SaveData.instance.tbl_user_catList[j] == null) continue;

                            if (SaveData.instance.tbl_user_catList[j].item_id == roulette_list[i].e_id)
                            {
                                owned = true;
                                break;
                            }
                        }

                        if (owned == true)
                        {
                            continue;
                        }
                    }


                    // カテゴリはあるか
                    newCategory = new Category();
                    // A fresh Category is made for each row but added only when no slot has this
                    // key; otherwise the row's entries are appended to the existing slot, whose
                    // percentage stays that of its first row.
                    existingIndex = -1;

                    for (int j = 0, jMax = categoryList.Count; j < jMax; j++)
                    {
                        if (categoryList[j] == null) continue;

                        if (roulette_list[i].piece_id == categoryList[j].p_id)
                        {
                            existingIndex = j;
                            break;
                        }

                    }

                    // カテゴリがなければ作る
                    if (existingIndex == -1)
                    {
                        newCategory.id = roulette_list[i].id;
                        newCategory.r_id = roulette_list[i].gacca_id;
                        newCategory.p_id = roulette_list[i].piece_id;
                        newCategory.p_weight.Add(roulette_list[i].piece_weight);
                        newCategory.category.Add((BuyDiamondWindow.Category)roulette_list[i].e_cat);
                        newCategory.itemId.Add(roulette_list[i].e_id);
                        newCategory.itemNum.Add(roulette_list[i].e_vol);
                        newCategory.percentage = roulette_list[i].weight;
                        categoryList.Add(newCategory);
                    }
                    // すでにあればカテゴリを付け足す
                    else
                    {
                        categoryList[existingIndex].p_weight.Add(roulette_list[i].piece_weight);
                        categoryList[existingIndex].category.Add((BuyDiamondWindow.Category)roulette_list[i].e_cat);
                        categoryList[existingIndex].itemId.Add(roulette_list[i].e_id);
                        categoryList[existingIndex].itemNum.Add(roulette_list[i].e_vol);
                    }
                }
            }

            // ルーレットをカテゴリーから使えるかどうか
            for (int i = 0, iMax = roulette_list.Count; i < iMax; i++)
            {
                if (roulette_list[i] == null) continue;

                // ガチャIDを見る
                if (rouletteNum != roulette_list[i].gacca_id) continue;

                // インデックスが -1 ~ -9 : はずれ
                if (roulette_list[i].piece_id < 0)
                {
                    // カテゴリはあるか
                    bool found = false;

                    for (int j = 0, jMax = categoryList.Count; j < jMax; j++)
                    {
                        if (categoryList[j] == null) continue;

                        // Matches p_id == -piece_id; a fallback slot takes the fallback row's own
                        // weight as its percentage.
                        if (-categoryList[j].p_id == roulette_list[i].piece_id)
                        {
                            found = true;
                        }
                    }

                    // カテゴリがなければ作る
                    if (!found)
                    {
                        Category newCategory = new Category();
                        newCategory.id = roulette_list[i].id;
                        newCategory.r_id = roulette_list[i].gacca_id;
                        newCategory.p_id = roulette_list[i].piece_id * -1;
                        newCategory.p_weight.Add(roulette_list[i].piece_weight);
                        newCategory.category.Add((BuyDiamondWindow.Category)roulette_list[i].e_cat);
                        newCategory.itemId.Add(roulette_list[i].e_id);
                        newCategory.itemNum.Add(roulette_list[i].e_vol);
                        newCategory.percentage = roulette_list[i].weight;
                        categoryList.Add(newCategory);
                    }
                }
            }



            // Ascending p_id puts fallback slots where the slots they replace would be, and keeps
            // targetList index i matched to categoryList index i for Update.
            categoryList.Sort(delegate (Category cat1, Category cat2) { return cat1.p_id - cat2.p_id; });

            float nowPercentage = 0;
            float percentage = 0;
            float equalPercentage = GetEqualPercentage(1);

            // ルーレットを表記する文字を順に半円の周りに動かす
            double nowRad = 0;
            for (int i = 0, iMax = categoryList.Count; i < iMax; i++)
            {
                if (categoryList[i] == null) continue;

                rouletteTarget = Instantiate(this.targetBase) as RouletteTarget;
                rouletteTarget.transform.parent = this.targetBase.transform.parent;
                rouletteTarget.transform.localPosition = this.targetBase.transform.localPosition;
                rouletteTarget.transform.localScale = this.targetBase.transform.localScale;
                rouletteTarget.transform.localEulerAngles = this.targetBase.transform.localEulerAngles;

                nowPercentage = percentage;

                if (DispPercentageEqualFlag)
                {
                    percentage += equalPercentage;
                }
                else
                {
                    percentage += categoryList[i].percentage / 100.0f;
                }

                if (i == iMax - 1)
                {
                    percentage = 1;
                }

                // The wheel icon shows the slot's first entry.
                BuyDiamondWindow.SetSpriteName(rouletteTarget.itemSprite, categoryList[i].category[0], categoryList[i].itemId[0], true);
                // Each frame sprite fills from the start of the turn to this slot's end fraction;
                // decreasing depth puts earlier, shorter fills over later ones, so each slot's
                // visible wedge runs from the previous end to its own. Odd slots are tinted white
                // to alternate colours.
                rouletteTarget.frameSprite.depth = this.targetBase.frameSprite.depth - i - 1;
                rouletteTarget.frameSprite.fillAmount = percentage;

                if(i % 2 == 1)
                {
                    rouletteTarget.frameSprite.color = new Color(1f, 1f, 1f);
                }

                rouletteTarget.itemNum.text = categoryList[i].itemNum[0] <= 0 ? "" : "x" + categoryList[i].itemNum[0];

                // The icon angle is the wedge midpoint plus 90 degrees, so fraction 0 sits at the
                // top: with four equal slots, slot 0's midpoint of 0.125 gives 135 degrees, a
                // position of about (-46, 46) at distance 65.
                nowRad = Math.PI * (360f * (nowPercentage + ((percentage - nowPercentage) / 2f)) + 90) / 180.0f;
                pos.x = (float)Math.Cos(nowRad) * distance;
                pos.y = (float)Math.Sin(nowRad) * distance;
                pos.z = 0;
                rouletteTarget.itemObject.gameObject.transform.localPosition = pos;
                rouletteTarget.gameObject.SetActive(true);

                targetList.Add(rouletteTarget);
            }

            this.targetBase.gameObject.SetActive(false);
        }

        // Every drop below adds to fallCount: two per target, plus board and finger, plus the
        // cat's parent when present; the button unlocks only after all of them end.
        for (int i = 0, iMax = targetList.Count; i < iMax; i++)
        {
            if (targetList[i] == null) continue;

            FallTween(targetList[i].itemSprite.gameObject, (i + 1) * FallDelay, iTween.EaseType.easeOutBounce);
            FallTween(targetList[i].itemNum.gameObject, (i + 1) * FallDelay, iTween.EaseType.easeOutBounce);
        }

        FallTween(board.gameObject, 0, iTween.EaseType.easeOutBack);
        FallTween(finger.gameObject, 0, iTween.EaseType.easeOutBack);

        if (this.catIconSprite != null)
        {
            FallTween(this.catIconSprite.transform.parent.gameObject, 0, iTween.EaseType.easeOutBack);

            // この段階で、コレクションを上げていたり、下げていたりするねこを抽選の段階でつけたり外したりする。
            this.catIconSprite.ChangeCatCage();
            this.catIconSprite.SetDefaultScale();
            this.catIconSprite.ChangeMotion(CatManager.MotionType.Sleep);
        }

        // 当たりを光らせる
        for (int i = 0, iMax = targetList.Count; i < iMax; i++)
        {
            if (targetList[i] == null) continue;
            
            // Resets any highlight scale left from a previous spin.
            targetList[i].itemObject.transform.localScale = targetBase.itemObject.transform.localScale;
        }
    }

    // ターゲットを落とすトゥイーン作成
    void FallTween(GameObject target, float delay, iTween.EaseType easeType)
    {
        // Counts one more pending drop, lifts the target to FallTop, and tweens it back to the y
        // it had before the lift.
        fallCount++;
        float posY = target.transform.localPosition.y;
        pos = target.transform.localPosition;
        pos.y = FallTop;
        target.transform.localPosition = pos;

        iTween.MoveTo(target, iTween.Hash("y", posY, "islocal", true, "time", FallTime, "delay", delay, "easetype", easeType, "oncompletetarget", this.gameObject, "oncomplete", "FallTweenEnd"));
    }

    // 落下トゥイーンが終わったとき処理
    void FallTweenEnd()
    {
        // When the last pending drop finishes, the start button is allowed.
        fallCount--;
        if(fallCount <= 0)
        {
            rouletteOkFlag = true;
        }
    }

    // ねこたちを動かす
    void CatStart()
    {
        // Starts a spin: sets the speed, picks the slot and sets how far the board turns before
        // slowing.
        if (this.catIconSprite != null)
        {
            this.catIconSprite.ChangeMotion(CatManager.MotionType.Run);
            this.catIconSprite.SetDirection(1);
        }

        // Must be set before rouletteFlag = true, because the setter derives minusSpeed and
        // rotSpeedBuff from it.
        rotSpeed = 20;

        // ルーレットを回す
        rouletteFlag = true;
        RouletteBonusFlag = false;

        // ガチャの確立で取る場所を決める
        randomPercentage = UnityEngine.Random.value * 100;

        // randomPercentage walks the cumulative category percentages, and the last slot is forced
        // to 100 so every draw lands. With equal display on, the target is a random point inside
        // slot i's equal wedge: for eight slots and i = 2, 25 to 37.5 percent, which times 3.6 is
        // 90 to 135 degrees. Otherwise the draw itself times 3.6 is used.
        float percentage = 0;
        float equalPercentage = GetEqualPercentage(100);

        for (int i = 0, iMax = categoryList.Count; i < iMax; i++)
        {
            if (categoryList[i] == null) continue;

            percentage += categoryList[i].percentage;

            if (i == iMax - 1)
            {
                percentage = 100;
            }

            if (randomPercentage < percentage)
            {
                
                if (DispPercentageEqualFlag)
                {
                    rotPrizeZ = (i * equalPercentage + (UnityEngine.Random.value * equalPercentage)) * 3.6f;
                }
                else
                {
                    rotPrizeZ = randomPercentage * 3.6f;
                }

                prizeNo = i;
                break;
            }
        }

        // Adds 230 degrees and the current board angle; rotTotal and minusStart are reset for the
        // new spin.
        rotPrizeZ = rotPrizeZ + 230 + board.transform.localEulerAngles.z;
        

        rotTotal = 0;
        minusStart = false;
    }

    // 3Dにするか2Dにするか
    void Change3D()
    {
        // Flips the shared flag and applies the matching tilt and positions.
        board3DFlag = !board3DFlag;

        if (board3DFlag)
        {
            this.board.transform.eulerAngles = board3DRot;
            this.finger.transform.localPosition = finger3DPos;
            this.baloon.transform.localPosition = baloon3DPos;
            if (this.catIconSprite != null)
            {
                this.catIconSprite.transform.parent.transform.localPosition = cat3DPos;
            }
        }
        else
        {
            this.board.transform.eulerAngles = Vector3.zero;
            this.finger.transform.localPosition = finger2DPos;
            this.baloon.transform.localPosition = baloon2DPos;
            if (this.catIconSprite != null)
            {
                this.catIconSprite.transform.parent.transform.localPosition = cat2DPos;
            }
        }
    }

    // 回転開始
    private void TouchStart()
    {
        // Reopens the panel, resets the board angle and builds the gacca_id 1 targets; their drop
        // animation then unlocks the button.
        this.activeFalseObject.SetActive(true);
        this.activeFalseObject.transform.localScale = Vector3.one;
        this.fillterPanelObject.SetActive(true);
        this.board.transform.eulerAngles = Vector3.zero;
        this.CreateTarget(1);
    }

    void UnityAdsResult()
    {
        // Records that the video was watched, starts the build, and closes the login prompt.
        UnityAdsOK = true;

        TouchStart();

        this.loginWindow.openFlag = false;
    }

    // スクリーンショット成功(ツイートした)
    void TwitterSuccsess()
    {
        // Forces a rebuild (createFlag false) with gacca_id 2 and closes the free-spin window; the
        // built-in table has no gacca_id 2 rows.
        this.activeFalseObject.SetActive(true);
        this.activeFalseObject.transform.localScale = Vector3.one;
        this.fillterPanelObject.SetActive(true);
        this.board.transform.eulerAngles = Vector3.zero;
        this.createFlag = false;
        this.getItemWindowfirst.Close();
        this.CreateTarget(2);
    }

    // 獲得したアイテムをアナウンスする
    private void EnterItem()
    {
        // Shows the drawn piece's icon and count, opens the result window, and grants any reward
        // outside the cat range.
        BuyDiamondWindow.SetSpriteName(this.getItemSprite, categoryList[targetNo].category[pieceListNo], categoryList[targetNo].itemId[pieceListNo], false);

        this.getItemNumLabel.text = categoryList[targetNo].itemNum[pieceListNo] <= 0 ? "" : "x" + categoryList[targetNo].itemNum[pieceListNo];

        this.getItemWindow.openFlag = true;

        // 獲得判定
        GetItem(false);
    }

    // ------------------------------
    // コレクションガチャ価格取得
    // ------------------------------
    void LoadCollectionRoulette()
    {
        // Sends the device id through JsonManager with the success and failure callbacks below.
        List<String> paramName = new List<String>();
        paramName.Add("device_id");
        paramName.Add(Global.deviceId);

        JsonOperation task = JsonManager.Create("http://203.0.113.10:8080/ForestLife_2Web/rest/user/loadGaccaList", LoadCollectionRouletteSuccess, LoadCollectionRouletteFailure, null, paramName.ToArray());
        task.Start();
    }
    void LoadCollectionRouletteSuccess(JsonOperation jo)
    {
        // A null parse goes to the failure handler, which does nothing, so the current table
        // stays.
        this.loadRouletteList = jo.GetJson<LoadRouletteList>();
        if (this.loadRouletteList == null || this.loadRouletteList.gacca_list == null)
        {
            LoadCollectionRouletteFailure(jo);
            return;
        }

        // A non-empty list first empties the current shared list and then takes its place, so the
        // built-in rows are gone for every instance. The price flag is reset so the fetched price
        // row is read at once.
        if (this.loadRouletteList != null && this.loadRouletteList.gacca_list.Count > 0)
        {
            if (roulette_list != null || roulette_list.Count > 0)
            {
                roulette_list.Clear();
            }

            roulette_list = this.loadRouletteList.gacca_list;
            RouletteBonusFlag = true;
            // サーバーの価格を表示し直す
            this.LoadGachaPriceFlag = false;
            UpdateGachaPrice();
        }

    }
    void LoadCollectionRouletteFailure(JsonOperation jo)
    {
    }

    // コレクションガチャ価格の動作を開始する
    void OpenCollectionRouletteWindow()
    {
        // Waits until a price has been read, then copies price and currency into shop entry 19
        // before opening its buy window.
        if (this.LoadGachaPriceFlag == false) return;

        const int rouletteNum = 19;

        if (BuyDiamondButton.itemList[rouletteNum] != null)
        {
            BuyDiamondButton.itemList[rouletteNum].itemPrice = CollectionRoulette.RoulettePrice;
            BuyDiamondButton.itemList[rouletteNum].currency = CollectionRoulette.PayItem == (int)BuyDiamondWindow.Category.POINT ? BuyDiamondButton.CurrencyType.POLKADOT : BuyDiamondButton.CurrencyType.COIN;
            this.payItemSprite.spriteName = BuyDiamondWindow.SetSpriteName(this.payItemSprite, (BuyDiamondWindow.Category)CollectionRoulette.PayItem);
            this.collectionRouletteButton.OpenBuyWindow();
        }

    }

    void UpdateGachaPrice()
    {
        // Called every frame from Update but scans only while LoadGachaPriceFlag is false; the
        // first piece_id 0 row sets price, currency and the label, for example "x300" with the
        // built-in table.
        if (this.LoadGachaPriceFlag == false)
        {
            for (int i = 0, iMax = roulette_list.Count; i < iMax; i++)
            {
                if (roulette_list[i] == null) continue;

                if (roulette_list[i].piece_id == 0)
                {
                    // ガチャ、価格
                    RoulettePrice = roulette_list[i].weight;
                    PayItem = roulette_list[i].e_cat;
                    this.priceLabel.text = "x" + RoulettePrice.ToString();
                    this.LoadGachaPriceFlag = true;
                    break;
                }
            }
        }
    }

    #endregion
}
