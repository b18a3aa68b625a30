/*
 * Runs one pet in the cage. Each frame, Update advances the current row of the motion table, which
 * is indexed by MotionType, and calls that row's MoveAction. It also flips sprite frames on a
 * timer, clamps the pet inside the walls and sets its depth from its height. Every state change
 * goes through ChangeMotion, whose Init and SetMoveAction reset timers, undo leftover furniture
 * positions and bind the next MoveAction. When the idle stand ends, food, water and furniture are
 * tried before a random idle motion. Holding catches the pet; tapping strokes it, saving counts
 * and awarding affection, coins and experience.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Per-pet component. All motion state lives in instance fields, while LoveMaxNum, StrokeNum,
/// EatNum and CheckHaveItemCount are static and shared by every pet. With iconFlag set, the pet
/// only animates its sprite. moveIconFlag skips the random-motion start. animationFlag switches
/// facing to scaling and skips saving stroke and meal counts.
/// </summary>
public class CatManager : MonoBehaviour
{
    public const int CatMax = 31;
	public const int StrokeTiredNum = 500;
    public const string ImageName = "chara_";
    /// <summary>
    /// Motions with motionTimeRandom get up to this fraction of their time added, so a 2 s motion
    /// runs 2 to 3 s.
    /// </summary>
    private const float RandomMotionTimeRatio = 0.5f;
    /// <summary>
    /// SetRandomVelocity draws each axis from -MaxSpeed to MinSpeed and then pushes it away from
    /// zero by MinSpeed. With both at 25, a nonzero axis ends between 25 and 50 in size before the
    /// walk or run multiplier.
    /// </summary>
    private const float MaxSpeedX = 25f;
    private const float MaxSpeedY = 25f;
    private const float MinSpeedX = 25f;
    private const float MinSpeedY = 25f;
    /// <summary>
    /// Touch targets farther than this distance start TouchRun instead of TouchWalk.
    /// </summary>
    private const float DistanceRun = 300f;
    /// <summary>
    /// Fixed speed for a full pet's walk toward the bed; SetVelocityBed normalizes the velocity to
    /// it.
    /// </summary>
    private const float FatWaklSpeed = 50f;
    /// <summary>
    /// UpdateLook flips the facing every motionTime / LookNum seconds, so about four times per Look
    /// motion.
    /// </summary>
    private const float LookNum = 4f;

    /// <summary>
    /// UpdateMove adds ((y - WallY) / 800) * DepthMax to the base Z: y = 0 gives -50, y = -400
    /// gives -100 and y = 400 gives 0.
    /// </summary>
    public const float DepthMax = 100f;
    /// <summary>
    /// Half-width and half-height of the cage, passed by InitWall in the Cage scene.
    /// CheckCollisionWall keeps the pet's centre inside them less half its width.
    /// </summary>
    public const float WallX = 240f;
    public const float WallY = 400f;
    /// <summary>
    /// Space kept free at the top of the cage; WallYUnderGap starts with the same value for the
    /// floor.
    /// </summary>
    public const float WallYTopGap = 100f;
    /// <summary>
    /// Seconds a press must be held, counted in TouchEventStationary, before the pet is caught.
    /// </summary>
    private const float CatchLimit = 0.5f;

    /// <summary>
    /// UpdateHeart lowers the heart's alpha from HeartAlphaInit by HeartAlphaMinus over HeartTime,
    /// so 1.2 falls to 0.7 in 0.8 s while the tween lifts it by HeartMoveY.
    /// </summary>
    private const float HeartAlphaInit = 1.2f;
    private const float HeartAlphaMinus = 0.5f;
    private const float HeartTime = 0.8f;
    private const float HeartMoveY = 20f;

    /// <summary>
    /// Each Percentage constant is compared with Random.Range(0, 100), so 50 starts the action on
    /// about half of the checks where the pet overlaps the item.
    /// </summary>
    private const int EatPercentage = 50;

    private const int SleepPercentage = 50;
    /// <summary>
    /// Random offset given to a pet that shares the bed. The int form of Random.Range excludes the
    /// maximum, giving 10 to 29.
    /// </summary>
    private const int SleepDisplacePosXMin = 10;
    private const int SleepDisplacePosYMin = 10;
    private const int SleepDisplacePosXMax = 30;
    private const int SleepDisplacePosYMax = 30;
    /// <summary>
    /// Where a pet reappears relative to the bed when SetMoveAction takes it out.
    /// </summary>
    private const float bedOutDisplacePosX = 100f;
    private const float bedOutDisplacePosY = -30f;

    private const int ToyPercentage = 50;
    /// <summary>
    /// Offset from the toy where a chasing pet stops. It is scaled by GetGap and mirrored by the
    /// side the pet comes from.
    /// </summary>
    private const float ToyDisplacePosX = 30f;
    private const float ToyDisplacePosY = 50f;

    private const int DrinkWaterPercentage = 50;
    /// <summary>
    /// Pet placement relative to the pool while drinking.
    /// </summary>
    private const float DrinkWaterDisplacePosX = 35f;
    private const float DrinkWaterDisplacePosY = -30f;

    private const int HurdlePercentage = 50;
    /// <summary>
    /// Added to x when a pet leaves the Hurdle motion.
    /// </summary>
    private const float HurdleDisPosX = -155f;

    private const int WheelPercentage = 50;
    /// <summary>
    /// The height the pet hangs below the wheel centre. WheelDisPos is added to y when the pet
    /// leaves.
    /// </summary>
    private const float WheelOffsetY = 40f;
    private const float WheelDisPos = -60f;

    /// <summary>
    /// Meals counted in fatCount before CheckFat makes the pet full.
    /// </summary>
    private const int FatMaxCount = 5;

    private const int SlidePercentage = 50;
    /// <summary>
    /// SlideStart offsets apply on top of the slide position for sprite pets. SlideDisPos is the
    /// shift when an animated pet leaves the slide, and SlideAngryDisPosY is the drop when the
    /// slide is taken away mid-ride.
    /// </summary>
    private const float SlideStartOffsetX = 140f;
    private const float SlideStartOffsetY = -40f;
    private const float SlideDisPosX = -235.7f;
    private const float SlideDisPosY = -62f;
    private const float SlideAngryDisPosY = -40f;

    private const int SwingPercentage = 50;
    private const float SwingStartOffsetX = 0f;
    private const float SwingStartOffsetY = 0f;
    private const float SwingDisPos = -60f;

	/// <summary>
	/// Horizontal and vertical offsets of the coin and experience pop-ups from the pet; in
	/// UpdateEat and SetStroke they are multiplied by the pet's scale.
	/// </summary>
	private const float FeelingExpAndCoinOffsetX = 30f;
	private const float FeelingExpAndCoinOffsetY = 60f;

    /// <summary>
    /// Values double as indices into catMotion, so the order must match the table. Stroke to Catch
    /// are entered by events, and None to Scratch form the pool ChangeMotionRandom draws from. Max
    /// ends that pool and is where ChangeMotionNext wraps. RandomType has no table row and is used
    /// only as a nextMotionType marker. Stroke is the default value, so a row with no
    /// nextMotionType set falls back to it.
    /// </summary>
    public enum MotionType
    {
        Stroke
        , Eat
        , WakeUp
        , StrokeStomach
        , DrinkWater
        , Stroll
        , Angry
        , TouchWalk
        , TouchRun
        , SeeToy
        , ChaseToy
        , Hurdle
        , FatAngry
        , FatNone
        , FatWalk
        , Wheel
        , GiveUp
        , House
        , Slide
        , Swing
        , Catch

        , None
        , Look
        , Walk
        , Run
        , Sleep
        , Scratch
        , Max
        , RandomType
        , Sit = None            // 座り（立ち姿の絵）
        , NutSitdown_A = Eat    // 木の実を持って座る（食べるの絵）
    };

    /// <summary>
    /// One row of the motion table: the sprite suffixes to cycle, how long each frame shows, how
    /// long the motion lasts before UpdateMotionTime moves on, and what comes next.
    /// </summary>
    [System.Serializable]
    public class Motion
    {
        public string motionName;           // モーション名
        public float changeTime;               // スプライト切り替え速度
        public float motionTime;            // モーション時間
        public bool motionTimeRandom;       // モーション時間をランダムにする
        public bool loop;                   // モーションのループ判定
        public MotionType nextMotionType;   // モーション終了後に次に行うモーション
        public List<string> spriteNameList; // スプライト名
        /// <summary>
        /// Set by SetMoveAction each time this motion starts, and called every frame by UpdateMove.
        /// A null action means motionTimer never advances, so the motion never times out.
        /// </summary>
        public System.Action MoveAction;    // 移動処理の関数
        public Animator animator;			// コントローラー
    }

    public CageManager cageManager; // キャゲマネ

    public UIPanel panel;       // パネル
    public UISprite catSprite;  // スプライト

    public UISprite heartSprite;  // ハートスプライト
    public UISprite fukidasiSprite;  // きぶん吹き出しスプライト
    public UISprite feelingSprite;  // きぶんスプライト

    public BoxCollider boxCollider;
    /// <summary>
    /// Converts the touch position to a world position while the pet is caught.
    /// </summary>
    public Camera camera;

    [HideInInspector]
    public bool dressupWindowFlag; // ドレスアップ画面が呼ばれているか

    [SerializeField]
    private GameObject catScale;
    /// <summary>
    /// Transform whose localScale carries the pet's size; falls back to this GameObject when none
    /// is assigned.
    /// </summary>
    public GameObject CatScale
    {
        get
        {
            if (null == catScale)
            {
                catScale = this.gameObject;
            }
            return catScale;
        }
    }

    /// <summary>
    /// Builds names such as chara_3_2 from catNo 3 and imageNo 2.
    /// </summary>
    public static string GetImageName(int catNo, int imageNo)
    {
        return ImageName + catNo + "_" + imageNo;
    }

    /// <summary>
    /// Indexed by (int)MotionType, so row n must stay at position n. Each sprite is ImageName +
    /// catNo + suffix, e.g. frame 1 of Stroke for catNo 3 is chara_3_5. Rows without nextMotionType
    /// fall back to Stroke, as TouchWalk and TouchRun do unless SetTouchVelocity sets it. Catch has
    /// no MoveAction, so it lasts until release. Hurdle's 9999 s leaves its ending to UpdateHurdle.
    /// Rows are changed at run time, so each pet keeps its own list.
    /// </summary>
    protected List<Motion> catMotion = new List<Motion>() {
    new Motion() { motionName = "なでなで" // 0
            , changeTime = 0.25f, motionTime = 1f, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_4", "_5" } },

    new Motion() { motionName = "食べる" // 1
            , changeTime = 0.25f, motionTime = 2.5f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_8", "_9" } },
    
    new Motion() { motionName = "起きる" // 2
            , changeTime = 0.5f, motionTime = 0.5f, motionTimeRandom = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_13" } },

    new Motion() { motionName = "お腹なでなで" // 3
            , changeTime = 0.25f, motionTime = 1f, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_4", "_5" } },

    new Motion() { motionName = "水飲み" // 4
            , changeTime = 0.25f, motionTime = 2.5f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_25", "_26" } },

    new Motion() { motionName = "お散歩" // 5
            , changeTime = 0.25f, motionTime = 2f, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_22", "_23" } },

    new Motion() { motionName = "怒る" // 6
            , changeTime = 0.5f, motionTime = 1f, motionTimeRandom = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_19" } },

    new Motion() { motionName = "タッチされた場所へ歩く" // 7
            , changeTime = 0.5f, motionTime = 1.5f, loop = true
            , spriteNameList = new List<string>() { "_2", "_3" } },
    
    new Motion() { motionName = "タッチされた場所へ走る" // 8
            , changeTime = 0.125f, motionTime = 1.5f, loop = true
            , spriteNameList = new List<string>() { "_6", "_7" } },
    
    new Motion() { motionName = "おもちゃを見てる" // 9
            , changeTime = 0.5f, motionTime = 2f, loop = true
            , nextMotionType = MotionType.SeeToy
            , spriteNameList = new List<string>() { "_4", "_5" } },
    
    new Motion() { motionName = "おもちゃを追いかける" // 10
            , changeTime = 0.125f, motionTime = 1.5f, loop = true
            , nextMotionType = MotionType.Stroll
            , spriteNameList = new List<string>() { "_6", "_7" } },

    new Motion() { motionName = "ハードルを飛び越える" // 11
            , changeTime = 0.125f, motionTime = 9999f, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_7", "_6" } },

    new Motion() { motionName = "満腹怒り" // 12
            , changeTime = 0.5f, motionTime = 1f, motionTimeRandom = true
            , nextMotionType = MotionType.FatNone
            , spriteNameList = new List<string>() { "_20" } },

    new Motion() { motionName = "満腹立ち" // 13
            , changeTime = 1f, motionTime = 2f, motionTimeRandom = true
            , nextMotionType = MotionType.FatWalk
            , spriteNameList = new List<string>() { "_14"} },

    new Motion() { motionName = "満腹歩き" // 14
            , changeTime = 0.2f, motionTime = 2f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.FatNone
            , spriteNameList = new List<string>() { "_15","_16"} },
    
    new Motion() { motionName = "滑車回す" // 15
            , changeTime = 0.05f, motionTime = 4f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_6","_7"} },

    new Motion() { motionName = "目がまわる" // 16
            , changeTime = 1f, motionTime = 2f
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_18"} },

    new Motion() { motionName = "家に戻る" // 17
            , changeTime = 1f, motionTime = 9f
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_10"} },

    new Motion() { motionName = "滑り台を滑る" // 18
            , changeTime = 4f, motionTime = 4f
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_24"} },

	new Motion() { motionName = "ブランコ" // 19
            , changeTime = 1f, motionTime = 4.4f
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_24"} },

    new Motion() { motionName = "掴まれとる" // 20
            , changeTime = 1f
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_21"} },
    
    new Motion() { motionName = "立ち姿" // 21
            , changeTime = 1f, motionTime = 2f, motionTimeRandom = true
            , nextMotionType = MotionType.RandomType
            , spriteNameList = new List<string>() { "_1" } },
    
    new Motion() { motionName = "きょろきょろ" // 22
            , changeTime = 1f, motionTime = 2f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_2" } },
    
    new Motion() { motionName = "歩く" // 23
            , changeTime = 0.5f, motionTime = 1f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_2", "_3" } },
    
    new Motion() { motionName = "走る" // 24
            , changeTime = 0.125f, motionTime = 1f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_6", "_7" } },
    
    new Motion() { motionName = "眠る" // 25
            , changeTime = 0.75f, motionTime = 9f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.WakeUp
            , spriteNameList = new List<string>() { "_11", "_12" } },

    new Motion() { motionName = "かきかき" // 26
            , changeTime = 0.2f, motionTime = 2f, motionTimeRandom = true, loop = true
            , nextMotionType = MotionType.None
            , spriteNameList = new List<string>() { "_22", "_23" } } };

    public List<Motion> CatMotion
    {
        get
        {
            return catMotion;
        }
    }

    /// <summary>
    /// Current motion. Change it only through ChangeMotion, so the timers, sprite and MoveAction
    /// follow.
    /// </summary>
    public MotionType motionType = MotionType.None;
    public int catNo = 3;               // 犬種
    public int identityNo = 3;          // 毛並み

    public UISprite exclamationSprite;
    public TweenPosition exclamationTweenPosition;
	
	/// <summary>
	/// Backing value of scale; assigning scale instead also reapplies SetDefaultScale.
	/// </summary>
	public float Scale = 1f;

    /// <summary>
    /// Extra floor margin used by CheckCollisionWall; it starts equal to WallYTopGap.
    /// </summary>
    [HideInInspector]
    public float WallYUnderGap = WallYTopGap;

    /// <summary>
    /// Setting this reapplies SetDefaultScale, so the transform scale, collider and catScaleHalf
    /// follow at once.
    /// </summary>
    public float scale
    {
        get
        {
            return Scale;
        }
        set
        {
            Scale = value;
            SetDefaultScale();
        }
    }

    /// <summary>
    /// Replaced by the database return value on each stroke and meal. Compared with strokeLoveNum
    /// and eatLoveNum to decide loveMax.
    /// </summary>
    public int thisStrokeNum = 0;               // この猫ちゃんの撫で数値
    public int thisEatNum = 0;                  // この猫ちゃんの食事数値

    public int strokeLoveNum = 10000;           // 愛情度の撫で回数
    public int eatLoveNum = 500;                // 愛情度の食事回数
    public bool loveMax = false;                // 愛情度がMAXになったか

    public TrainingLevelManager trainingLevelManager;
    public CollectionManager collectionManager; // コレクションマネージャー

    /// <summary>
    /// Shared by all pets. CheckLove increments it once per pet, the first time that pet reaches
    /// max.
    /// </summary>
    public static int LoveMaxNum;       // 愛情度がMAXになった猫ちゃんの人数

    public static int StrokeNum = -1;   // 撫で総数（未セーブデータ用）
    public static int EatNum = -1;      // 食事総数（未セーブデータ用）

    /// <summary>
    /// Frame index into the current row's spriteNameList. Init resets it only when ChangeMotion
    /// switches to a different motion.
    /// </summary>
    public int spriteIndex;             // 何番目のスプライトに切り替えるか
    public float motionTime;            // モーション時間
    /// <summary>
    /// motionTimer advances in UpdateMove only while a MoveAction exists. prevMotionTimer holds the
    /// value from before this frame's step, so UpdateWalkRun can shorten the last step.
    /// </summary>
    public float motionTimer;           // モーションカウント
    /// <summary>
    /// Shared sub-timer for Look flips, eating and drinking sounds and bed checks. Init does not
    /// clear it, so it carries over between motions.
    /// </summary>
    public float motionDeltaTimer;      // モーションデルタカウント
    public float prevMotionTimer;
    public float changeTimer;           // スプライト切り替えカウント
    /// <summary>
    /// Local units per second, applied in UpdateWalkRun.
    /// </summary>
    public Vector3 velocity;            // 速度

    /// <summary>
    /// While true, Update only follows the finger, and other pets see the catch through
    /// CheckCatchAll.
    /// </summary>
    public bool catchFlag;              // 掴まれているか

    /// <summary>
    /// Other pets read these flags through cageManager's list so each piece of furniture has one
    /// user. SetMoveAction recomputes most of them on every motion change.
    /// </summary>
    public bool bedSleepFlag;           // ベッドで寝てるか
    public bool toyFlag;                // 猫じゃらしを追いかけてるか
    public bool toySeeFlag;             // 猫じゃらしを見てるか
    public bool hurdleFlag;             // 跳び越えてるか
    public bool drinkWaterFlag;         // 水飲み中か
    public bool wheelFlag;              // 回転中
    public bool fatFlag;                // 満腹状態か
    /// <summary>
    /// Meals started since the last nap; reaching FatMaxCount turns on fatFlag in CheckFat.
    /// </summary>
    public int fatCount;                // 満腹状態のカウント用

    public bool slideFlag;              // 滑り台に乗っているか
    public bool swingFlag;              // ブランコに乗っているか

    // ブランコ独自処理
    public float dangleJumpTimer;       // 空中にいるときタップしたタイマー

    /// <summary>
    /// Base Z taken from cageManager.catBase or from the pet itself. UpdateMove adds the depth from
    /// y to it, and a caught pet is placed at twice this value.
    /// </summary>
    public float catPosZ;               // 猫のZ位置

    /// <summary>
    /// catScaleX is the unscaled sprite width used to place the heart. catDefaultScaleX is captured
    /// once from catSprite.width and reused for every scale.
    /// </summary>
    private float catScaleX;            // catSpriteのx
    private float catDefaultScaleX;     // 猫のデフォルトのx

    private Vector3 pos;                // 自身のポジション格納用
    private Vector3 scl;                // スケール格納用

    /// <summary>
    /// Position before this frame's movement, restored at the end of Update when posStopFlag is
    /// set.
    /// </summary>
    private Vector3 beforePos;          // 移動前の座標

    private Touch touch;                // タッチデータ格納用

    // なんCatLife2仕様の壁判定
    private float wallX;
    /// <summary>
    /// Set only by InitWall; CheckCollisionWall clamps against these values.
    /// </summary>
    private float wallY;
    private float wallYTopGap;
    private float wallYUnderGap;
    public float catScaleHalf;          // 猫画像幅の半分
    /// <summary>
    /// When true, CheckCollisionWall leaves the position alone.
    /// </summary>
    public bool nonWall;                // 壁の判定をなくす

    /// <summary>
    /// Seconds the current press has been held. It is cleared whenever the catch is blocked or
    /// completes.
    /// </summary>
    private float holdTimer;

    // ハートアップの処理
    private bool heartFlag;             // ハートが起動しているか
    /// <summary>
    /// heartTimer counts up from HeartTweenStart, and percentage is the alpha UpdateHeart derives
    /// from it.
    /// </summary>
    private float heartTimer;           // ハートの演出処理に使うカウント
    private float percentage;           // ハートの処理に使う割合

    /// <summary>
    /// iconFlag pets only flip frames in Update, and when held they open the status window instead
    /// of being caught.
    /// </summary>
    public bool iconFlag;               // 表示するだけの猫ちゃんオブジェクト
    public bool moveIconFlag;         // 移動してるだけの猫ちゃんオブジェクト
    public bool posStopFlag;            // 位置を固定する
    public bool animationFlag;			// アニメーションか

    public GameObject animationScaleObject;  // アニメーション画像のスケール
    public GameObject animationNormalObject; // アニメーション画像の本来の見た目

    /// <summary>
    /// Gets its controller from cageManager.hurdleAnimator when a jump starts. Its normalized time
    /// drives the phases in UpdateHurdle.
    /// </summary>
    [SerializeField]
    private Animator hurdleAnimator;    // ハードルのエンド演出用
    private AnimatorStateInfo hurdleAnimInfo;	// ハードルアクション用

    [SerializeField]
    private Animation slideAnimation;   // 滑り台のアニメーション
    /// <summary>
    /// Counter whose parity picks the alternating walk or run frame while a sprite pet rides the
    /// slide; slideMotionTimer times each change.
    /// </summary>
    private int slideMotionindex;       // 滑り台中のモーション
    private float slideMotionTimer;     // 滑り台中のモーション用タイマー

    /// <summary>
    /// Refreshed from SaveData every frame in UpdateFeeling. CheckDisease and CheckHaveItem read
    /// this cached value.
    /// </summary>
    private SaveData.FeelingType feelingType = SaveData.FeelingType.None;         // きぶんのタイプ

    [SerializeField]
    private BuyDiamondButton medicineButton; // 病気の時の薬の購入処理
    // しゃがむ処理
    private bool animeFlag = true;

    ///----------------
    /// 初期化
    ///----------------
    // Use this for initialization
    void Awake()
    {
	
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so InitOnEnable has already run. Start then sets the
    /// atlas, scale and a random first motion. InitWall comes before the first CheckCollisionWall
    /// so the clamp uses the cage bounds in the Cage scene.
    /// </summary>
    void Start()
    {
        // 表示するだけのシーンなら何もしない
        if(iconFlag) {
            return;
        }

        ChangeAtlas(catNo, identityNo);

		// 移動してる猫ちゃん以外ならランダムにモーションし始める
		if(!moveIconFlag) {
			SetDefaultScale();
			motionType = MotionType.None;
            ChangeMotionRandom();
		}

        // 壁を設定
        InitWall();

        //-----------
        // あたり判定
        //-----------
        CheckCollisionWall();

		InitFeeling();
    }

    void OnEnable()
    {
        InitOnEnable();
    }
    /// <summary>
    /// Icon pets get their atlas and scale and start the None motion when animated, or a random one
    /// otherwise. Cage pets are released from any catch and reset to None, or FatNone when full. In
    /// both cases the Z base is read again afterwards.
    /// </summary>
    public void InitOnEnable()
    {
	    // 表示するだけのシーンならアトラスと大きさを設定して終了
	    if(iconFlag) {
	        ChangeAtlas(catNo, identityNo);
			// 移動してる猫ちゃん以外ならガニ股し始める
			if(!moveIconFlag) {
				SetDefaultScale();
				if(animationFlag) {
					ChangeMotion(MotionType.None);
				}
				else {
		            ChangeMotionRandom();
		        }
			}
	    } else {
			if(!moveIconFlag) {
				InitStationary();
			}
	    }

        // Zの基本座標を取得
        SetDefaultPosZ();
    }

    private void SetDefaultPosZ()
    {
        if (null != cageManager)
        {
            catPosZ = cageManager.catBase.transform.localPosition.z;
        }
        else
        {
            catPosZ = this.gameObject.transform.localPosition.z;
        }
    }

    /// <summary>
    /// catDefaultScaleX is read only while it is zero, so the first call fixes the unscaled width;
    /// later width changes do not move it. catScaleHalf then follows the scale, e.g. width 100 at
    /// scale 0.8 gives 40.
    /// </summary>
    public void SetDefaultScale()
    {
        // 最初にベースのスケールを取得
        if (0 == catDefaultScaleX)
        {
            catDefaultScaleX = catSprite.width;
        }

        // デフォルトスケールを反映
        catScaleX = catDefaultScaleX;
        scl = Vector3.one * scale;
        CatScale.transform.localScale = scl;

        // catSprite幅の半分を取得しておく
        catScaleHalf = catDefaultScaleX * scale * 0.5f;

        // スタンプ位置を反映
        if (null != boxCollider && true == iconFlag)
        {
            // For icons the collider size is the width divided by scale, e.g. 100 at scale 0.5
            // gives 200, with z flattened to 0.
            scl = Vector3.one * (catDefaultScaleX / scale);
            scl.z = 0f;
            boxCollider.size = scl;
        }
    }

    //-------------------
    //モーション変更初期化
    //-------------------
    private void Init(bool differentMotion)
    {
        // Shared tail of every motion change. The motion timer always restarts. The frame index
        // and frame timer restart only for a different motion type, so re-entering the same motion
        // does not jump back to frame 0.
        motionTimer = 0f;

		// Re-enables frame flipping that the hurdle crouch may have frozen.
		animeFlag = true;

        // モーションタイプが違っていたら
        if (true == differentMotion)
        {
            spriteIndex = 0;    // 反映する配列を初期化
            changeTimer = 0f;   // 切り替えるまでの時間
        }

        // スプライトの切り替え
        ChangeSprite();

        // 移動による行動を設定
        SetMoveAction();
    }

    //------------
    // 毎フレーム
    //------------
    public void Update()
    {
        // アニメーションの時は真っ直ぐに
        if(animationFlag && null != animationNormalObject && null != animationScaleObject) {
            // Gives animationNormalObject an x-scale of -1 whenever animationScaleObject is
            // mirrored, and 1 otherwise.
            scl = Vector3.one;
            if(animationScaleObject.transform.localScale.x < 0f) {
                scl.x = -scl.x;
            }
            animationNormalObject.transform.localScale = scl;
        }

		// 移動する前の座標
		beforePos = this.transform.localPosition;

        //----------------------------
        // 表示するだけのシーンの時は
        // スプライトだけ更新して終了
        //----------------------------
        if (true == iconFlag)
        {
            // モーション更新
            UpdateMotion();
            // Icon pets only flip frames: no movement, walls, heart, hurdle or feelings.
            return;
        }

        //-----------------
        // 補足されている時
        //-----------------
        if (true == catchFlag)
        {
            // 補足時の移動処理
            UpdateCatch();
            // 傾きの初期化
            this.transform.localEulerAngles = Vector3.zero;
            // 行動を行わない
            return;
        }

        //-----------
        // 移動処理
        //-----------
        UpdateMove();

        // ぶらんこと滑り台の処理
        UpdateSlide();

        // ハートの処理
        UpdateHeart();

        // Movement, slide and heart have already run at this point. Animated pets then skip
        // sprite-frame flipping and the hurdle phases.
        if(!animationFlag) {
	        // あたり判定&モーションアップデート
	        UpdateMotion();

            // ハードルの処理
            UpdateHurdle();
		}

		// モーションは更新するけど移動しない猫ちゃんならポジションを戻す
		if(posStopFlag) {
			// Runs after all movement, so a posStopFlag pet keeps playing motions while this
			// frame's movement and depth change are undone.
			this.transform.localPosition = beforePos;
		}

        //-----------------
        // きぶんの演出処理
        //-----------------
        UpdateFeeling();
    }

    //--------------------------
    // モーション毎にスプライト更新
    //--------------------------
    private void UpdateMotion()
    {
        // モーション検出
        int no = (int)motionType;

        // 切り替えるまでの時間が経過していなかったら
        if (false == animeFlag) return; // しゃがむ処理用
        // Once changeTimer reaches the row's changeTime, the next suffix is shown. A looping
        // motion wraps to frame 0. A one-shot motion parks on its last frame and sets changeTimer
        // to changeTime, which keeps this test false until the next motion change. E.g. Angry
        // shows _19 and stops advancing after 0.5 s.
        if (changeTimer < catMotion[no].changeTime)
        {
            // スプライトを切り替える時計更新
            changeTimer += Time.deltaTime;

            // 切り替え可能だったら
            if (changeTimer >= catMotion[no].changeTime)
            {
                // 次のスプライトへ
                spriteIndex += 1;

                // 切り替えタイマーを初期化する
                changeTimer = 0f;

                // ループであり、最後までいっていたら
                if (spriteIndex >= catMotion[no].spriteNameList.Count)
                {
                    // 最初のコマへ移動する
                    if (true == catMotion[no].loop)
                    {
                        spriteIndex = 0;
                    }
                    else
                    {
                        // 最後のコマを表示し続ける
                        spriteIndex = catMotion[no].spriteNameList.Count - 1;
                        changeTimer = catMotion[no].changeTime; // 切り替えるまでの時間を変数の数値にする 
                    }
                }

                // スプライト切り替え
                ChangeSprite();
            }
        }
    }
    //------------------------
    // モーションを元に戻す用
    //------------------------
    public void ChangeMotion()
    {
        // Restarts the current motion in place: the timer and MoveAction are reset and the frame
        // is kept.
        Init(false);
    }
    public void ChangeMotion(MotionType motionType)
    {
        // モーションタイプが違っていたら
        bool differentMotion = this.motionType != motionType;

        // 引き数のモーションに切り替える
        this.motionType = motionType;

        // 初期化
        Init(differentMotion);

        // Hook for subclasses, empty here. It runs after Init, so it sees the new motionType and
        // flags.
        ChangeAnimator();
    }
    protected virtual void ChangeAnimator()
    {

    }

    //------------
    // アトラス変更
    //------------
    public void ChangeAtlas(int catNo, int identityNo)
    {
        this.catNo = catNo;
        this.identityNo = identityNo;

        // アトラスを変更する
        catSprite.atlas = MainManager.instance.catAtlasList.GetAtlas(catNo);
        // Redraws the current frame from the new atlas. The sprite name uses catNo only;
        // identityNo is just stored.
        ChangeSprite();
    }

	// 撫で回し数とご飯の情報を更新
	public void ChangeInfo(int strokeNum, int eatNum, int needStrokeNum, int needEatNum) {
        // Replaces the counts and thresholds and recomputes loveMax outright, so loveMax can also
        // turn false here.
        thisStrokeNum = strokeNum;
        thisEatNum = eatNum;
		strokeLoveNum = needStrokeNum;
		eatLoveNum = needEatNum;

		loveMax = CheckLoveMax(thisStrokeNum, thisEatNum, catNo, identityNo, strokeLoveNum, eatLoveNum);
	}

    //--------------
    // 猫を一括変更
    //--------------
    public bool ChangeCatCage()
    {
        // Picks a random pet from cage 0 and loads it with SetCat. With an empty cage the pet
        // becomes catNo 1, identityNo 0 at scale 1. Returns whether the cage had any pet.
        int catNo = 1;      // 設定する猫ちゃんナンバー
        int identityNo = 0; // 設定する毛並みナンバー
        int cageNo = 0; // ケージナンバー
        scale = 1f;

        List<Tbl_User_Item> cats = CageManager.GetCageCats(cageNo);
        
        // 猫ちゃんがケージに入っているか
        if (0 < cats.Count)
        {
            // ランダムで選ぶ
            int index = Random.Range(0, cats.Count);
            
            // With change false, SetCat only copies the fields; the single ChangeAtlas below
            // applies them.
            SetCat(cats[index], false);
            catNo = this.catNo;
            identityNo = this.identityNo;
         }
        // 猫ちゃんのアトラスは切り替える
        ChangeAtlas(catNo, identityNo);

        return cats.Count > 0;
    }
    // 引き取ってきたときの情報で更新
    public bool ChangeCatCage(Tbl_User_Item cat)
    {
        if(null == cat) {
            return false;
        }

        // 猫のデータをセットしてアトラスを変更する 変更した場合はスケールも戻す
        SetCat(cat, false);
        // SetCat may change scale, whose setter already reapplies SetDefaultScale, so only the
        // atlas is left to update.
        ChangeAtlas(catNo, identityNo);
        return true;
    }
    public static bool CheckCageCat(int cageNo, int catNo, int identityNo)
    {
        List<Tbl_User_Item> cats = CageManager.GetCageCats(cageNo);
        
        // Linear scan that skips null slots. A match needs both item_id and state03.
        for(int i = 0, max = cats.Count ; i < max ; ++i) {
            if(null == cats[i]) {
                continue;
            }

            if(cats[i].item_id == catNo && cats[i].state03 == identityNo) {
                return true;
            }
        }
        return false;
    }
    // データをセットする
    public void SetCat(Tbl_User_Item item, bool change)
    {
        // item_id gives the pet number, state03 the identity and state04 the size in percent: 80
        // gives scale 0.8, while 0 or less means 1.
        catNo = item.item_id;
        identityNo = item.state03;
        if(0 < item.state04) {
            scale = item.state04 / 100f;
        } else {
            scale = 1f;
        }
        // With change true, the atlas and scale are applied now.
        if(true == change) {
            ChangeAtlas(catNo, identityNo);
            SetDefaultScale();
        }
    }

    //--------------------
    // スプライト入れ替え
    //--------------------
    public void ChangeSprite()
    {
        // E.g. catNo 3 in Walk at spriteIndex 1 gives chara_3_3. spriteIndex must be a valid index
        // into the current row's list.
        catSprite.spriteName = ImageName + catNo + catMotion[(int)motionType].spriteNameList[spriteIndex];
    }

    //----------------------------
    // ランダムでモーション切り替え
    //----------------------------
    public void ChangeMotionRandom()
    {
        // 21～26番から抽選
        MotionType randomMotion = (MotionType)Random.Range((int)MotionType.None, (int)MotionType.Max);

        // モーション入れ替え
        ChangeMotion(randomMotion);
    }

    //--------------
    // 次へ進ませる
    //--------------
    public void ChangeMotionNext()
    {
        // インデックスを取得
        int nextIndex = (int)motionType;

        // 次へ
        nextIndex += 1;
        // Steps to the next enum value. Past Scratch it wraps to None, or to FatNone for a full
        // pet; Catch + 1 lands on None directly.
        if(nextIndex >= (int)MotionType.Max) {
            if(false == fatFlag) {
                nextIndex = (int)MotionType.None;
            } else {
                nextIndex = (int)MotionType.FatNone;
            }
        }

        // モーション入れ替え
        ChangeMotion((MotionType)nextIndex);
    }

    //------------
    // 移動処理
    //------------
    protected void UpdateMove()
    {
        // 移動処理
        if (null != catMotion[(int)motionType].MoveAction)
        {
            // prevMotionTimer keeps the time before this step, so UpdateWalkRun can shorten the
            // final step to end exactly at motionTime.
            prevMotionTimer = motionTimer;
            motionTimer += Time.deltaTime;
            catMotion[(int)motionType].MoveAction();
        }

		// 移動する猫ちゃんならZ座標を調整する
		if(!moveIconFlag) {
			// Z軸を調整して前後の表現を調整する
			pos = gameObject.transform.localPosition;
			pos.z = catPosZ;    // 基本座標として戻す
			pos.z += ((pos.y - WallY) / 800f) * DepthMax;   // Y座標を反転して2で割るとマイナスだと前に、プラスで奥になるので 800で割って100をかけて譜面で調整
			gameObject.transform.localPosition = pos;
		}
    }

    //--------------------
    // 移動による行動を設定
    //--------------------
    public void SetMoveAction()
    {
        // Runs on every motion change through Init, after motionType has been updated. It fixes
        // motionTime, then undoes the side effects of leaving the bed, wheel, slide, hurdle or
        // swing, and finally binds the MoveAction for the new motion.
        int index = (int)motionType;
        motionTime = catMotion[index].motionTime;

        // モーション時間がランダムであれば
        if (true == catMotion[index].motionTimeRandom)
        {
            // E.g. Sleep's 9 s becomes 9 to 13.5 s.
            motionTime += Random.Range(0f, motionTime * RandomMotionTimeRatio);
        }

		// 猫じゃらしの追いかける処理の猫ならそのフラグを立てる
		toyFlag = motionType == MotionType.Stroll;
        // Recomputed from scratch on each change, so these flags are true only while the matching
        // motion runs. Other pets read them to keep the toy and the pool to one user.
        toySeeFlag = motionType == MotionType.SeeToy || motionType == MotionType.ChaseToy;
		drinkWaterFlag = motionType == MotionType.DrinkWater;

        // Leaving the bed for anything other than Sleep or WakeUp puts the pet beside the bed
        // facing positive x. It also turns its collider and sprite back on, and ends the bed when
        // cageManager.CheckBedSleepCat() is false.
        if (true == bedSleepFlag && MotionType.Sleep != motionType && MotionType.WakeUp != motionType)
        {
            bedSleepFlag = false;
            // 外に出る
            if (!cageManager.CheckBedSleepCat())
            {
                cageManager.bed.End();
            }
            gameObject.transform.localPosition = cageManager.bed.transform.localPosition + new Vector3(bedOutDisplacePosX, bedOutDisplacePosY);
            SetDirection(UIBasicSprite.Flip.Horizontally);
            boxCollider.enabled = true;
            catSprite.enabled = true;
        }
		// 滑車の上にいたフラグをおろす
		if(true == wheelFlag && MotionType.Wheel != motionType) {
            // Leaving the wheel frees it for other pets and moves the pet by WheelDisPos.
            wheelFlag = false;
            cageManager.wheel.useFlag = false;
            gameObject.transform.localPosition += new Vector3(0f, WheelDisPos);
		}
        // アニメーションなら
        if (slideFlag && true == animationFlag && MotionType.Slide != motionType && MotionType.Angry != motionType)
        {
            // Animated pets leaving the slide are moved by the slide displacement. Angry is
            // excluded because UpdateSlide applies its own shift when the slide is taken away.
            gameObject.transform.localPosition += new Vector3(SlideDisPosX, SlideDisPosY, 0f);
        }
        // 滑り台に乗っていたフラグをおろす
        slideFlag = MotionType.Slide == motionType;
        
        // ハードルの上にいたフラグをおろす
		if(true == hurdleFlag && MotionType.Hurdle != motionType) {
            // Leaving the hurdle moves the pet by HurdleDisPosX and restores the hurdle sprite.
            gameObject.transform.localPosition += new Vector3(HurdleDisPosX, 0f, 0f);
			hurdleFlag = false;
            cageManager.ChangeHurdleSprite();
		}
        // ハードルに乗っていたフラグをおろす
        hurdleFlag = MotionType.Hurdle == motionType;

        // Leaving the swing moves the pet by SwingDisPos and restores the swing sprite.
        if (swingFlag && MotionType.Swing != motionType)
        {
            gameObject.transform.localPosition += new Vector3(0f, SwingDisPos);
            swingFlag = false;
            cageManager.ChangeSwingSprite();
        }
        // ブランコに乗ったフラグを立てる
        swingFlag = MotionType.Swing == motionType;

        // モーションの種類でアクションを振り分け
        switch (motionType)
        {
            // These motions only count down their time in UpdateMotionTime. The later cases add
            // per-frame work. Any motion not listed, such as Catch, gets no MoveAction and never
            // times out.
            case MotionType.WakeUp:
            case MotionType.Stroll:
            case MotionType.Angry:
            case MotionType.SeeToy:
            case MotionType.Hurdle:
            case MotionType.FatAngry:
            case MotionType.FatNone:
	        case MotionType.Wheel:
	        case MotionType.GiveUp:
            case MotionType.Slide:
            case MotionType.Swing:
                
            // Animation系
            case MotionType.None:
            case MotionType.Scratch:
            case MotionType.Sleep:
                // アニメーション系は時間以外は特に行わない
                catMotion[index].MoveAction = UpdateMotionTime;
                break;
            // 撫でられてる系
            case MotionType.Stroke:
            // Stroke and StrokeStomach start the rising heart each time they are entered, unless a
            // heart is already rising.
            case MotionType.StrokeStomach:
                // カメラに吸い付く
                // なつく
                HeartTweenStart();
                catMotion[index].MoveAction = UpdateMotionTime;
                break;
            // 食事中
            case MotionType.Eat:
                catMotion[index].MoveAction = UpdateEat;
                break;
			// 水飲み中
			case MotionType.DrinkWater:
				catMotion[index].MoveAction = UpdateDrinkWater;
				break;
            // 周囲きょろきょろ
            case MotionType.Look:
                catMotion[index].MoveAction = UpdateLook;
                break;
            // 歩く
            case MotionType.Walk:
                // Walk uses the base speed; Run below multiplies it by four.
                catMotion[index].MoveAction = UpdateWalkRun;
                // ベクトル(左右に移動する力)をセット
                SetRandomVelocity(1f);
                break;
            // 満腹歩く
            case MotionType.FatWalk:
                // FatWalk heads for the bed, or goes straight to Sleep when no bed is shown.
                catMotion[index].MoveAction = UpdateWalkRun;
                // ベクトル(左右に移動する力)をセット
                SetVelocityBed();
                break;
            // 走る
            case MotionType.Run:
                catMotion[index].MoveAction = UpdateWalkRun;
                // ベクトル(左右に移動する力)をセット
                SetRandomVelocity(4f);
                break;
            // タッチ移動　歩き
            case MotionType.TouchWalk:
            // タッチ移動　走り
            case MotionType.TouchRun:
            // おもちゃ移動　走り
            case MotionType.ChaseToy:
                // Touch and toy moves reuse the velocity their setter has already computed.
                catMotion[index].MoveAction = UpdateWalkRun;
                break;
            // 小屋に戻る移動
            case MotionType.House:
                catMotion[index].MoveAction = UpdateBedSleep;
                break;
            default:
                catMotion[index].MoveAction = null;
                break;
        }
    }

    //--------------------
    // 移動力をランダムセット
    //--------------------
    private void SetRandomVelocity(float multiple)
    {
        // E.g. draws of x = 10 and y = -3 become 35 and -28, and a Run at scale 0.8 then gives
        // (112, -89.6). A draw of exactly 0 stays 0.
        velocity = new Vector3(Random.Range(-MaxSpeedX, MinSpeedX), Random.Range(-MaxSpeedY, MinSpeedY), 0f);

        // 最低値を保証
        if (0f < velocity.x) velocity.x += MinSpeedX;
        else if (0f > velocity.x) velocity.x -= MinSpeedX;
        if (0f < velocity.y) velocity.y += MinSpeedY;
        else if (0f > velocity.y) velocity.y -= MinSpeedY;

        // 倍率と大きさを考慮
        velocity *= multiple * scale;

        // くるっと回る
        SetDirection(velocity.x);
    }

    //--------------------
    // 移動力をタッチ座標情報で決定
    //--------------------
    public void SetTouchVelocity(Vector3 touchPos, bool checkLoveMax = false)
    {
        // タッチ座標のz軸に合わせる
        touchPos.z = gameObject.transform.localPosition.z;

        // Velocity is the offset divided by the row's fixed time, so the pet reaches the touch
        // point as the motion ends; UpdateWalkRun clips the last step. E.g. 450 units away means
        // TouchRun with 1.5 s, so 300 units per second. With checkLoveMax, the next motion is
        // rewritten to StrokeStomach or Stroke, and the change stays in this pet's table for later
        // touch moves.
        MotionType touchMotion;

        // 猫ちゃんとタッチ座標の距離
        float dis = Vector3.Distance(touchPos, gameObject.transform.localPosition);

        // ベクトル
        pos = touchPos - gameObject.transform.localPosition;

        // 走る
        if (true == (dis > DistanceRun))
        {
            touchMotion = MotionType.TouchRun;
        }
        // 歩く
        else
        {
            touchMotion = MotionType.TouchWalk;
        }

		// 愛情度MAXの猫ちゃんなら終わったあと特別な反応をする
		if(true == checkLoveMax) {
			if(true == loveMax) {
				catMotion[(int)touchMotion].nextMotionType = MotionType.StrokeStomach;
			} else {
				catMotion[(int)touchMotion].nextMotionType = MotionType.Stroke;
			}
		}

        // 移動力を設定
        velocity = pos / catMotion[(int)touchMotion].motionTime;

        // くるっと回る
        SetDirection(velocity.x);

        // モーション切り替え
        ChangeMotion(touchMotion);
    }

    //--------------------
    // 移動力をおもちゃ情報で決定
    //--------------------
    public void SetTouchVelocityToy(Vector3 touchPos)
    {
        // Stops short of the toy on the side the pet comes from. GetGap(s, 0.5) is 0.5 + 0.5 * s,
        // so at scale 0.8 the offsets are 27 across and 45 up. ChaseToy's time is overwritten to
        // 0.3 s and its successor to Stroll in this pet's table, and the exclamation mark is
        // hidden.
        MotionType chaseMotion;
        touchPos.z = gameObject.transform.localPosition.z;

        // 座標位置調整用のスケール
        float direction = (touchPos.x - transform.localPosition.x) > 0 ? 1f : -1f;
        touchPos.x -= ToyDisplacePosX * GetGap(CatScale.transform.localScale.x, 0.5f) * direction;
        touchPos.y += ToyDisplacePosY * GetGap(CatScale.transform.localScale.y, 0.5f);

        // 猫じゃらしとタッチ座標の距離
        float dis = Vector3.Distance(touchPos, gameObject.transform.localPosition);

        // ベクトル
        pos = touchPos - gameObject.transform.localPosition;

        // 行動は猫じゃらしを追いかける
        chaseMotion = MotionType.ChaseToy;
        catMotion[(int)chaseMotion].nextMotionType = MotionType.Stroll;
        catMotion[(int)chaseMotion].motionTime = 0.3f;

        // 移動力を設定
        velocity = pos / catMotion[(int)chaseMotion].motionTime;

        // くるっと回る
        SetDirection(direction);

        // モーション切り替え
        ChangeMotion(chaseMotion);

        SetExclamationLabel(false);
    }

    //--------------------
    // 満腹時、寝床に移動
    //--------------------
    public void SetVelocityBed()
    {
        // 寝床が出現しているかどうか
        if (true == cageManager.bed.itemSprite.gameObject.activeInHierarchy)
        {
            // With the bed shown, the pet aims at it at the fixed FatWaklSpeed, so dividing by
            // motionTime only sets the direction. Without a bed, the pet sleeps on the spot and
            // its fullness is cleared.
            Vector3 bedPos = cageManager.bed.transform.localPosition;
            bedPos.z = gameObject.transform.localPosition.z;

            // ベクトル
            pos = bedPos - gameObject.transform.localPosition;

			// 行動は満腹歩き
			var walkMotion = MotionType.FatWalk;

			// 移動力を設定
			velocity = pos / catMotion[(int)walkMotion].motionTime;

            // 速さを一定にする
            velocity = velocity.normalized * FatWaklSpeed;

			// くるっと回る
			SetDirection(velocity.x);
        }
        else
        {
            // 満腹寝るモーションへ
            ChangeMotion(MotionType.Sleep);
            fatFlag = false;
            fatCount = 0;
        }
    }

    //--------------
    // 体の向きを変更
    //--------------
    public void SetDirection(UIBasicSprite.Flip flip)
    {
        // Any flip other than Nothing maps to +1 and Nothing to -1, which SetDirection(float)
        // turns back into the same flip.
        SetDirection(flip != UIBasicSprite.Flip.Nothing ? 1f : -1f);
    }
    //--------------
    // 移動方向から體の向きを変更
    //--------------
    public void SetDirection(float velX)
    {
        // アニメーションの時はスケールで変更
        if(animationFlag) {
            // Animated pets mirror by a negative x-scale when moving toward positive x, and sprite
            // pets use Flip.Horizontally. Zero counts as negative.
            if(null != animationScaleObject) {
                scl = animationScaleObject.transform.localScale;
                if(velX > 0) {
                    scl.x = -Mathf.Abs(scl.x);
                } else {
                    scl.x = Mathf.Abs(scl.x);
                }
                animationScaleObject.transform.localScale = scl;
            }
        } else {
            // 移動方向から向きを判断
            if(velX > 0) {
                catSprite.flip = UIBasicSprite.Flip.Horizontally;
            } else {
                catSprite.flip = UIBasicSprite.Flip.Nothing;
            }
        }
    }

    ///----------------------------
    /// モーション移動中共通処理
    ///----------------------------
    private void UpdateMotionTime()
    {
        // モーションの時間を確認する
        int index = (int)motionType;

        // モーション時間がカウントを超えたら
        if (motionTimer >= motionTime)
        {
            // 次のモーションがランダムだったら
            if (MotionType.RandomType == catMotion[index].nextMotionType)
            {
				// 立ち止まる猫ちゃんだったら
				if(posStopFlag) {
					// This branch runs only when the idle stand ends, since None is the only row
					// whose next motion is RandomType; a posStopFlag pet just draws another random
					// motion. Any other expired motion goes to its table successor, unless
					// CheckFat has already sent the pet to bed or made it full.
					ChangeMotionRandom();
				} else {
	                // 満腹状態かどうか
	                if (true == CheckFat())
	                {
	                }
	                else if (false == CheckEat()) // 食べれるかどうか
	                {
	                    // Each check returns true after starting its own motion, so the first
	                    // success wins. The order is fullness, food, sleep, water, hurdle, wheel,
	                    // toy, slide, swing, and only then a random idle motion.
	                    if (false == CheckSleep())// 寝れるかどうか
	                    {
                            if (false == CheckDrinkWater())// 水を飲めるかどうか
                            {
                                if (false == CheckHurdle())// ハードルの上を走ってるかどうか
                                {
                                    if (false == CheckWheel())// 滑車に乗っているかどうか
                                    {
                                        if (false == CheckDangleToy())// おもちゃで遊べるかどうか
                                        {
                                            if(false == CheckSlide())
                                            {
                                                if(false == CheckSwing())
                                                {
                                                    ChangeMotionRandom();
                                                }
                                            }
                                        }

                                    }
                                }
                            }
	                    }
	                }
				}
            }
            // 満腹状態じゃなくなっていたら
            else if(false == CheckFat())
            {
                // 次のモーションへ
                ChangeMotion(catMotion[index].nextMotionType);
            }
        }
    }
    //-------------
    /// きょろきょろ
    //-------------
    private void UpdateLook()
    {
        // E.g. a Look lasting 2.5 s flips every 0.625 s. The shared sub-timer is not cleared on
        // entry, so the first flip may come earlier.
        motionDeltaTimer += Time.deltaTime;

        // 移動方向から左右の向きを行う
        if (motionDeltaTimer >= (motionTime / LookNum))
        {
            if(UIBasicSprite.Flip.Nothing == catSprite.flip) {
                catSprite.flip = UIBasicSprite.Flip.Horizontally;
            } else {
                catSprite.flip = UIBasicSprite.Flip.Nothing;
            }
            motionDeltaTimer = 0f;
        }

        // モーションの時間
        UpdateMotionTime();
    }

    ///----------------
    /// 歩き　走り
    ///----------------
    private void UpdateWalkRun()
    {
        // In the frame the timer passes motionTime, the step shrinks to the time that remained.
        // E.g. prevMotionTimer 1.48 with motionTime 1.5 moves only 0.02 s worth, so the total
        // travel equals velocity times motionTime. Walls clamp before UpdateMotionTime may pick
        // the next motion.
        pos = gameObject.transform.localPosition;
        float delta = Time.deltaTime;

        if(motionTimer >= motionTime) {
            delta = motionTime - prevMotionTimer;
        }

        pos += velocity * delta;
        gameObject.transform.localPosition = pos;

        CheckCollisionWall();

        // モーションの時間
        UpdateMotionTime();
    }

    //------------
    // 食事中の処理
    //------------
    private void UpdateEat()
    {
        // The chewing sound repeats every 0.6 s of eating.
        motionDeltaTimer += Time.deltaTime;

        // 一定間隔で食べる音を鳴らす
        if (motionDeltaTimer >= 0.6f)
        {
            MainManager.instance.PlaySound(MainManager.SoundType.EatFood);
            motionDeltaTimer = 0f;
        }

        //-----------------
        // ご飯に補足された
        //-----------------

        // ご飯の丼をタッチしたか
        if(null != cageManager && null != cageManager.bowl && null != cageManager.bowl.stationaryMove && true == cageManager.bowl.stationaryMove.catchFlag) {
            // 食事を終わって、早めに行動に戻る
            if(fatFlag) {
                // If the bowl is picked up mid-meal, the pet gets angry at once, and the return
                // skips the reward and timeout checks this frame.
                ChangeMotion(MotionType.FatAngry);
            } else {
                ChangeMotion(MotionType.Angry);
            }
            return;
        }
		// トレーニングの条件を満たしたら
		if(null != trainingLevelManager && motionTimer >= motionTime) {
			// Paid in the frame the meal's time runs out, the same frame UpdateMotionTime moves
			// on, so it is paid once per meal. One coin appears to the right and one level point
			// to the left, with offsets scaled by the pet's size.
			Vector3 expOffset = new Vector3(-FeelingExpAndCoinOffsetX, FeelingExpAndCoinOffsetY, 0) * CatScale.transform.localScale.x;
			Vector3 coinOffset = new Vector3(FeelingExpAndCoinOffsetX, FeelingExpAndCoinOffsetY, 0) * CatScale.transform.localScale.x;
			trainingLevelManager.GiveCoin(1, transform.localPosition + coinOffset, CatScale.transform.localScale, true);
			trainingLevelManager.AddLevelPoint(1, true, transform.localPosition + expOffset, CatScale.transform.localScale);
		}

        // モーションの時間
        UpdateMotionTime();
    }

    ///-----------------
    /// 寝床に戻って寝る移動中
    ///-----------------
    private void UpdateBedSleep()
    {
        // If the bed is hidden while the pet is inside it, the pet reappears in place and returns
        // to None. The bed ends when cageManager.CheckBedSleepCat() is false. bedSleepFlag is
        // cleared before ChangeMotion, so SetMoveAction does not also move the pet beside the bed.
        motionDeltaTimer += Time.deltaTime;

        // 移動時に寝床が非表示状態になったかチェック
        if(null != cageManager && null != cageManager.bed && null != cageManager.bed.stationaryMove && false == cageManager.bed.gameObject.activeInHierarchy) {
            bedSleepFlag = false;
            boxCollider.enabled = true;
            catSprite.enabled = true;
		    ChangeMotion(MotionType.None);
            if (!cageManager.CheckBedSleepCat())
            {
                cageManager.bed.End();
            }
        }
        // モーションの時間
        UpdateMotionTime();
    }

	///--------------
	/// 水飲みモーション
	///--------------
	private void UpdateDrinkWater() {
        // Same pattern as UpdateEat: a drinking sound every 0.6 s and anger if the pool is picked
        // up. The favourite-water bonus is paid when drinking starts, in CheckDrinkWater.
        motionDeltaTimer += Time.deltaTime;

        // 一定間隔で水を飲む音を鳴らす
        if (motionDeltaTimer >= 0.6f)
        {
            MainManager.instance.PlaySound(MainManager.SoundType.DrinkWater);
            motionDeltaTimer = 0f;
        }

	    //-----------------
		// 水飲み場に補足された
        //-----------------

        // 水飲み場のお皿をタッチしたか
        if(null != cageManager && null != cageManager.pool && null != cageManager.pool.stationaryMove && true == cageManager.pool.stationaryMove.catchFlag) {
            // 満腹状態じゃなければ
            if(false == fatFlag) {
                ChangeMotion(MotionType.Angry);
            } else {
                ChangeMotion(MotionType.FatAngry);
            }
            return;
        }

        // モーションの時間
        UpdateMotionTime();
	}

    ///-------------
    /// カメラに吸い付いている時の移動処理
    ///-------------
    private void UpdateCatch()
    {
		// 座標を初期化
        pos = Vector3.zero;

		// Follows the first touch: camera turns its screen position into a world position, then Z
		// is set to twice catPosZ. With no touch, the pet is released through InitStationary. The
		// walls clamp the dragged pet too.
		bool touchFlg = false;	// タッチできているか

		// タッチ座標取得
		if(Input.touchCount > 0) {
			touch = Input.GetTouch(0);
			pos = touch.position;
			touchFlg = true;
		}

		// タッチできていたら
		if(true == touchFlg) {

			// カメラから見た猫ちゃんのワールド座標を設定
			gameObject.transform.position = camera.ScreenToWorldPoint(pos);
			
			// タッチ中の猫ちゃん
			pos = gameObject.transform.localPosition;
			pos.z = catPosZ * 2f;
			gameObject.transform.localPosition = pos;
			
		} else {
			// 初期化処理
			InitStationary();
		}

        // 壁の判定をする
        CheckCollisionWall();
    }
    
    ///----------------
    /// なんCatLife2仕様の壁判定処理
    ///----------------
    public void InitWall()
	{
		// Bounds are set only in the scene named Cage. Elsewhere the walls keep what the
		// four-argument InitWall last set, which is zero by default.
		if(Application.loadedLevelName == "Cage") {
			InitWall(WallX, WallY, WallYTopGap, WallYUnderGap);
		}
	}
    public void InitWall(float wallX, float wallY, float wallYTopGap, float wallYUnderGap)
    {
        // 壁を設定
        this.wallX = wallX;
        this.wallY = wallY;
		this.wallYTopGap = wallYTopGap;
        this.wallYUnderGap = wallYUnderGap;
        // catScaleHalf is recomputed here so the walls match the current scale. A shrunken pet
        // with a nonzero top gap gets 16 more, so 100 becomes 116.
        catScaleHalf = catDefaultScaleX * scale * 0.5f;
        // 小さくなるとちょっと手前にきちゃうのでそれを戻す
        if((wallYTopGap != 0) && (scale < 1f)) {
            this.wallYTopGap += 16;
        }
    }
    /// <summary>
    /// Clamps the centre: x to within wallX - catScaleHalf of 0, and y from -wallY + catScaleHalf +
    /// wallYUnderGap upward. E.g. with WallX 240, WallY 400, gaps of 100 and an unscaled width of
    /// 100 at scale 1, x stays within ±190 and y within -250 to 250.
    /// </summary>
    public void CheckCollisionWall()
    {
	    if(nonWall) {
	    	return;
		}

        // 座標を取得
        pos = gameObject.transform.localPosition;

        // 横の壁に当たっているか
        if (pos.x <= -wallX + catScaleHalf)
        {
            pos.x = -wallX + catScaleHalf;
        }
        else if (pos.x >= wallX - catScaleHalf)
        {
            pos.x = wallX - catScaleHalf;
        }

        // 縦の壁に当たっているか
        if (pos.y <= -wallY + catScaleHalf + wallYUnderGap)
		{
			pos.y = -wallY + catScaleHalf + wallYUnderGap;
		} else // 台の下を30,キャラを条礼以下に出す用
		if (wallYTopGap != 0)
		{
            // With a top gap, the ceiling uses the unscaled half-width, so it does not move with
            // scale; without one it uses catScaleHalf.
            if (pos.y >= wallY - catDefaultScaleX / 2f - wallYTopGap)
            {
				pos.y = wallY - catDefaultScaleX / 2f - wallYTopGap;
			}
		}else if (pos.y >= wallY - catScaleHalf)
		{
            pos.y = wallY - catScaleHalf;
		}

        // 座標を設定
        gameObject.transform.localPosition = pos;
    }

    ///-------------------------
    /// カメラの前にならんだら起こる処理
    ///-------------------------
    private void TouchEventStationary()
    {
        // Press-and-hold catch. It is blocked while this or any pet is caught, an item is held,
        // the selection window is open or the pet is on the hurdle, and any block resets the hold
        // timer. After CatchLimit seconds of unblocked holding, the pet is caught.
        if ((true == catchFlag) ||
            (true == CheckCatchAll()) ||
            (null == cageManager) ||
            (true == cageManager.CheckEmptyCollisionCatch()) ||
            (true == cageManager.CheckItemCatch()) ||
            (true == CheckCatSelectWindowOpen()) ||
            (true == hurdleFlag)
            )
        {
            // タイマーを初期化してここまで
            holdTimer = 0;
            return;
        }

        // タイマー
        holdTimer += Time.deltaTime;
        
        if(holdTimer >= CatchLimit) {
            SetStationary();
        }
    }

	///--------------------
	/// きせかえ画面用のチェック
	///--------------------
	private bool CheckCatSelectWindowOpen()
	{
		// For icon pets this is always false.
		return cageManager.CheckWindowOpen() && !iconFlag;
	}

    private void SetStationary()
    {
        holdTimer = 0;

        // Icon pets open the status window with their number, identity and scale. Cage pets turn
        // half transparent and enter Catch, which lasts until release.
        if(iconFlag) {
            if(cageManager) {
                // きせかえ画面
                // 猫ちゃんを持っている状態にする
                // 猫ちゃん更新するのを止める
                cageManager.OpenCatStatusWindow(catNo, identityNo, scale);
            }
        } else {
            catchFlag = true;

            // 半透明色に変更する
            catSprite.alpha = 0.5f;

            // 捕まった演出
            ChangeMotion(MotionType.Catch);
        }
    }
    private void InitStationary()
    {
        // Releases a cage pet, restores full opacity and starts the resting motion, FatNone when
        // full. OnDisable and InitOnEnable call it too, so a cage pet is never left caught across
        // a disable.
        holdTimer = 0;
        if(false == iconFlag) {
            catchFlag = false;

            // 半透明色を解除する
            catSprite.alpha = 1f;

            if(false == fatFlag)
            {
                ChangeMotion(MotionType.None);
            }
            else
            {
                ChangeMotion(MotionType.FatNone);
            }
        }
    }

    private void CancelStationary()
    {
        // A press or drag that gets here becomes a stroke instead of a catch, and the hold timer
        // is cleared.
        holdTimer = 0;
        if(false == iconFlag) {
            SetStroke();
        }
    }

    /// <summary>
    /// Stops any hurdle jump first, then releases the catch. For cage pets, ChangeMotion inside
    /// InitStationary clears the remaining furniture flags through SetMoveAction.
    /// </summary>
    void OnDisable()
    {
        // ハードルの上にいたら就く処理
        InitHurdle();

        // 占有しているステートを治す
        InitStationary();
    }

    //--------------------
    /// プレスされた時の処理
    //--------------------
    private void TouchEventDown()
    {
        // A press strokes only when the current motion allows it, a cage manager exists,
        // cageManager.CheckEmptyCollisionCatch() is false and the selection window is closed.
        if (true == CheckStroke() || null == cageManager || cageManager.CheckEmptyCollisionCatch() || true == CheckCatSelectWindowOpen())
        {
            return;
        }

        CancelStationary();
    }

    //--------------------
    /// 移動中の処理
    //--------------------
    private void TouchEventMove()
    {
        // A drag also does nothing while some pet is caught or an item is held.
        if (true == CheckCatchAll() || true == CheckStroke() || null == cageManager || cageManager.CheckEmptyCollisionCatch() || true == cageManager.CheckItemCatch() || true == CheckCatSelectWindowOpen())
        {
            return;
        }

        CancelStationary();
    }

    //------------------
    /// 離された時の処理
    //------------------
    private void TouchEventUp()
    {
        // Release restores the resting motion under similar conditions, but tests
        // cageManager.CheckWindowOpen() directly, for icon pets too.
        if(true == CheckStroke() || null == cageManager || cageManager.CheckEmptyCollisionCatch() || true == cageManager.CheckWindowOpen())
        {
            return;
        }
        InitStationary();
    }

    // 誰かが補足中か
    public bool CheckCatchAll()
    {
        // Scans every active pet in the cage list, this one included; inactive pets are ignored.
        if(null == cageManager) {
            return false;
        }

        List<CatManager> catManagerList = cageManager.GetCatManagerList(); 

        for(int i = 0 ; i < catManagerList.Count ; ++i) {
            if(true == catManagerList[i].gameObject.activeInHierarchy) {
                if(true == catManagerList[i].catchFlag) {
                    return true;
                }
            }
        }
        return false;
    }

    // 撫でが終わったタイミング
    // スプライトの移動中でない場合は撫でられるモーションへ
    private void SetStroke()
    {
        // Releases any catch first, then acts in order. A sick pet opens the medicine purchase. A
        // pet whose feeling asks for missing furniture opens the shop. Only after that does the
        // pet react according to its motion.
        if (null != cageManager)
        {
            cageManager.InitStationaryNotCat();
        }

        catchFlag = false;

        // 半透明色を解除する
        catSprite.alpha = 1f;

        // 病気の時はスキップ
        if (CheckDisease()) return;

        // アイテムを持っていたら撫でない
        if(null != cageManager) {
            // Acts only while CageManager.CatTutorialFlag is true, and at most CheckHaveItemCount
            // times in all across pets.
            if(CheckHaveItem(SaveData.FeelingType.Slider, cageManager.slide, BuyDiamondWindow.Category.Slide)) return;
            if(CheckHaveItem(SaveData.FeelingType.Water, cageManager.pool, BuyDiamondWindow.Category.Pool)) return;
            if(CheckHaveItem(SaveData.FeelingType.Food, cageManager.bowl, BuyDiamondWindow.Category.Bowl)) return;
        }

        // 寝てる
        if (MotionType.Sleep == motionType)
        {
            // Each busy state has its own reaction. A sleeper wakes; an eating, drinking or full
            // pet gets angry, with FatAngry when full. A pet already in Stroke is left alone.
            ChangeMotion(MotionType.WakeUp);
        }
        // 満腹状態
        else if (MotionType.FatNone == motionType || MotionType.FatWalk == motionType)
        {
            ChangeMotion(MotionType.FatAngry);
        }
        // 食事中
        else if (MotionType.Eat == motionType)
        {
            if(false == fatFlag) {
                ChangeMotion(MotionType.Angry);
            } else {
                ChangeMotion(MotionType.FatAngry);
            }
        }
	        // 水飲み中
        else if (MotionType.DrinkWater == motionType)
        {
            if(false == fatFlag) {
                ChangeMotion(MotionType.Angry);
            } else {
                ChangeMotion(MotionType.FatAngry);
            }
        }
        // 撫でられている最中は撫でモーションに入り直さない
        else if (MotionType.Stroke != motionType)
        {
            // A new stroke plays its sound. During a visit, only the friend's stroke is recorded
            // and the method stops there.
            ChangeMotion(MotionType.Stroke);
            MainManager.instance.PlaySound(MainManager.SoundType.Stroke);
            if(VisitManager.VisitMode) {
                VisitManager.AddFriendStrokeValue(VisitManager.StrokeType.Stroke);
                return;
            }

			// Animated pets refill stamina instead of saving counts. The timer grows by
			// StaminaPlusSec but never past StaminaTime times the level's stamina, and particles
			// play only when it was below that cap. E.g. with a cap of 100, a timer at 95 and a
			// gain of 10, it ends at 100.
			if(true == animationFlag) {
				// 体力を回復する
				int stamina = SaveData.instance.trainingList[TrainingLevelManager.ChangeLevelNum() - 1].stamina;	// Lvに対応している訓練の体力
				if(SaveData.instance.data.trainingStaminaTimer < SaveData.StaminaTime * stamina) {
					SaveData.instance.data.trainingStaminaTimer += DiamondShop.StaminaPlusSec;
					if(SaveData.instance.data.trainingStaminaTimer > SaveData.StaminaTime * stamina) {
						SaveData.instance.data.trainingStaminaTimer = SaveData.StaminaTime * stamina;
					}

	                // 体力回復のパーティクル演出
	                if(null != cageManager) {
                        for(int i = 0, max = cageManager.addParticleList.Count ; i < max ; ++i) {
    	                    if(null == cageManager.addParticleList[i]) {
    	                        continue;
    	                    }
    	                    cageManager.addParticleList[i].Play();
                        }
	                }
				}

				return;
			}

            // 撫で数 StrokeTiredNum ごとにどうぶつが疲れてライフを1つ使う（無料なで中は使わない）。ライフが無ければ撫で数は増えない
            if ((StrokeNum + 1) % StrokeTiredNum == 0 && SaveData.instance.data.strokeFreeTimer <= 0)
            {
                cageManager.OpenUserTiredWindow();
                if (SaveData.instance.data.chancePoint <= 0)
                {
                    return;
                }
                SaveData.instance.data.chancePoint--;
            }

            // 猫ちゃんの撫で回す数値を上げてデータベースに保存
            ++StrokeNum;
            // StrokeNum is the static total across pets and is checked against stroke
            // achievements. AddDataState stores one more stroke for this pet number and identity,
            // and its return value becomes thisStrokeNum for the affection check.
            AchieveManager.Achieve strokeAchieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Stroke, StrokeNum);
            thisStrokeNum = SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 1, 1);
            SaveData.instance.loginStrokeNum++;         // 今日起動して何回撫でられたか

            Debug.Log("猫ちゃんの撫で総数" + StrokeNum);

            // 撫で総数の実績確認
            CheckAchieve(strokeAchieve);
            
            // 愛情度の上昇状態確認
            CheckLove();

			// ユーザー情報に撫で回し情報を保存する(今後使う可能性があるので一応残す) 処理
			CheckUserStroke();

            // 撫でた回数のパーティクル演出
            cageManager.PlayStrokeNum();

            // トレーニング処理
            if(null != trainingLevelManager) {
				// Each stroke gives one coin and one level point, popping up right and left of the
				// pet.
				Vector3 expOffset = new Vector3(-FeelingExpAndCoinOffsetX, FeelingExpAndCoinOffsetY, 0) * CatScale.transform.localScale.x;
				Vector3 coinOffset = new Vector3(FeelingExpAndCoinOffsetX, FeelingExpAndCoinOffsetY, 0) * CatScale.transform.localScale.x;
                trainingLevelManager.GiveCoin(1, transform.localPosition + coinOffset, CatScale.transform.localScale, true);
                trainingLevelManager.AddLevelPoint(1, true, transform.localPosition + expOffset, CatScale.transform.localScale);
                Debug.Log("育成レベル:" + TrainingLevelManager.ChangeLevelNum());
            }

            cageManager.animalsStrokeTutorial();

            // 実績系チェック
            Cross.GooglePlayGamesInitialize.CheckAchieveStroke();
        }
    }
    // この状態ではなでられない
    private bool CheckStroke()
    {
        // True for motions that refuse a stroke: already stroked, angry, waking, on furniture, or
        // full and angry. Sleep, Eat and DrinkWater are absent, so touching those pets reaches
        // SetStroke's reactions.
        if ((MotionType.Stroke == motionType) || 
            (MotionType.StrokeStomach == motionType) || 
            (MotionType.Angry == motionType) || 
            (MotionType.WakeUp == motionType) || 
            (MotionType.Hurdle == motionType) || 
            (MotionType.Wheel == motionType) ||
            (MotionType.Slide == motionType) ||
            (MotionType.Swing == motionType) ||
            (MotionType.FatAngry == motionType))
        {
            return true;
        }

        return false;
    }

    // 上のタッチ中の撫ではじかれる処理に下に書いてない行動を支配下におき
    // やたら上の処理が止まってる奴がいましたので、二重にタッチを止めれるように
    public bool CheckDoubleTouchCome()
    {
        // True only for free motions: idle, looking, walking, running, scratching, strolling,
        // touch and toy moves, and Catch. Every check that starts food or furniture requires it,
        // so a pet busy with one activity cannot start another.
        if (
            (MotionType.Stroke == motionType) ||
            (MotionType.StrokeStomach == motionType) ||
            (MotionType.Angry == motionType) ||
            (MotionType.WakeUp == motionType) ||
            (MotionType.Sleep == motionType) ||
            (MotionType.Eat == motionType) ||
            (MotionType.DrinkWater == motionType) ||
            (MotionType.Hurdle == motionType) ||
            (MotionType.Wheel == motionType) ||
            (MotionType.FatNone == motionType) ||
            (MotionType.FatAngry == motionType) ||
            (MotionType.FatWalk == motionType) ||
            (MotionType.GiveUp == motionType) ||
            (MotionType.House == motionType) ||
            (MotionType.Slide == motionType) ||
            (MotionType.Swing == motionType)
            )
        {
            return false;
        }

        return true;
    }
    
    
    //------------------
    /// ハートの演出関係
    //------------------
    private void HeartTweenStart()
    {
        // ハートアップスプライトが見つからない、もしくはアップしていたら止める
        if (true == heartFlag || null == heartSprite) return;

        // ハートアップスプライトを初期化して表示
        heartFlag = true;
        // The heart is placed half the unscaled width above the pet's origin, then iTween lifts it
        // HeartMoveY over HeartTime. iTween calls HeartTweenEnd on this GameObject by name when
        // done.
        heartTimer = 0f;
        heartSprite.alpha = 1f;
        
        // 座標を猫の頭に移動 スケールは考慮してない
        pos.x = 0f;
        pos.y = catScaleX / 2f;
        pos.z = heartSprite.gameObject.transform.localPosition.z;
        heartSprite.gameObject.transform.localPosition = pos;

        // 上に上げる演出をセットする
        iTween.MoveTo(heartSprite.gameObject, iTween.Hash(
            "y", heartSprite.gameObject.transform.localPosition.y + HeartMoveY,
            "time", HeartTime,
            "easeType", iTween.EaseType.easeOutBack,
            "oncomplete", "HeartTweenEnd",
            "oncompletetarget", this.gameObject,
            "islocal", true
            ));
    }
    /// <summary>
    /// Reached by name through iTween's oncomplete, which is why a private method works here.
    /// </summary>
    private void HeartTweenEnd()
    {
        // ハートアップ演出を停止して
        heartFlag = false;

        // ハートアップスプライトを非表示にする
        heartSprite.alpha = 0f;
    }

    /// <summary>
    /// E.g. 0.4 s in, the alpha is 1.2 - 0.5 * 0.5 = 0.95, and the tween's end hides the heart.
    /// </summary>
    private void UpdateHeart()
    {
        // ハート演出中だったら
        if (true == heartFlag)
        {
            // タイマー更新
            heartTimer += Time.deltaTime;
            // 1.2～0.7の割合を出す
            percentage = HeartAlphaInit - ((heartTimer / HeartTime) * HeartAlphaMinus);
            // 割合からアルファを設定
            heartSprite.alpha = percentage;
        }
    }

    //--------------
    // ごはんを食べる
    //--------------
    private bool CheckEat()
    {
        // Declines when the pet is busy, the bowl is held or cageManager.bowl.CanEat() is false.
        // Otherwise an overlapping pet starts eating about half the time, faces the bowl and uses
        // up food.
        if (false == CheckDoubleTouchCome() || null == cageManager || cageManager.bowl.stationaryMove.catchFlag || false == cageManager.bowl.CanEat()) return false;

        //----------
        // ご飯あり
        //----------

        // ご飯スプライトが表示中だったら
        if (cageManager.bowl.itemSprite.gameObject.activeInHierarchy)
        {
            // ご飯のあたり判定
            if (true == CheckCollisionRect(gameObject.transform.localPosition, boxCollider.size
                , cageManager.bowl.gameObject.transform.localPosition, cageManager.bowl.boxCollider.size)
                )
            {
                // 成功したら、Randで確率分岐
                if (Random.Range(0, 100) < EatPercentage)
                {
                    // セット
                    MainManager.instance.PlaySound(MainManager.SoundType.EatFood);
                    SetDirection(cageManager.bowl.gameObject.transform.localPosition.x - gameObject.transform.localPosition.x);
                    ChangeMotion(MotionType.Eat);
                    // ご飯が食べられた処理呼び出し
                    cageManager.bowl.EatFood();
                    // fatCount counts every meal started, visits included. For sprite pets,
                    // CheckFat turns FatMaxCount meals into fullness.
                    ++fatCount;

                    if(VisitManager.VisitMode) {
                        VisitManager.AddFriendStrokeValue(VisitManager.StrokeType.Eat);
                        return true;
                    }

					// Animated pets, like visits, skip saving meal counts and the favourite-food
					// bonus.
					if(true == animationFlag) {
						return true;
					}

	                // 猫ちゃんの食事値を上げてデータベースに保存
	                ++EatNum;
	                // Mirrors the stroke path: the total for achievements, the stored count for
	                // affection, then the favourite-food bonus if the current feeling is Food.
	                AchieveManager.Achieve eatAchieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Eat, EatNum);
	                thisEatNum = SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 2, 1);
                    SaveData.instance.loginEatNum++;         // 今日起動して何回ごはんをあげたか

                    Debug.Log("猫ちゃんの食事総数" + EatNum);

	                // 食事総数の実績確認
	                CheckAchieve(eatAchieve);

                    // 愛情度の上昇状態確認
                    CheckLove();

                    // 実績系チェック
                    Cross.GooglePlayGamesInitialize.CheckAchieveEat();

					// 大好物だったら経験値とコインをもらう
					CheckFeelingExp(SaveData.FeelingType.Food);

	                return true;
                }
            }
        }

        return false;
    }

	// 矩形
	private bool CheckCollisionRect(Vector3 pos1, Vector2 scl1, Vector3 pos2, Vector2 scl2)
    {
		// Axis-aligned overlap of two boxes given by centre and size, with touching edges counting
		// as overlap. E.g. centres 0 and 90 with widths 100 and 80: 0 + 50 < 90 - 40 is false, so
		// the boxes overlap.
		if(pos1.x + scl1.x / 2 < pos2.x - scl2.x / 2 || pos1.x - scl1.x / 2 > pos2.x + scl2.x / 2 || pos1.y + scl1.y / 2< pos2.y - scl2.y / 2 || pos1.y - scl1.y / 2 > pos2.y + scl2.y / 2) {
			return false;
		} else {
			return true;
		}
	}

    //--------------------------
    // 寝床に戻る処理
    //--------------------------
    private bool CheckSleep()
    {
        // Starts nothing: every path returns false, so the chain in UpdateMotionTime always goes
        // on to water.
        if (false == CheckDoubleTouchCome() || null == cageManager || cageManager.bed.stationaryMove.catchFlag || CheckStroke()) return false;

        // 寝床で寝る行動は行わない
        return false;
    }

	//--------------
	// 指定移動処理
	//--------------
	public void SetItemPos(Vector3 movePos) {
		// Adds an offset to the current position without clamping it to the walls.
		gameObject.transform.localPosition += movePos;
	}

    //---------------
    // おもちゃで遊ぶ
    //---------------
    private bool CheckDangleToy()
    {
        // Only one pet plays at a time. The check declines while any pet strolls with the toy or
        // watches or chases it, or while the toy is held.
        if (false == CheckDoubleTouchCome() || null == cageManager || null == cageManager.toy || true == CheckStroke() || CheckToyCat() || null != CheckSeeToyCat() || cageManager.toy.stationaryMove.catchFlag)
        {
            return false;
        }
        
        // おもちゃが出現状態
        if (cageManager.toy.gameObject.activeInHierarchy)
        {
            // おもちゃのあたり判定
            if (true == CheckCollisionRect(gameObject.transform.localPosition, boxCollider.size
                , cageManager.toy.gameObject.transform.localPosition, cageManager.toy.boxCollider.size)
                && Random.Range(0, 100) < ToyPercentage)
            {
	            // 座標を猫じゃらしの少し左へ
	            pos = gameObject.transform.localPosition;

                // The pet is placed beside the toy on the side it came from, e.g. at scale 0.8 it
                // sits 27 short and 45 above. It then enters Stroll, which other pets see as
                // toyFlag.
                float direction = (cageManager.toy.transform.localPosition.x - transform.localPosition.x) > 0 ? 1f : -1f;
				float left = ToyDisplacePosX * GetGap(CatScale.transform.localScale.x, 0.5f) * direction;
				float up = ToyDisplacePosY * GetGap(CatScale.transform.localScale.y, 0.5f);

				pos.x = cageManager.toy.gameObject.transform.localPosition.x - left;
				pos.y = cageManager.toy.gameObject.transform.localPosition.y + up;

				gameObject.transform.localPosition = pos;
				
				// モーション設定
				ChangeMotion(MotionType.Stroll);
				
				// 猫じゃらしを追いかける
				SetDirection(direction);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Half the width lost by scaling: width 100 at scale 0.8 gives (100 - 80) * 0.5 = 10.
    /// </summary>
    public float GetScaleGap()
    {
        return (catDefaultScaleX - (catDefaultScaleX * CatScale.transform.localScale.x)) * 0.5f;
    }

    /// <summary>
    /// Moves data toward 1 by multiple: (1 - data) * multiple + data, so 0.8 with 0.5 gives 0.9 and
    /// 1 stays 1.
    /// </summary>
    private float GetGap(float data, float multiple)
    {
        return (((1f - data) * multiple) + data);
    }

    //--------------------
    //猫じゃらしを持っている
    //--------------------
    private bool CheckToyCat()
    {
        // True if any active pet, this one included, is in Stroll.
        if(null == cageManager) {
            return false;
        }

        List<CatManager> catManagerList = cageManager.GetCatManagerList();

        for(int i = 0 ; i < catManagerList.Count ; ++i) {
            if(true == catManagerList[i].gameObject.activeInHierarchy) {
                if(true == catManagerList[i].toyFlag) {
                    return true;
                }
            }
        }
        return false;
    }

    //--------------------
    //猫じゃらしを振っているのをみる
    //--------------------
    public void SetToy(Vector3 toyPos)
    {
        // Always turns toward the toy. A pet already watching or chasing keeps its motion. Others
        // start SeeToy, which repeats until a chase begins, and show the exclamation mark.
        SetDirection(toyPos.x - transform.localPosition.x);

        if(toySeeFlag) {
            return;
        }

        // 見てるモーションに切り替え
        ChangeMotion(MotionType.SeeToy);
        
        SetExclamationLabel(true);
    }

    //--------------------
    // 猫じゃらしを振るやつ探し
    //--------------------
    public CatManager CheckSeeToyCat()
    {
        // Returns the first active pet that is watching or chasing the toy, or null.
        if (null == cageManager)
        {
            return null;
        }

        List<CatManager> catManagerList = cageManager.GetCatManagerList();

        for (int i = 0; i < catManagerList.Count; ++i)
        {
            if (true == catManagerList[i].gameObject.activeInHierarchy)
            {
                if (true == catManagerList[i].toySeeFlag)
                {
                    return catManagerList[i];
                }
            }
        }
        return null;
    }

	//--------
	// 水飲み
	//--------
	private bool CheckDrinkWater()
	{
		// One drinker at a time: any active pet in DrinkWater blocks the rest.
		if (false == CheckDoubleTouchCome() || null == cageManager || 1 <= CheckDrinkWaterCat() || cageManager.pool.stationaryMove.catchFlag || CheckStroke()) return false;

		// 水のみあり
		if (cageManager.pool.itemSprite.gameObject.activeInHierarchy)
		{
			if (true == CheckCollisionRect(gameObject.transform.localPosition, boxCollider.size
				, cageManager.pool.gameObject.transform.localPosition, cageManager.pool.boxCollider.size)
				&& Random.Range(0, 100) < DrinkWaterPercentage)
			{
				pos = gameObject.transform.localPosition;
				// The pet is placed at a fixed offset from the pool facing negative x, and the
				// favourite-water bonus is checked at once.
				pos.x = cageManager.pool.gameObject.transform.localPosition.x + DrinkWaterDisplacePosX;
				pos.y = cageManager.pool.gameObject.transform.localPosition.y + DrinkWaterDisplacePosY;
				SetDirection(UIBasicSprite.Flip.Nothing);
				gameObject.transform.localPosition = pos;
				ChangeMotion(MotionType.DrinkWater);

				// 大好物ぽち
				CheckFeelingExp(SaveData.FeelingType.Water);

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Counts all active drinkers, though CheckDrinkWater only compares the count with 1.
	/// </summary>
	private int CheckDrinkWaterCat()
	{
		if(null == cageManager) {
			return 0;
		}
		
		List<CatManager> catManagerList = cageManager.GetCatManagerList(); 
		int count = 0;
		
		for(int i = 0 ; i < catManagerList.Count ; ++i) {
			if(true == catManagerList[i].gameObject.activeInHierarchy) {
				if(true == catManagerList[i].drinkWaterFlag) {
					++count;
				}
			}
		}
		
		return count;
    }

	//--------
	// ハードル
	//--------
	private bool CheckHurdle() {
        // Only one pet at a time can jump, and only from the right of the hurdle.
        if (false == CheckDoubleTouchCome() || null == cageManager || null == cageManager.hurdle || true == CheckHurdleCat() || true == CheckStroke() || cageManager.hurdle.stationaryMove.catchFlag) return false;

        // ハードルあり
        if(cageManager.hurdle.itemSprite.gameObject.activeInHierarchy)
        {
            // ハードルの座標
            Vector3 hurdlePos = cageManager.hurdle.transform.localPosition;

            // ハードルより右側にいる
            if(hurdlePos.x < gameObject.transform.localPosition.x)
            {
				// あたり判定
				if(CheckCollisionRect(gameObject.transform.localPosition, boxCollider.size, cageManager.hurdle.gameObject.transform.localPosition, cageManager.hurdle.boxCollider.size) &&
				Random.Range(0, 100) < HurdlePercentage) {
					// ハードル飛び越え
					// ハードルに乗っかる
					pos = gameObject.transform.localPosition;
					// The pet snaps onto the hurdle, one unit higher for sprite pets, faces
					// negative x and starts Hurdle, which UpdateHurdle ends from the animator.
					pos.x = cageManager.hurdle.gameObject.transform.localPosition.x;
					pos.y = cageManager.hurdle.gameObject.transform.localPosition.y;

                    // アニメーションでなければハードルに上る高さを少しあげる
                    if(!animationFlag) {
                        pos.y += 1;
                    }

					gameObject.transform.localPosition = pos;
					
					// ベクトル
					SetDirection(-1f);
					
					// モーション切り替え
					ChangeMotion(MotionType.Hurdle);

                    PlayHurdleAnimation();

				    // ハードルの表示を入れ替える
				    if(animationFlag) {
                        // Animated pets swap the hurdle's look when the jump starts; SetMoveAction
                        // swaps it again when they leave.
                        cageManager.ChangeHurdleSprite();
                    }

					return true;
				}
			}
		}

		return false;
	}
	
	//--------------------
	//ハードルの上にいる
	//--------------------
	private bool CheckHurdleCat()
	{
		if(null == cageManager) {
			return false;
		}
		
		List<CatManager> catManagerList = cageManager.GetCatManagerList(); 

		for(int i = 0 ; i < catManagerList.Count ; ++i) {
			if(true == catManagerList[i].gameObject.activeInHierarchy) {
				if(true == catManagerList[i].hurdleFlag) {
					return true;
				}
			}
		}
		return false;
    }

	//--------
	// 目が回る
	//--------
	private bool CheckWheel() {
        // An overlapping pet either rides, when rotationPower is below 40, or gives up
        // at a wheel already spinning that fast. Both outcomes count as handled.
        if (false == CheckDoubleTouchCome() || null == cageManager || null == cageManager.wheel || CheckWheelCat() || cageManager.wheel.stationaryMove.catchFlag || true == CheckStroke()) return false;

        // 滑車あり
        if(cageManager.wheel.itemSprite.gameObject.activeInHierarchy)
        {
			// あたり判定
			if(CheckCollisionRect(gameObject.transform.localPosition, boxCollider.size, cageManager.wheel.gameObject.transform.localPosition, cageManager.wheel.boxCollider.size) &&
			Random.Range(0, 100) < WheelPercentage) {

                // 滑車の回転の力が一定未満なら、乗るモーションへ
                if(cageManager.wheel.rotationPower < 40f) 
                {
                    SetWheel(cageManager.wheel, false);
                }
                // それ以上なら降りるモーションへ
                else
                {
                    SetGiveUp(cageManager.wheel);
                }

				return true;
			}
        }
            
        return false;
    }

	public void SetWheel(WheelManager wheel, bool gameFlag)
	{
		// 滑車に乗る
		pos = gameObject.transform.localPosition;
		pos.x = wheel.gameObject.transform.localPosition.x;
		// The pet hangs WheelOffsetY below the wheel centre, less half the height lost to scaling:
		// scale 0.8 and height 100 give wheel y - 40 - 10.
		pos.y = wheel.gameObject.transform.localPosition.y - WheelOffsetY - ((1 - CatScale.transform.localScale.x) * catSprite.height * 0.5f);
		gameObject.transform.localPosition = pos;

		// 運動が集まるのモーションへ
		ChangeMotion(MotionType.Wheel);

		// 滑車を回転させていく
		bool reverseFlag = false;
		// The wheel turns according to the pet's facing: a mirrored scale or any flip reverses it.
		if(animationFlag) {
			if(null != animationScaleObject) {
				reverseFlag = animationScaleObject.transform.localScale.x < 0;
			}
		} else {
			reverseFlag = UIBasicSprite.Flip.Nothing != catSprite.flip;
		}
		wheel.StartRotation(reverseFlag);

		// ゲーム中だったらフラグを立てない
		if(false == gameFlag) {
            // In a game the pet is not marked as a rider, so leaving Wheel does not free the wheel
            // or move the pet.
            wheelFlag = true;
		}
	}

	public void SetGiveUp(WheelManager wheel)
	{
        ChangeMotion(MotionType.GiveUp);
		
		// 乗っていた猫ちゃんは元のポジションから位置を調整
        if (wheelFlag)
        {
			pos = gameObject.transform.localPosition;
			pos = gameObject.transform.localPosition; // とりあえずキープ
			pos.x = wheel.gameObject.transform.localPosition.x;
			pos.y = wheel.gameObject.transform.localPosition.y - WheelOffsetY - ((1 - CatScale.transform.localScale.x) * catSprite.height * 0.5f) - WheelOffsetY;
			gameObject.transform.localPosition = pos;
		}
	}
	
	//------------
	//滑車に乗っている
	//------------
	private bool CheckWheelCat()
	{
		// True if any active pet has wheelFlag set.
		if(null == cageManager) {
			return false;
		}

		List<CatManager> catManagerList = cageManager.GetCatManagerList(); 

		for(int i = 0 ; i < catManagerList.Count ; ++i) {
			if(true == catManagerList[i].gameObject.activeInHierarchy) {
				if(true == catManagerList[i].wheelFlag) {
					return true;
				}
			}
		}
		return false;
	}

    //---------------------
    // 満腹状態　寝床に移動
    //---------------------
    private bool CheckFat()
    {
        // 満腹状態で寝床に着いたら寝転がる
        if (true == fatFlag && null != cageManager && true == cageManager.bed.itemSprite.gameObject.activeInHierarchy
            && true == CheckCollisionRect(gameObject.transform.localPosition, boxCollider.size
            , cageManager.bed.gameObject.transform.localPosition, cageManager.bed.boxCollider.size))
        {
			// 座標を猫とベットに
            pos = gameObject.transform.localPosition;
			// A full pet touching the shown bed moves onto it. When cageManager.CheckBedSleepCat()
			// is true, an extra 10 to 29 units on each axis is added.
			pos.x = cageManager.bed.gameObject.transform.localPosition.x;
			pos.y = cageManager.bed.gameObject.transform.localPosition.y;

			// ベットで寝てるのが自分ひとりなら座標をずらさない
			if(cageManager.CheckBedSleepCat()) {
	            pos.x += Random.Range(SleepDisplacePosXMin, SleepDisplacePosXMax);
	            pos.y += Random.Range(SleepDisplacePosYMin, SleepDisplacePosYMax);
			}
            gameObject.transform.localPosition = pos;

            // House is entered before bedSleepFlag is set, so SetMoveAction does not treat the
            // change as leaving the bed. The pet then hides with no sprite or collider for House's
            // 9 s, its fullness is cleared and the bed is reset.
            ChangeMotion(MotionType.House);
            bedSleepFlag = true;
            fatFlag = false;
            fatCount = 0;
            
            cageManager.bed.Reset();
            boxCollider.enabled = false;
            catSprite.enabled = false;

            return true;
        } else
        // 満腹になっていなかったら満腹状態にする
        if(fatCount >= FatMaxCount && false == fatFlag && false == animationFlag) {
            // Fullness starts only for sprite pets that have eaten FatMaxCount meals. Both
            // branches return true to stop the decision chain.
            fatFlag = true;
            ChangeMotion(MotionType.FatNone);

            return true;
        }

        return false;
    }

	//--------------
	//exclamationSpriteの表示
	//--------------
	public void SetExclamationLabel(bool disp)
	{
        // Showing restarts the bounce tween from the beginning; hiding only sets alpha to 0.
        if (null == exclamationSprite)
        {
            return;
        }

        if (true == disp)
        {
            if (null != exclamationTweenPosition)
            {
                exclamationTweenPosition.ResetToBeginning();
                exclamationTweenPosition.PlayForward();
            }
            exclamationSprite.alpha = 1f;
        }
        else
        {
            exclamationSprite.alpha = 0f;
        }
	}

    //---------------------------
    // ハードルアニメーションの開始
    //---------------------------
    private void PlayHurdleAnimation()
    {
        if (null == hurdleAnimator)
        {
            return;
        }

        // Takes the controller from cageManager.hurdleAnimator for each jump. It disables the
        // hurdle's stationaryMove until InitHurdle turns it back on.
        hurdleAnimator.runtimeAnimatorController = null;
        hurdleAnimator.runtimeAnimatorController = cageManager.hurdleAnimator.runtimeAnimatorController;
	        hurdleAnimator.enabled = true;
        cageManager.hurdle.stationaryMove.enabled = false;
    }

    //-----------------
    // ハードル初期化処理
    //-----------------
    private void InitHurdle()
    {
        if (null == hurdleAnimator)
        {
            return;
        }

        // Only a pet still on the hurdle is reset: the animator stops, its transform returns to
        // identity, frame flipping resumes and the hurdle's stationaryMove is re-enabled.
        if (true == hurdleFlag)
        {
            hurdleAnimator.enabled = false;
            hurdleAnimator.transform.localPosition = Vector3.zero;
            hurdleAnimator.transform.localScale = Vector3.one;
            hurdleAnimator.transform.localEulerAngles = Vector3.zero;
            animeFlag = true;   // しゃがむ処理用
            cageManager.hurdle.stationaryMove.enabled = true;
        }
    }
    
    /// <summary>
    /// Phases follow the animator's normalized time. Below 0.136 frames flip; from 0.136 the last
    /// frame is held; from 0.4 the pet sits on the hurdle with frames frozen; from 0.7 frames flip
    /// again. At 1 the pet moves to the animator's offset from the hurdle, the hurdle resets and a
    /// Stroke follows.
    /// </summary>
    private void UpdateHurdle()
    {
        // ハードルモーションでなかたら
        if (false == hurdleFlag || null == hurdleAnimator)
        {
            return;
        }

        // Animatorが設定されていないと実行しない
	        if(null != hurdleAnimator.runtimeAnimatorController)
        {
            hurdleAnimInfo = hurdleAnimator.GetCurrentAnimatorStateInfo(0);
	            if (hurdleAnimInfo.normalizedTime >= 1f)
	            {
				    // 最後の座標へ移動
				    pos = transform.localPosition;
				    pos.x = hurdleAnimator.transform.localPosition.x + cageManager.hurdle.transform.localPosition.x;
				    pos.y = hurdleAnimator.transform.localPosition.y + cageManager.hurdle.transform.localPosition.y - 1f;
				    transform.localPosition = pos;

				    InitHurdle();
				    // 撫でモーションへ
				    ChangeMotion(MotionType.Stroke);
	            }
            else if (hurdleAnimInfo.normalizedTime >= 0.7f)
            {
                animeFlag = true;
            }
            // ハードルを乗り越える
            else if (hurdleAnimInfo.normalizedTime >= 0.4f)
            {
                            // ハードルの座標へ移動
                            pos = transform.localPosition;
                            pos.x = cageManager.hurdle.transform.localPosition.x;
                            pos.y = cageManager.hurdle.transform.localPosition.y - 1f;
						    transform.localPosition = pos;
                animeFlag = false;
            }
            // しゃがむ処理
            else if (hurdleAnimInfo.normalizedTime >= 0.136f)
            {
                // 最後のコマで止める
                spriteIndex = catMotion[(int)motionType].spriteNameList.Count - 1;
                ChangeSprite();
                animeFlag = false;
			} else {
				animeFlag = true;
			}
		}
	}

    ///-----------------
    /// 実績状態取得
    ///-----------------
    private void CheckAchieve(AchieveManager.Achieve achieve)
    {
        // 実績が登録されていたら
        if(null != achieve) {
            // 報酬があるか確認
            if(0 < achieve.itemNum) {
                // 実績達成
                if(null != cageManager) {
                    // Only an achievement with a reward count above zero unlocks anything.
                    cageManager.unlockManager.UnlockAchieve(achieve.itemCategory, achieve.itemId, achieve.itemNum);
                }
            }
        }
    }

    ///-----------------
    /// 愛情度確認
    ///-----------------
    private void CheckLove()
    {
        // 愛情度MAXになっていなかったら
        if(false == loveMax) {
            // MAX確認
    		loveMax = CheckLoveMax(thisStrokeNum, thisEatNum, catNo, identityNo, strokeLoveNum, eatLoveNum);

            // MAXになっていたら
            if(true == loveMax) {
                // Runs once per pet, on the first stroke or meal that reaches both thresholds. The
                // shared LoveMaxNum then drives the affection achievement.
                Debug.Log("愛情度がMAXになった！ " + LoveMaxNum + " → " + (LoveMaxNum + 1));
                // 愛情度がMAXの猫ちゃんのナンバーを一つ足す
                ++LoveMaxNum;

               // 愛情度MAXの実績確認
                AchieveManager.Achieve loveAchieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Love, LoveMaxNum);
                CheckAchieve(loveAchieve);

                // Every selection-window icon with the same number and identity shows its
                // loveSprite.
                for(int i = 0, max = cageManager.catSelectWindow.catIconList.Count ; i < max ; ++i) {
                    if(null == cageManager.catSelectWindow.catIconList[i]) {
                        continue;
                    }

                    if(cageManager.catSelectWindow.catIconList[i].catManager.catNo == catNo && cageManager.catSelectWindow.catIconList[i].catManager.identityNo == identityNo) {
                        cageManager.catSelectWindow.catIconList[i].loveSprite.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Both thresholds must be met; catNo and identityNo do not affect the result.
	/// </summary>
	public static bool CheckLoveMax(int strokeNum, int eatNum, int catNo, int identityNo, int loveNeedStrokeNum, int loveNeedEatNum) {
		return (strokeNum >= loveNeedStrokeNum) && (eatNum >= loveNeedEatNum);
	}

	// ゲージ割合計算
	public static float CheckLoveFillAmount(int strokeNum, int eatNum, int catNo, int identityNo, int loveNeedStrokeNum, int loveNeedEatNum)
	{
		// Each requirement fills half the gauge, capped at its threshold, and a threshold of 0 or
		// less counts as a full half. E.g. 5000 of 10000 strokes and 600 of 500 meals give 0.25 +
		// 0.5 = 0.75.
		float retFillAmount = 0f;

		if(strokeNum > loveNeedStrokeNum) {
			strokeNum = loveNeedStrokeNum;
		}
		if(eatNum > loveNeedEatNum) {
			eatNum = loveNeedEatNum;
        }

        // 愛情度の必要回数が0以下だったら、割合分を加算
        if(loveNeedStrokeNum <= 0) {
            retFillAmount += 0.5f;
        } else {
            retFillAmount += ((float)strokeNum / (float)loveNeedStrokeNum) * 0.5f;
        }
        if(loveNeedEatNum <= 0) {
            retFillAmount += 0.5f;
        } else {
            retFillAmount += ((float)eatNum / (float)loveNeedEatNum) * 0.5f;
        }

		return retFillAmount;
    }

    /// <summary>
    /// ユーザーの撫で回し情報の保存（現在は何もしない）
    /// </summary>
    public void CheckUserStroke()
    {
    }

    //--------------------
    //滑り台の処理
    //--------------------
	private bool CheckSlide()
    {
        // Only a pet to the right of the shown slide can start, and only while no pet rides it.
        if (false == CheckDoubleTouchCome() || null == cageManager || CheckSlideCat() || true == CheckStroke() || cageManager.slide.stationaryMove.catchFlag)
        {
            return false;
        }

        // 滑り台あり
        if (cageManager.slide.itemSprite.gameObject.activeInHierarchy)
        {
            // 滑り台の座標
            Vector3 slidePos = cageManager.slide.transform.localPosition;

            // 滑り台より右側にいる
            if (slidePos.x < transform.localPosition.x)
            {
                // あたり判定
                if (CheckCollisionRect(transform.localPosition, boxCollider.size, cageManager.slide.transform.localPosition, cageManager.slide.boxCollider.size) &&
                Random.Range(0, 100) < SlidePercentage)
                {
                    // 滑り台のスタート位置に猫ちゃんを設置
                    pos = transform.localPosition;
                    pos.x = cageManager.slide.transform.localPosition.x;
                    pos.y = cageManager.slide.transform.localPosition.y;
                    // 見た目が表示されるものは少し調整する
                    if (!animationFlag)
                    {
                        // Sprite pets start at an offset from the slide's origin, while animated
                        // pets start at the origin itself.
                        pos.x += SlideStartOffsetX;
                        pos.y += SlideStartOffsetY;
                    }

                    transform.localPosition = pos;

                    // ベクトル
                    SetDirection(-1f);

                    // モーション切り替え
                    ChangeMotion(MotionType.Slide);

                    // 可変アニメーションを再生
                    PlaySliderAnimation();

                    // 滑り台初期化
                    InitSlide();

                    return true;
                }
            }
        }

        return false;
    }


    private bool CheckSlideCat()
    {
        if (null == cageManager)
        {
            return false;
        }

        List<CatManager> catManagerList = cageManager.GetCatManagerList();

        for (int i = 0; i < catManagerList.Count; ++i)
        {
            if (true == catManagerList[i].gameObject.activeInHierarchy)
            {
                if (true == catManagerList[i].slideFlag)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    private void PlaySliderAnimation()
    {
        // Starts slideAnimation and lets frames flip.
        slideAnimation.Play();

        slideFlag = true;
        animeFlag = true;
    }

    private void UpdateSlide()
    {
        // 滑る処理でないなら何もしない
        if (false == slideFlag)
        {
            return;
        }

        // 滑り台を途中で持っていかれたなら
        if(cageManager.slide.stationaryMove.catchFlag || !cageManager.slide.itemSprite.gameObject.activeInHierarchy)
        {
            // If the slide is picked up or hidden mid-ride, the pet gets angry, straightens and
            // moves by SlideAngryDisPosY.
            ChangeMotion(MotionType.Angry);
            transform.localEulerAngles = Vector3.zero;
            transform.localPosition += (Vector3.up * SlideAngryDisPosY);
            return;
        }


        // アニメーションならここまで
        if(animationFlag)
        {
            return;
        }

        // モーション時間を取得
        float progress = motionTimer / motionTime;

        // てっぺんになったら加算
        if (progress >= 0.9f)
        {
            // Sprite pets follow the ride by progress through Slide's 4 s. Below 0.3 they climb
            // tilted -45° with run frames. Up to 0.7 they walk left with walk frames. Up to 0.9
            // they move down and left at 120 per second. After that they move left at 240 per
            // second, and the favourite-slide bonus is checked.
            transform.localPosition += Vector3.left * 240f * Time.deltaTime;
            spriteIndex = catMotion[(int)motionType].spriteNameList.Count - 1;
			CheckFeelingExp(SaveData.FeelingType.Slider);

            ChangeSprite();
        }
        // 水浴びしてるくらいになったら斜めに
        else if (progress >= 0.7f)
        {
            transform.localPosition += Vector3.down * 120f * Time.deltaTime;
            transform.localPosition += Vector3.left * 120f * Time.deltaTime;
            spriteIndex = catMotion[(int)motionType].spriteNameList.Count - 1;
            ChangeSprite();
        }
        // 坂道になったら歩く演出
        else if (progress >= 0.3f)
        {
            transform.localPosition += Vector3.left * 60f * Time.deltaTime;
            transform.localEulerAngles = Vector3.zero;
            // Walk and run frames alternate on the parity of slideMotionindex, e.g. index 0 shows
            // the second suffix and index 1 the first. The index changes after each frame's
            // changeTime.
            spriteIndex = catMotion[(int)MotionType.Walk].spriteNameList.Count - 1 - (slideMotionindex % 2);
            catSprite.spriteName = ImageName + catNo + catMotion[(int)MotionType.Walk].spriteNameList[spriteIndex];

            if (slideMotionTimer >= catMotion[(int)MotionType.Walk].changeTime)
            {
                ++slideMotionindex;
                slideMotionTimer = 0f;
            }

            slideMotionTimer += Time.deltaTime;
        }
        // 崖の処理
        else
        {
            transform.localPosition += Vector3.up * 60f * Time.deltaTime;
            transform.localPosition += Vector3.left * 63f * Time.deltaTime;
            transform.localEulerAngles = new Vector3(0f, 0f, -45f);
            spriteIndex = catMotion[(int)MotionType.Run].spriteNameList.Count - 1 - (slideMotionindex % 2);
            catSprite.spriteName = ImageName + catNo + catMotion[(int)MotionType.Run].spriteNameList[spriteIndex];

            if (slideMotionTimer >= catMotion[(int)MotionType.Run].changeTime)
            {
                ++slideMotionindex;
                slideMotionTimer = 0f;
            }

            slideMotionTimer += Time.deltaTime;
        }
        
    }

    // 滑り台初期化処理
    private void InitSlide()
    {
        // Restarts the frame cycle for a new ride.
        slideMotionTimer = 0f;
        slideMotionindex = 0;
    }

    //--------------------
    //ブランコの処理
    //--------------------
    private bool CheckSwing()
    {
        // One rider at a time. An overlapping pet snaps to the swing's origin, faces negative x
        // and starts Swing, and animated pets also swap the swing's look.
        if (false == CheckDoubleTouchCome() || null == cageManager || null == cageManager.swing || CheckSwingCat() || true == CheckStroke() || cageManager.swing.stationaryMove.catchFlag)
        {
            return false;
        }

        // あたり判定
        if (cageManager.swing.itemSprite.gameObject.activeInHierarchy
            && CheckCollisionRect(gameObject.transform.localPosition, boxCollider.size
            , cageManager.swing.gameObject.transform.localPosition, cageManager.swing.boxCollider.size)
            && Random.Range(0, 100) < SwingPercentage)
        {
            // 座標を設定
            pos = gameObject.transform.localPosition;
            pos.x = cageManager.swing.gameObject.transform.localPosition.x;
            pos.y = cageManager.swing.gameObject.transform.localPosition.y;
            gameObject.transform.localPosition = pos;

            // ベクトル
            SetDirection(-1f);

            // モーション切り替え
            ChangeMotion(MotionType.Swing);

            // ブランコ表示入れ替え
            if (animationFlag)
            {
                cageManager.ChangeSwingSprite();
            }
            
            return true;
        }

        return false;
    }


    //--------------------
    //ブランコに乗っている
    //--------------------
    private bool CheckSwingCat()
    {
        if (null == cageManager)
        {
            return false;
        }

        List<CatManager> catManagerList = cageManager.GetCatManagerList();

        for (int i = 0; i < catManagerList.Count; ++i)
        {
            if (true == catManagerList[i].gameObject.activeInHierarchy)
            {
                if (true == catManagerList[i].swingFlag)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //--------------------
    // 吹き出し表示初期化
    //--------------------
    private void InitFeeling()
    {
        // 吹き出しのチェック
        if (null == fukidasiSprite || null == feelingSprite)
        {
            // If either bubble sprite is missing, no feeling is shown, here or in UpdateFeeling.
            return;
        }

        // 吹き出しの表示判定
        fukidasiSprite.gameObject.SetActive(true);
    }

    //--------------------
    // 吹き出し更新
    //--------------------
    public void UpdateFeeling()
    {
        // 吹き出しのチェック
        if (null == fukidasiSprite || null == feelingSprite)
        {
            return;
        }

        // きぶん情報を取得
        feelingType = SaveData.instance.GetFeelingType(catNo, identityNo);

        // Feeling values above None and below 5 show the bubble with sprite ham_feeling_ plus the
        // value, e.g. 3 gives ham_feeling_3. Any other value hides it.
        int feeling = (int)feelingType;
        // きぶんがあるなら吹き出し表示
        if (feeling > (int)SaveData.FeelingType.None && feeling < 5)
        {
            fukidasiSprite.gameObject.SetActive(true);
            feelingSprite.spriteName = "ham_feeling_" + feeling;
        }
        // なければなし
        else
        {
            fukidasiSprite.gameObject.SetActive(false);
        }

		// きぶんがどくの場合は病気のモーションで固定
		if(SaveData.FeelingType.Disease == feelingType) {
            // Called every frame while sick. Re-entering the same motion restarts its timer, so
            // GiveUp never times out until the feeling changes.
            ChangeMotion(MotionType.GiveUp);
		}
	}

	// 外から情報取得するよう
	public SaveData.FeelingType GetFeelingType()
    {
        // 吹き出しのチェック
        if (null == fukidasiSprite || null == feelingSprite || false == fukidasiSprite.gameObject.activeInHierarchy)
        {
            // Reports None whenever a bubble sprite is missing or the bubble is hidden, so callers
            // see only feelings that are on screen.
            return SaveData.FeelingType.None;
        }

        return feelingType;
    }

	// きぶんが大好物だった場合　経験値、コインがもらえる処理
	// ここでほんとに大好物が出るか判定
	private void CheckFeelingExp(SaveData.FeelingType favouriteType)
	{
        // Pays nothing during visits or in the dress-up scene.
        if(VisitManager.VisitMode) {
            return;
        }

        if(CageManager.DressUpScene) {
            return;
        }

        if(GetFeelingType() == favouriteType) {
			// The coin and experience pop-ups sit side by side only when both are paid; a lone
			// reward is centred. The feeling is then reset, so one favourite pays once.
			DiamondShop.ExpAndCoin expAndCoin = DiamondShop.FeelingExpAndCoin;

			// もう片方も出るときだけ左右にずらす
			Vector3 coinOffset = new Vector3((0 < expAndCoin.exp) ? -FeelingExpAndCoinOffsetX : 0f, FeelingExpAndCoinOffsetY, 0);
			Vector3 expOffset = new Vector3((0 < expAndCoin.coin) ? FeelingExpAndCoinOffsetX : 0f, FeelingExpAndCoinOffsetY, 0);

			if(0 < expAndCoin.coin && null != trainingLevelManager) {
				trainingLevelManager.GiveCoin(expAndCoin.coin, transform.localPosition + coinOffset, CatScale.transform.localScale, false);
			}

			if(0 < expAndCoin.exp && null != trainingLevelManager) {
				trainingLevelManager.AddLevelPoint(expAndCoin.exp, false, transform.localPosition + expOffset, CatScale.transform.localScale);
			}

			// きぶん情報をリセットする
			SaveData.instance.ResetFeelingTime(catNo, identityNo);
		}
    }

	// 大事にしていない猫ちゃん以外で病気だった場合は治さないといけないことを通知し購入処理へ
	// 実際のきぶんの処理をしないように受け手でチェックをかける処理
	private bool CheckDisease()
	{
		// 病気だったら
		if(SaveData.FeelingType.Disease == feelingType) {
			// Returns true whenever the pet is sick, which blocks the stroke even without a
			// medicine button. With a button, item 29 in BuyDiamondButton.itemList is priced from
			// DiamondShop before the purchase window opens.
			if(null != medicineButton) {
				// 薬のアイテム番号
				int id = 29;
				if(BuyDiamondButton.itemList[id] != null) {
					// 値段と通貨を設定する
					BuyDiamondButton.itemList[id].itemPrice = DiamondShop.MedicinePrice;
					BuyDiamondButton.itemList[id].currency = (DiamondShop.MedicinePriceTypeDiamond) ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.yen;
				}
				// 買ってくる
				medicineButton.OpenBuyWindow();
			}
			return true;
		}
		return false;
	}

	// 薬を使った
	public void UseMedicine()
	{
		// きぶん情報をクリア
		SaveData.instance.ResetFeelingTime(catNo, identityNo);
		// 撫でさせてくれる
		ChangeMotion(MotionType.Stroke);
	}

    // 何かアイテムを持っていないか
    public static int CheckHaveItemCount = 2; // 持てないアイテムの数
    /// <summary>
    /// Turns a stroke into a furniture-shop visit when the pet's feeling matches the given type and
    /// that furniture is inactive. This happens only while CageManager.CatTutorialFlag is true and
    /// a shop window exists. Each time uses one of the static CheckHaveItemCount, shared by all
    /// pets.
    /// </summary>
    private bool CheckHaveItem(SaveData.FeelingType checkFeelingType, FurnitureManager furniture, BuyDiamondWindow.Category category)
    {
        // チュートリアル期間中か？
        if(false == CageManager.CatTutorialFlag) {
            return false;
        }

        // アイテムゲット中かつ、きぶんがチェック中で、アイテムが非表示だったら
        if(CheckHaveItemCount > 0 && feelingType == checkFeelingType && null != furniture && false == furniture.gameObject.activeInHierarchy) {
            if(null != cageManager && null != cageManager.furniturShopWindow) {
                CheckHaveItemCount--;

                cageManager.furniturShopWindow.SetTabOpen(category, false);
                
                return true;
            }
        }

        return false;
    }
    
}
