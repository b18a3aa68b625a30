/*
 * Runs the cage scene. On start it picks the dress-up or normal furniture set, clones a fixed pool
 * of cat objects from a template and fills them from the saved cage rows or from a friend's visit
 * data, wires the furniture drag callbacks and scatters dust. Each frame it re-sorts panel depths
 * by height, places the tutorial finger and message, fades the stroke counter and polls the banner
 * layout until it can adjust it once. Two guided tutorials share this state: the cat tutorial
 * steps through FingerIndex via SetFinger, gated by tutorialFlag, trainingTutorialFlag and the
 * PlayerPrefs-backed CatTutorialFlag, while the dress-up tutorial steps through SetDressFinger and
 * keeps its progress in DressUpTutorialFlag. Public handlers called by UI and cats advance these
 * steps, put cats in and out through ChangeCatAtlas, and open message windows. CreateCat must run
 * before the tutorial, depth and capacity code, because they read catList and catNum.
 */
using Cross;
using Cross.Android.Analytics;
using System.Collections.Generic;
using UnityEngine;

public class CageManager : MonoBehaviour
{
    /// <summary>
    /// Template that CreateCat clones. It is switched on only while cloning, supplies the sprite
    /// width used for spawn margins and the parent for the clones, and CheckCatsCatch and CatchToy
    /// query it.
    /// </summary>
    public CatManager catBase;    //! 猫
    public CatSelectWindow catSelectWindow; //! 猫ウィンドウ

    public AchieveManager achieveManager; //! アチーブ

    /// <summary>
    /// Start overwrites bowl, bed, pool and slide from the dress-up or normal cage item set, so
    /// inspector values for these four are replaced before anything reads them.
    /// </summary>
    public BowlManager bowl;
    public BedManager bed;
    public FurnitureManager pool;
    public FurnitureManager hurdle;
    public FurnitureManager toy;
    public FurnitureManager slide;
    public WheelManager wheel;
    public SwingManager swing;
    public DecorationManager decorationManager;
    public EmptyCollision emptyCollision;

    /// <summary>
    /// ChangeFurnitureSprite only changes element 0 of ground, backGround and fence, so each list
    /// needs at least one entry.
    /// </summary>
    public List<FurnitureManager> ground = new List<FurnitureManager>();
    public List<FurnitureManager> backGround = new List<FurnitureManager>();
    public List<FurnitureManager> fence = new List<FurnitureManager>();

    public GameObject background;
    /// <summary>
    /// Pool of CreateCatMax clones built by CreateCat. Inactive entries are free slots that
    /// ChangeCatAtlas can fill, and its loops index up to CreateCatMax, so this list must be built
    /// first.
    /// </summary>
    public List<CatManager> catList = new List<CatManager>();
    public List<StationaryMove> moveItemList;

    public const int XMax = 1;              //! カメラ座標
    public const int ScaleX = 480;
    /// <summary>
    /// Caps the number of cat clones, the rows GetCageCats returns, and the capacity OpenCatMaxUp
    /// will offer to raise.
    /// </summary>
    public const int CreateCatMax = 12;
    public Camera catCamera;

    public VisitManager visitManager;       //! 訪問モードマネージャ
    public Animator hurdleAnimator;

    public MessageWindow catOverWindow;     //!< 猫オーバーウィンドウ

    public UnlockManager unlockManager; 

    public UIScrollView catDraggablePanel;  //! 猫selectボタンドラッグ
    public GameObject achieveButton;        //! アチーブメントボタン

    public MessageWindow menuWindow;              //! メニューウィンドウ

    public UIScrollView shopDraggablePanel;         //!< お店ボタンドラッグ
    public UIScrollView shopTabDraggablePanel;      //!< お店のタブドラッグ
    public ShopWindow furniturShopWindow;           //!< 家具ウィンドウ

    /// <summary>
    /// Gathered once in Start and scanned by CheckWindowOpen; null entries are skipped there.
    /// </summary>
    MessageWindow[] messageWindowList;  //!< 全ての通知表示ウィンドウ

    /// <summary>
    /// Compared with each save row's use_flag to pick this cage's cats, and cast to UseFlagType
    /// when ChangeCatAtlas records a cat as placed here.
    /// </summary>
    int cageNo;
    /// <summary>
    /// Scratch vector reused by GetRandomPosition, SetCatOverWindow and ChangeItemDepth; its value
    /// carries no meaning between calls.
    /// </summary>
    Vector3 pos;

    public CageItem dressUp;
    public CageItem normalCage;

    /// <summary>
    /// Count of visible cats. CreateCat resets it, ChangeCatAtlas keeps it in step when cats go in
    /// or out, and it is checked against catCapacityCurrent before adding. Being static, it
    /// outlives this component.
    /// </summary>
    public static int catNum;

    /// <summary>
    /// Half the template sprite width, set in CreateCat and used by GetRandomPosition to keep a
    /// whole cat inside the play area.
    /// </summary>
    float catScaleHalf;

    public UISprite finger; //! ゆびさし
    /// <summary>
    /// Current cat-tutorial step as a FingerIndex value. -1 means no step yet, and the value
    /// indexes the four parallel tables below.
    /// </summary>
    private int fingerIndex = (int)FingerIndex.Default;

    public GameObject tutorialMessage;
    public UILabel tutorialLabel;

    public GameObject trainingLevelWindow;
    public BoxCollider furnitureShopButtonCollider;

    /// <summary>
    /// Set by InitFinger when the first cat has a save row; SetFinger and UpdateTutorial do nothing
    /// while it is false.
    /// </summary>
    private bool tutorialFlag;
    /// <summary>
    /// True during the bowl and dust half of the tutorial. It blocks SetFinger from returning to
    /// cat-select steps and lets the shop and bowl handlers act.
    /// </summary>
    private bool trainingTutorialFlag;

    public HelpManager catHelpManager;
    public NameInputWindow nameInputWindow;
    public MessageWindow nameInputMessageWindowPanel;

    /// <summary>
    /// Finger positions by FingerIndex. The ClickBowl, StrokeCat and ClickDust entries are zero
    /// because SetFinger, ClickBowl or UpdateTutorial place the finger over the bowl, cat or dust
    /// instead.
    /// </summary>
    private List<Vector3> fingerPos = new List<Vector3>
    { 
        new Vector3(61f, 318f, 0),      //猫selectタブ     CatSelect
        new Vector3(-116f, 46f, 0),     //猫selectボタン
        new Vector3(201f, 190f, 0),     //閉じるボタン 
        new Vector3(120f, -212f, 0),    //stageボタン
        new Vector3(-40f, -212f, 0),    //shopボタン
        new Vector3(-10f, 100f, 0),     //shopタブ
        new Vector3(-97f, -122f, 0),    //use
        new Vector3(200f, 180f, 0),     //shop閉じるボタン
        new Vector3(0f, 0f, 0),
        new Vector3(0f, 0f, 0),
        new Vector3(0f, 0f, 0),
    };

    /// <summary>
    /// Finger rotation by FingerIndex; 180 degrees on z flips the pointer for the bottom buttons
    /// and the three steps that track scene objects.
    /// </summary>
    private List<Vector3> fingerRot = new List<Vector3>
    {
        new Vector3(0, 0, 0),    //猫Select CatSelect
        new Vector3(0, 0, 0),    //猫selectボタン
        new Vector3(0, 0, 0),        //閉じるボタン
        new Vector3(0, 0, 180f),    //stageボタン
        new Vector3(0, 0, 180f),    //shopボタン
        new Vector3(0, 0, 0),    //shopタブ
        new Vector3(0, 0, 0),        //use
        new Vector3(0, 0, 0),        //shop閉じるボタン
        new Vector3(0, 0, 180f),
        new Vector3(0, 0, 180f),
        new Vector3(0, 0, 180f),
    };

    /// <summary>
    /// Japanese step texts in FingerIndex order. An empty entry makes UpdateTutorial hide the
    /// message box while the finger stays visible.
    /// </summary>
    private List<string> tutorialMessageList = new List<string>
    { 
        "まずはどうぶつを\n出してみよう。",
        "どうぶつをタップしてね。",
        string.Empty,
        "チュートリアル終わりだよ。\nお散歩でどうぶつを\n増やしましょう。",
        "お店に行ってみよう。",
        "お店でエサ入れを\n買ってみよう。",
        "エサ入れを出してみよう。",
        string.Empty,
        "ちゃんとエサをあげてね。",
        "どうぶつをなでると\n育成ゲージがたまるよ。",
        "部屋を奇麗にして\n育成ゲージをためよう。"
    };

    /// <summary>
    /// English step texts in the same order; it must keep the same length as the Japanese list,
    /// since SetFinger indexes both with the same step.
    /// </summary>
    private List<string> tutorialMessageListEn = new List<string>
    { 
        "Let's put animals.",
        "Please tap the animals.",
        string.Empty,
        "Tutorial ended.\nLet's got a animals\n on stage.",
        "Let's go to the shop.",
        "Try to buy a bowl.",
        "Please put the bowl.",
        string.Empty,
        "Please give the food\nto the animals.",
        "Please stroking\nthe animals.",
        "Please clean the room."
    };

    /// <summary>
    /// Dust clones spawned by InitDust. CheckActiveDust reads it to decide whether the tutorial
    /// still has a dust step.
    /// </summary>
    private List<DustManager> dustList = new List<DustManager>();

    /// <summary>
    /// Step numbers shared by fingerPos, fingerRot and both message lists; Max is 11, the length
    /// each of those lists has.
    /// </summary>
    private enum FingerIndex
    {
        Default = -1,
        OpenCatSelect = 0,      //!< 初めのテキスト
        SelectCat,
        CloseCatSelect,
        ClickStageButton,
        OpenShopWindow,
        SelectBowlTab,
        ClickUseButton,
        CloseShopWindow,
        ClickBowl,
        StrokeCat,
        ClickDust,

        Max,              //!< 最大
    }

    /// <summary>
    /// Raises the static banner counter and starts the banner controller only when the counter is
    /// zero or below, so later cage loads leave the running banner alone.
    /// </summary>
    private void Awake()
    {
        if (BannerObject.bannerviewCount <= 0)
        {
            BannerObject.bannerviewCount++;
            BannerObject.controller.Play();
        }

        MainManager.instance.AllSpriteTranslationInit();

        MainManager.instance.SetBGM(MainManager.BgmType.BgmCage);
    }

    /// <summary>
    /// The order matters: the four shared furniture fields are set first because InitItem, the
    /// banner code and the depth sort use them, and the window list is gathered after the scene
    /// objects are set up.
    /// </summary>
    private void Start()
    {
		// DressUpScene is static and is flipped by SetDressUpScene before this scene reloads, so
		// the same component serves both layouts.
		if (DressUpScene)
		{
			AnalyticsManager.SendScreenView("Playground");
			bed = dressUp.bed;
			bowl = dressUp.bowl;
			pool = dressUp.pool;
			slide = dressUp.slide;
		}
		else
		{
            AnalyticsManager.SendScreenView("Cage");
			bed = normalCage.bed;
			bowl = normalCage.bowl;
			pool = normalCage.pool;
			slide = normalCage.slide;
		}

        CreateBackground();

        CreateCat();   //キャットを生成

        InitAchieve();

        // Must follow CreateCat, since the tutorial start reads catNum. A visit's animals are the
        // friend's, so a visit starts no tutorial (nor the player's name input).
        if (!VisitManager.VisitMode) InitTutorial();

        InitItem();

        InitDust();

		// FindObjectsOfTypeAll also returns inactive objects, so windows that start hidden are
		// still found by CheckWindowOpen.
		messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];

        MainManager.instance.OpenInformationDialog((int)MainManager.IncentiveParamsType.TrainingLevelUp);
		
        InitDressUpScene();

        InitDressUpTutorial();

        SetDressLock();
    }

    /// <summary>
    /// Depths are sorted before the tutorial code runs, so both use this frame's positions.
    /// InitBannerAdBalance is polled here until the banner reports success and then does its work
    /// once.
    /// </summary>
    private void Update()
    {
        UpdateCatDepth();

        UpdateTutorial();

        UpdateStrokeNumLabel();

        UpdateFirstWallPaper();

        InitBannerAdBalance();
    }

    /// <summary>
    /// Collects active cats, including the hamster, whose CheckDoubleTouchCome passes and sends one
    /// of them toward the touch. Integer Random.Range excludes the upper bound, so with 3 eligible
    /// cats the pick is 0, 1 or 2; with none, nothing happens.
    /// </summary>
    public void DoubleTouch(Vector3 touchPos)
    {
        List<CatManager> comingCats = new List<CatManager>();
        List<CatManager> cats = GetCatManagerList();
        for (int i = 0; i < cats.Count; i++)
        {
            if (cats[i].gameObject.activeInHierarchy && cats[i].CheckDoubleTouchCome())
            {
                comingCats.Add(cats[i]);
            }
        }

        if (comingCats.Count > 0)
        {
            comingCats[Random.Range(0, comingCats.Count)].SetTouchVelocity(touchPos, true);
        }
    }

    private void CreateBackground()
    {
        //背景の作成
    }

    /// <summary>
    /// キャットを生成する
    /// </summary>
    public void CreateCat()
    {
        // catNum and catList are rebuilt from scratch here, so ChangeCatAtlas and the tutorial see
        // only this call's clones.
        catNum = 0;

        CatManager cat = null;

        catList.Clear();

        // The template is activated only while cloning so each Instantiate copy starts active, and
        // it is switched off again after the loop.
        catBase.gameObject.SetActive(true);
        catScaleHalf = catBase.catSprite.width / 2f;

        List<Tbl_User_Item> tblList = GetCageCats(cageNo);
        int catCount = 0;
        bool catSearchFlag = false;

        // Builds exactly CreateCatMax clones whatever the number of stored cats, so ChangeCatAtlas
        // can later show spare slots without instantiating.
        for (int i = 0; i < CreateCatMax; i++)
        {
            cat = Instantiate(catBase);

            if (VisitManager.VisitMode)
            {
                // A friend's cat is used only when the visit data has an entry at catCount with an
                // id from 1 to CatMax. identityNo is set to -1 and the info is cleared, so these
                // cats are not tied to the player's save rows.
                if (VisitManager.userOuchiInfo != null && VisitManager.userOuchiInfo.cats != null && catCount < VisitManager.userOuchiInfo.cats.Length && VisitManager.userOuchiInfo.cats[catCount].id > 0 && VisitManager.userOuchiInfo.cats[catCount].id <= CatManager.CatMax)
                {
                    cat.catNo = VisitManager.userOuchiInfo.cats[catCount].id;
                    cat.identityNo = -1;
                    cat.ChangeInfo(-1,-1,0,0);

                    if (VisitManager.userOuchiInfo.cats[catCount].s > 0)
                    {
                        // Scale is stored as a percentage: s = 120 gives 1.2. Zero or below keeps
                        // the clone's scale as it is.
                        cat.scale = VisitManager.userOuchiInfo.cats[catCount].s / 100f;
                    }

                    catSearchFlag = true;
                    catCount++;
                }
                else
                {
                    // Slots without data keep a placeholder cat 1 and are hidden below;
                    // ChangeCatAtlas overwrites the number, identity and scale when it fills them.
                    cat.catNo = 1;
                    cat.identityNo = 0;
                    cat.scale = 1f;
                    catSearchFlag = false;
                }
            }
            else
            {
                // Save rows map as follows: item_id is the cat number, state03 the identity,
                // state01 and state02 go to ChangeInfo with the master data's stroke and eat
                // needs, and state04 is the scale percentage.
                if (catCount < tblList.Count && tblList[catCount].item_id > 0 && tblList[catCount].item_id <= CatManager.CatMax)
                {
                    cat.catNo = tblList[catCount].item_id;
                    cat.identityNo = tblList[catCount].state03;

                    Mst_Cat catData = SaveData.instance.SearchCat(tblList[catCount].item_id);
                    cat.ChangeInfo(tblList[catCount].state01, tblList[catCount].state02, catData.need_stroke, catData.need_eat);

                    if (tblList[catCount].state04 > 0)
                    {
                        cat.scale = tblList[catCount].state04 / 100f;
                    }

                    catSearchFlag = true;
                    catCount++;
                }
                else
                {
                    cat.catNo = 1;
                    cat.identityNo = 0;
                    cat.scale = 1f;
                    catSearchFlag = false;
                }
            }

            cat.name = "Cat" + cat.catNo;
            cat.transform.parent = catBase.transform.parent;
            cat.transform.localScale = catBase.transform.localScale;
            cat.transform.localEulerAngles = catBase.transform.localEulerAngles;

            cat.transform.localPosition = GetRandomPosition();

            //トレーニングレベルの解放に対応する
            if (catSearchFlag && CheckCatCapacity(i))
            {
                // Only slots with real data and an index below the capacity become visible. With
                // capacity 3 and five stored cats, slots 0 to 2 show while slots 3 and 4 stay
                // hidden but keep their data.
                catNum++;
                cat.gameObject.SetActive(true);
            }
            else
            {
                cat.gameObject.SetActive(false);              
            }

            catList.Add(cat);
        }

        catBase.gameObject.SetActive(false);
    }

    /// <summary>
    /// キャラ作成時のレベルでのパフォーマンスのアップを行うかどうか調べる
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private bool CheckCatCapacity(int num)
    {
        // In a visit with cat data the limit is the friend's cat count; otherwise it is the
        // player's purchased capacity. num is a slot index, so a limit of 3 accepts 0, 1 and 2.
        if (VisitManager.VisitMode && VisitManager.userOuchiInfo != null && VisitManager.userOuchiInfo.cats != null && VisitManager.userOuchiInfo.cats.Length > 0)
        {
            return VisitManager.userOuchiInfo.cats.Length > num;
        }
        else
        {
            return SaveData.instance.data.catCapacityCurrent > num;
        }
    }

    /// <summary>
    /// Returns at most CreateCatMax rows whose use_flag equals cageNo, in save-list order, or an
    /// empty list when none match.
    /// </summary>
    public static List<Tbl_User_Item> GetCageCats(int cageNo)
    {
        List<Tbl_User_Item> tblList = new List<Tbl_User_Item>();

        for (int i = 0, l = SaveData.instance.tbl_user_catList.Count; i < l; i++)
        {
            if (SaveData.instance.tbl_user_catList[i].use_flag == cageNo)
            {
                tblList.Add(SaveData.instance.tbl_user_catList[i]);

                if (tblList.Count >= CreateCatMax)
                {
                    break;
                }
            }
        }

        return tblList;
    }

    /// <summary>
    /// Selects rows the same way as GetCageCats.
    /// </summary>
    public static List<Tbl_User_Item> GetCageCatsShuffle(int cageNo)
    {
        List<Tbl_User_Item> tblList = new List<Tbl_User_Item>();

        for (int i = 0, l = SaveData.instance.tbl_user_catList.Count; i < l; i++)
        {
            if (SaveData.instance.tbl_user_catList[i].use_flag == cageNo)
            {
                tblList.Add(SaveData.instance.tbl_user_catList[i]);

                if (tblList.Count >= CreateCatMax)
                {
                    break;
                }
            }
        }

        List<Tbl_User_Item> shuffled = new List<Tbl_User_Item>();
        int random = 0;
        // Each pass moves one randomly chosen remaining row to the output, so the result is a
        // random order of the selection.
        for (int i = tblList.Count - 1; i >= 0; i--)
        {
            random = Random.Range(0, tblList.Count);
            if (tblList[random] == null)
            {
                continue;
            }

            shuffled.Add(tblList[random]);
            tblList.RemoveAt(random);
        }

        return shuffled;
    }

    /// <summary>
    /// キャット座標生成
    /// </summary>
    /// <returns>ランダムな座標</returns>
    private Vector3 GetRandomPosition()
    {
        // Offsets from the template position so a whole sprite stays inside a 480 by 800 area.
        // With an 80-wide sprite, x varies from -200 to 200 and y from -360 plus WallYUnderGap up
        // to 260, which keeps 100 clear at the top.
        pos = catBase.transform.localPosition;
        pos.x += Random.Range(-240 + catScaleHalf, 240 - catScaleHalf);
        pos.y += Random.Range(-400f + catScaleHalf + catBase.WallYUnderGap, 400f - catScaleHalf - 100f);

        return pos;
    }

    /// <summary>
    /// キャットを選択ウィンドウを開く
    /// </summary>
    public void OpenCatSelectWindow()
    {
        catSelectWindow.Open();
    }

    /// <summary>
    /// 猫オーバーウィンドウを開く
    /// </summary>
    public void OpenCatOverWindow(string text)
    {
        // Resets to the button-less layout first; DispCatOpenDescription and
        // BabyCatMaxOpenDescription switch a button back on afterwards.
        SetCatOverWindow(false);

        catOverWindow.text = text;
        catOverWindow.Open();
    }

    /// <summary>
    /// Raises the text by 30 when a button will sit under it. Passing false also hides both
    /// buttons, while true leaves enabling a specific button to the caller.
    /// </summary>
    private void SetCatOverWindow(bool buttonActive)
    {
        pos = catOverWindow.textMesh.transform.localPosition;
        pos.y = buttonActive ? 30 : 0;
        catOverWindow.textMesh.transform.localPosition = pos;

        if (!buttonActive)
        {
            catSelectWindow.catBuyButtonObject.SetActive(buttonActive);
            catSelectWindow.selectButtonObject.SetActive(buttonActive);
        }
    }

    /// <summary>
    /// メニューウィンドウを開く
    /// </summary>
    public void OpenMenuWindow()
    {
        menuWindow.Open();
    }

    /// <summary>
    /// ウィンドウが開いているか調べる
    /// </summary>
    /// <returns>true：ウィンドウが開いている</returns>
    public bool CheckWindowOpen()
    {
        // Returns true as soon as any gathered window reports itself active in the hierarchy;
        // before Start fills the list it returns false.
        if (messageWindowList != null)
        {
            for (int i = 0, l = messageWindowList.Length; i < l; i++)
            {
                if (messageWindowList[i] == null)
                {
                    continue;
                }

                if (messageWindowList[i].GetWindowActiveInHierarchy())
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 座布団をキャッチしているか調べる
    /// </summary>
    /// <returns></returns>
    public bool CheckEmptyCollisionCatch()
    {
        return emptyCollision.catchFlag;
    }

    /// <summary>
    /// キャットのどれかひとつでもキャッチしているか調べる
    /// </summary>
    /// <returns></returns>
    public bool CheckCatsCatch()
    {
        return catBase.CheckCatchAll();
    }

    /// <summary>
    /// アイテムをキャッチしているか調べる
    /// </summary>
    /// <returns></returns>
    public bool CheckItemCatch()
    {
        // True when any active movable item is currently held; null entries are skipped.
        for (int i = 0, l = moveItemList.Count; i < l; i++)
        {
            if (moveItemList[i] == null)
            {
                continue;
            }

            if (moveItemList[i].gameObject.activeInHierarchy && moveItemList[i].catchFlag)
            {
                return true;
            }
        }

        return false;
    }

    public void InitStationaryNotCat()
    {
        emptyCollision.InitStationary();
    }

    /// <summary>
    /// キャットの画像を変更する
    /// </summary>
    /// <param name="catNo">ベース番号</param>
    /// <param name="identityNo">画像番号</param>
    public bool ChangeCatAtlas(int catNo, int identityNo, float scale)
    {
        // Toggles a cat in this cage. If it is shown, it is removed and true is returned;
        // otherwise it fills the first hidden slot when under capacity. The method returns false
        // when no icon exists or the cage is full, and in the full case it opens the capacity
        // purchase or the full message.
        CatIcon catIcon = catSelectWindow.GetCatIcon(catNo, identityNo);
        if (catIcon == null)
        {
            return false;
        }

        //ゲージに表示していたら、非表示にする
        for (int i = 0; i < CreateCatMax; i++)
        {
            // A match on catNo and identityNo among active slots means the cat is out, so it is
            // hidden, its rotation reset, its save row set back to the Get state and the
            // leave-time feeling hook run.
            if (catList[i].gameObject.activeInHierarchy && catList[i].catNo == catNo && catList[i].identityNo == identityNo)
            {
                catList[i].gameObject.SetActive(false);
                catList[i].gameObject.transform.localEulerAngles = Vector3.zero;

                catIcon.checkSprite.gameObject.SetActive(false);
                catNum--;

                SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, catNo, identityNo, ORMAccess.UseFlagType.Get);
                SaveData.instance.CageOutFeelingTimeCat(catNo, identityNo);

                return true;
            }
        }

        //指定された猫の番号をセットする
        if (catNum < SaveData.instance.data.catCapacityCurrent)
        {
            for (int i = 0; i < CreateCatMax; i++)
            {
                if (catList[i].gameObject.activeInHierarchy == false)
                {
                    catList[i].gameObject.SetActive(true);

                    // A slot reused for the same cat keeps its last position, so taking a cat out
                    // and putting it back returns it to where it stood; a different cat gets a
                    // fresh random spot.
                    if (catList[i].catNo != catNo || catList[i].identityNo != identityNo)
                    {
                        catList[i].gameObject.transform.localPosition = GetRandomPosition();
                    }

                    catList[i].catNo = catNo;
                    catList[i].identityNo = identityNo;
                    catList[i].scale = scale;
                    catList[i].ChangeAtlas(catNo, identityNo);
                    catList[i].ChangeMotion(CatManager.MotionType.None);

                    // Stroke and eat progress come from the save row and the requirements from
                    // master data, the same split CreateCat uses.
                    Tbl_User_Item item = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);
                    Mst_Cat catData = SaveData.instance.SearchCat(item.item_id);
                    catList[i].ChangeInfo(item.state01, item.state02, catData.need_stroke, catData.need_eat);

                    catIcon.checkSprite.gameObject.SetActive(true);
                    catNum++;

                    // Casting cageNo to UseFlagType records this cage as the cat's location in the
                    // save data.
                    SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, catNo, identityNo, (ORMAccess.UseFlagType)cageNo);
                    SaveData.instance.CageInFeelingTimeCat(catNo, identityNo);

                    catList[i].UpdateFeeling();

                    // Moves the tutorial from choosing a cat to closing the window; SetFinger
                    // ignores the request outside that tutorial.
                    SetFinger((int)FingerIndex.CloseCatSelect);

                    break;
                }
            }
        }
        else
        {
            OpenCatMaxUp();
            return false;
        }

        return true;
    }

    /// <summary>
    /// 猫の上限を上げるウィンドウを開く
    /// </summary>
    private void OpenCatMaxUp()
    {
        // Below the hard limit, this opens the purchase for the next capacity step, whose item
        // type is 30 plus capacity minus 1, so capacity 4 selects item type 33. At 12 the full
        // message opens instead.
        if (CreateCatMax > SaveData.instance.data.catCapacityCurrent)
        {
            catSelectWindow.button.itemType = (BuyDiamondButton.ItemType)(30 + SaveData.instance.data.catCapacityCurrent - 1);
            catSelectWindow.button.OpenBuyWindow();
        }
        else
        {
            OpenCatOverWindow(!MainManager.instance.GetLanguageIsJapanese(false) ? "animals is full!" : "どうぶつがいっぱいです。\nこれ以上拡張出来ません。");
        }
    }

    /// <summary>
    /// 猫を連れてくる通信を行う
    /// </summary>
    /// <param name="catNo">猫の番号</param>
    public void CatOpenCommunication(int catNo, int identityNo, int scale)
    {
        // When SendGetCatData reports false, a busy message is shown. Otherwise a waiting text
        // opens with the back button hidden, and catSelectWindow.SetUseFlag is passed as the
        // completion callback.
        if (!SaveData.instance.SendGetCatData(catNo, identityNo, scale, ORMAccess.CategoryType.Cat, catSelectWindow.SetUseFlag))
        {
            //リクエスト中
            OpenCatOverWindow(!MainManager.instance.GetLanguageIsJapanese(false) ? "Others animals communicating" : "他のどうぶつが通信してるよ。");
        }
        else
        {
            OpenCatOverWindow(!MainManager.instance.GetLanguageIsJapanese(false) ? "Communicating." : "通信しています。");
            catSelectWindow.catOverBackButton.SetActive(false);
        }
    }

    /// <summary>
    /// 猫が出現しない時の表示
    /// </summary>
    public void DispCatOpenDescription(string openDescription, bool catBuyButtonActive)
    {
        // Shows the text, then optionally switches to the layout with a button and turns on only
        // the buy button.
        OpenCatOverWindow(openDescription);

        if (catBuyButtonActive)
        {
            SetCatOverWindow(true);
            catSelectWindow.catBuyButtonObject.SetActive(true);
        }
    }

    /// <summary>
    /// 猫が出現しない時の表示
    /// </summary>
    public void BabyCatMaxOpenDescription(string openDescription)
    {
        OpenCatOverWindow(openDescription);

        // The farewell button is added only when the cat select window is not open; otherwise the
        // text appears alone.
        if (!catSelectWindow.catSelectWindow.GetWindowActiveInHierarchy())
        {
            SetCatOverWindow(true);

            catSelectWindow.selectButtonObject.SetActive(true);
            catSelectWindow.selectButtonLabel.text = !MainManager.instance.GetLanguageIsJapanese(true) ? "Good bye" : "お別れする";
        }
    }

    private void InitAchieve()
    {
        // Hides the achievements button unless the Google Play Games login flag is set when the
        // scene starts.
        if (GooglePlayGamesManager.IsLoggedIn == false)
        {
            achieveButton.SetActive(false);
        }
    }

    public void ShowAchievementsUI()
    {
        GooglePlayGamesManager.ShowAchievementsUI();
    }

    private void DebugCatButton()
    {
    }

    private const string CatTutorialFlagKey = "CatTutorialFlagKey";

    /// <summary>
    /// Stored in PlayerPrefs as 1. The setter ignores false, so once the cat tutorial is marked
    /// done it stays set in PlayerPrefs.
    /// </summary>
    public static bool CatTutorialFlag
    {
        get
        {
            return PlayerPrefs.GetInt(CatTutorialFlagKey, 0) == 1;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(CatTutorialFlagKey, 1);
            }
        }
    }

    /// <summary>
    /// チュートリアルの初期化
    /// </summary>
    private void InitTutorial()
    {
        // When the help has not run and oldUser is null, a cat already out, a counted stroke or a
        // missing first-cat row marks the tutorial finished and only name input starts. Otherwise
        // a first-time user gets the wallpaper and others the help. If the help already ran but
        // the tutorial is unfinished, the finger resumes.
        if (catHelpManager.HelpFlag == false)
        {
            if (SaveData.instance.oldUser == null)   //最初のチュートリアルが終わってなければ
            {
                Tbl_User_Item firstCat = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0);

                if (catNum > 0 || CatManager.StrokeNum > 0 || firstCat == null) //猫が出ていて二回目以降起動なら
                {
                    CatTutorialFlag = true;
                    catHelpManager.HelpFlag = true;
                    trainingTutorialFlag = false;

                    // Start is invoked directly here, outside Unity's own Start call, to open name
                    // input at this point.
                    nameInputWindow.Start();

                    tutorialMessage.SetActive(false);
                    return;
                }
            }

            if (MainManager.FirstUserFlag)
            {
                InitFirstWallPaper();
            }
            else
            {
                catHelpManager.OpenHelp();
            }
        }
        else if (CatTutorialFlag == false)
        {
            InitFinger();
        }
    }

    /// <summary>
    /// チュートリアルの処理
    /// </summary>
    private void UpdateTutorial()
    {
        // Lays out the finger and message each frame; it only runs after InitFinger has set
        // tutorialFlag.
        if (tutorialFlag)
        {
            // The finger hides while the name input panel is open; later checks in this method may
            // show it again.
            finger.gameObject.SetActive(!nameInputMessageWindowPanel.gameObject.activeInHierarchy);

            if (fingerIndex == (int)FingerIndex.StrokeCat)
            {
                //猫を撫でる指示に変わったら猫の所に移動させる
                if (catList[0].gameObject.activeInHierarchy)
                {
                    // During StrokeCat the finger follows slot 0, 70 units above the cat, because
                    // the cat moves around.
                    finger.transform.localPosition = new Vector3(catList[0].transform.localPosition.x, catList[0].transform.localPosition.y + 70, catList[0].transform.localPosition.z);
                }
                else
                {
                    SetFinger((int)FingerIndex.SelectCat);
                }
            }

            // The message goes in the half opposite the finger: a finger at y 190 puts it at y
            // -200, and a finger at y -212 puts it at 200.
            if (finger.transform.localPosition.y >= 0)
            {
                tutorialMessage.transform.localPosition = new Vector3(0, -200, tutorialMessage.transform.localPosition.z);
            }
            else
            {
                tutorialMessage.transform.localPosition = new Vector3(0, 200, tutorialMessage.transform.localPosition.z);
            }

            if (tutorialMessageList.Count > 0 && fingerIndex != (int)FingerIndex.Default)
            {
                if (tutorialMessageList[fingerIndex].Length > 0)
                {
                    tutorialMessage.SetActive(true);
                }
                else
                {
                    tutorialMessage.SetActive(false);
                }
            }

            if (fingerIndex == (int)FingerIndex.ClickDust)
            {
                // The dust step follows the first remaining dust. When none is left, the
                // stage-button step shows and the tutorial is marked done, in that order, because
                // SetFinger returns early once CatTutorialFlag is set.
                DustManager dust = CheckActiveDust();
                if (dust)
                {
                    finger.transform.localPosition = new Vector3(dust.transform.localPosition.x, dust.transform.localPosition.y + 70, finger.transform.localPosition.z);
                }
                else
                {
                    SetFinger((int)FingerIndex.ClickStageButton);
                    CatTutorialFlag = true;
                    trainingTutorialFlag = false;
                }
            }

            // For steps that have text, the training level, help and name input windows hide both
            // finger and message while they are open.
            if (fingerIndex > (int)FingerIndex.Default && tutorialMessageList[fingerIndex].Length > 0)
            {
                if (trainingLevelWindow.activeSelf || catHelpManager.helpPaper.activeSelf || nameInputMessageWindowPanel.gameObject.activeSelf)
                {
                    finger.gameObject.SetActive(false);
                    tutorialMessage.SetActive(false);
                }
                else
                {
                    finger.gameObject.SetActive(true);
                    tutorialMessage.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Enables the tutorial only when cat 1 with identity 0 has a save row. A use_flag of Cage1
    /// jumps to the bowl steps and disables the furniture shop button once the bowl is down;
    /// otherwise the tutorial starts at OpenCatSelect with cat scrolling locked. Shop scrolling is
    /// locked in both cases until CheckBowlDisp unlocks it.
    /// </summary>
    private void InitFinger()
    {
        Tbl_User_Item firstCat = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0);
        if (firstCat != null)
        {
            tutorialFlag = true;
            tutorialMessage.SetActive(true);

            if (firstCat.use_flag == (int)ORMAccess.UseFlagType.Cage1)     //かごに猫がいなければ
            {
                if (bowl.gameObject.activeInHierarchy)  //ごはん箱がおいてあれば
                {
                    SetFinger((int)FingerIndex.ClickBowl);

                    if (furnitureShopButtonCollider != null)
                    {
                        furnitureShopButtonCollider.enabled = false;
                    }
                }
                else                //置いてなければお店に置いて表示
                {
                    SetFinger((int)FingerIndex.OpenShopWindow);
                }

                trainingTutorialFlag = true;
            }
            else                                //いれば猫の選択を促す表示
            {
                SetFinger((int)FingerIndex.OpenCatSelect);
                catDraggablePanel.enabled = false;
            }

            if (shopDraggablePanel && shopTabDraggablePanel)
            {
                shopDraggablePanel.enabled = false;
                shopTabDraggablePanel.enabled = false;
            }
        }
    }

    /// <summary>
    /// Picks the step from the cage state. With no cat it requests OpenCatSelect; with a cat not
    /// yet stroked, StrokeCat; once slot 0 has strokes, the bowl or shop step, which starts the
    /// training phase. It does nothing after the tutorial.
    /// </summary>
    private void CheckCatDisp()
    {
        if (CatTutorialFlag)
        {
            return;
        }

        if (catNum > 0)     //猫がいれば
        {
            if (catList[0].thisStrokeNum > 0)
            {
                if (bowl.gameObject.activeInHierarchy)
                {
                    SetFinger((int)FingerIndex.ClickBowl);

                    if (furnitureShopButtonCollider != null)
                    {
                        furnitureShopButtonCollider.enabled = false;
                    }
                }
                else
                {
                    SetFinger((int)FingerIndex.OpenShopWindow);
                }

                trainingTutorialFlag = true;
            }
            else
            {
                SetFinger((int)FingerIndex.StrokeCat);
            }

            catDraggablePanel.enabled = true;
        }
        else                //いなければ
        {
            SetFinger((int)FingerIndex.OpenCatSelect);
        }
    }

    /// <summary>
    /// In the training phase, a placed bowl moves to ClickBowl and unlocks shop scrolling, while a
    /// missing bowl points back at the shop button.
    /// </summary>
    private void CheckBowlDisp()
    {
        if (!trainingTutorialFlag)
        {
            return;
        }

        if (bowl.gameObject.activeInHierarchy)  //ごはん箱がおいてあれば
        {
            SetFinger((int)FingerIndex.ClickBowl);
            shopDraggablePanel.enabled = true;
            shopTabDraggablePanel.enabled = true;

            if (furnitureShopButtonCollider != null)
            {
                furnitureShopButtonCollider.enabled = false;
            }
        }
        else                //置いてなければお店に置いて表示
        {
            SetFinger((int)FingerIndex.OpenShopWindow);
        }
    }

    /// <summary>
    /// With the bowl placed the next step is closing the shop; otherwise the step depends on
    /// whether the shop already shows the Bowl category.
    /// </summary>
    private void ClickShopButton()
    {
        if (!trainingTutorialFlag)
        {
            return;
        }

        if (bowl.gameObject.activeInHierarchy)  //ごはん箱がおいてあれば
        {
            SetFinger((int)FingerIndex.CloseShopWindow);
        }
        else                //置いてなければお店に置いて表示
        {
            if (furniturShopWindow.baseCategory != BuyDiamondWindow.Category.Bowl)
            {
                SetFinger((int)FingerIndex.SelectBowlTab);
            }
            else
            {
                SetFinger((int)FingerIndex.ClickUseButton);
            }
        }
    }

    /// <summary>
    /// Same routing as ClickShopButton, with the category test checked from the Bowl side.
    /// </summary>
    private void ClickShopUseButton()
    {
        if (!trainingTutorialFlag)
        {
            return;
        }

        if (bowl.gameObject.activeInHierarchy)  //ごはん箱がおいてあれば
        {
            SetFinger((int)FingerIndex.CloseShopWindow);
        }
        else                //置いてなければお店に置いて表示
        {
            if (furniturShopWindow.baseCategory == BuyDiamondWindow.Category.Bowl)
            {
                SetFinger((int)FingerIndex.ClickUseButton);
            }
            else
            {
                SetFinger((int)FingerIndex.SelectBowlTab);
            }
        }
    }

    /// <summary>
    /// Ends the bowl step. If any dust is left, it switches to ClickDust and puts the finger 70
    /// above the first dust; otherwise it shows the stage-button step and marks the tutorial done,
    /// with SetFinger first because it returns early once CatTutorialFlag is true.
    /// </summary>
    public void ClickBowl()
    {
        if (!trainingTutorialFlag)
        {
            return;
        }

        DustManager dust = CheckActiveDust();
        if (dust)
        {
            SetFinger((int)FingerIndex.ClickDust);
            finger.transform.localPosition = new Vector3(dust.transform.localPosition.x, dust.transform.localPosition.y + 70, finger.transform.localPosition.z);
        }
        else
        {
            SetFinger((int)FingerIndex.ClickStageButton);
            CatTutorialFlag = true;
            trainingTutorialFlag = false;
        }
    }

    /// <summary>
    /// Same routing as ClickShopUseButton, but with the tab the player just chose instead of the
    /// window's current category.
    /// </summary>
    public void ClickShopBowlTab(BuyDiamondWindow.Category category)
    {
        if (!trainingTutorialFlag)
        {
            return;
        }

        if (bowl.gameObject.activeInHierarchy)  //ごはん箱がおいてあれば
        {
            SetFinger((int)FingerIndex.CloseShopWindow);
        }
        else                //置いてなければお店に置いて表示
        {
            if (category == BuyDiamondWindow.Category.Bowl)
            {
                SetFinger((int)FingerIndex.ClickUseButton);
            }
            else
            {
                SetFinger((int)FingerIndex.SelectBowlTab);
            }
        }
    }

    /// <summary>
    /// Acts only while the step is StrokeCat: the first stroke moves on to the bowl or shop step
    /// and starts the training phase.
    /// </summary>
    public void animalsStrokeTutorial()
    {
        if (fingerIndex == (int)FingerIndex.StrokeCat)
        {
            if (bowl.gameObject.activeInHierarchy)  //ごはん箱がおいてあれば
            {
                SetFinger((int)FingerIndex.ClickBowl);
            }
            else                //置いてなければお店に置いて表示
            {
                SetFinger((int)FingerIndex.OpenShopWindow);
            }

            trainingTutorialFlag = true;
        }
    }

    /// <summary>
    /// Parses a decimal string; text that is not an integer makes int.Parse throw FormatException.
    /// </summary>
    void SetFinger(string index)
    {
        SetFinger(int.Parse(index));
    }

    /// <summary>
    /// 指差しを設定する
    /// </summary>
    /// <param name="index"></param>
    void SetFinger(int index)
    {
        if (!tutorialFlag)
        {
            return;
        }

        if(CatTutorialFlag)
        {
            return;
        }

        // Cat-select steps are refused during the training phase or while StrokeCat is current, so
        // the finger does not move back to them once the player has gone on.
        if (index == (int)FingerIndex.OpenCatSelect || index == (int)FingerIndex.CloseCatSelect || index == (int)FingerIndex.SelectCat)
        {
            if (trainingTutorialFlag)
            {
                return;
            }

            if (fingerIndex == (int)FingerIndex.StrokeCat)
            {
                return;
            }
        }

        fingerIndex = index;
        // The text comes from the English list unless Japanese is selected; both lists are indexed
        // by the same step.
        tutorialLabel.text = !MainManager.Japanese(false) ? tutorialMessageListEn[index] : tutorialMessageList[index];

        if (fingerPos.Count <= index || fingerRot.Count <= index || index < 0)
        {
            return;
        }

        finger.gameObject.SetActive(true);

        // ClickBowl and StrokeCat both start 50 above the bowl; for StrokeCat, UpdateTutorial then
        // moves the finger over the cat.
        if (index == (int)FingerIndex.ClickBowl)
        {
            finger.transform.localPosition = bowl.gameObject.transform.localPosition + new Vector3(0, 50, 0);
        }
        else if(index == (int)FingerIndex.StrokeCat)
        {
            finger.transform.localPosition = bowl.gameObject.transform.localPosition + new Vector3(0, 50, 0);
        }
        else
        {
            finger.transform.localPosition = fingerPos[fingerIndex];

            // When the banner layout succeeded, only the two bottom-button steps are shifted by
            // its offset, since only they point at the moved bar.
            if (bannerAdBalance != null && bannerAdBalance.success)
            {
                if (index == (int)FingerIndex.ClickStageButton || index == (int)FingerIndex.OpenShopWindow)
                {
                    finger.transform.localPosition += bannerAdBalance.differencePos;
                }
            }
        }

        finger.transform.localEulerAngles = fingerRot[fingerIndex];
    }

    /// <summary>
    /// Opens name input unless it was already done, and resumes the finger if the cat tutorial is
    /// not finished.
    /// </summary>
    private void EndPaper()
    {
        if (!NameInputWindow.AlreadyNameInputFlag)
        {
            nameInputWindow.Start();
        }

        if (!CatTutorialFlag)
        {
            InitFinger();
        }
    }

    private void DebugAchieveButton()
    {
        unlockManager.UnlockAchieve(BuyDiamondWindow.Category.Diamond, 1, 1);
    }

    public CatStatusWindow catStatusWindow;

    /// <summary>
    /// 猫の状態ウィンドウを開く
    /// </summary>
    public void OpenCatStatusWindow(int catNo, int identityNo, float scale)
    {
        // Opens the status window only for cats whose icon is not locked, and resets the select
        // window's description text first.
        CatIcon catIcon = catSelectWindow.GetCatIcon(catNo, identityNo);
        if (catIcon == null)
        {
            return;
        }

        if (!catIcon.lockSprite.gameObject.activeSelf)
        {
            //猫のセレクトウィンドウの説明文を戻す
            catSelectWindow.SetDesLabel(); 

            catStatusWindow.Open(catNo, identityNo, scale, catIcon);
        }
    }

    /// <summary>
    /// Hooks catch, throw and stop callbacks on the movable furniture. bed comes from Start, so
    /// this must run after that; furniture without a StationaryMove gets no hooks.
    /// </summary>
    private void InitItem()
    {
        if (bed != null && bed.stationaryMove != null)
        {
            bed.stationaryMove.catchAction = CatchBed;
        }

        if (toy != null && toy.stationaryMove != null)
        {
            toy.stationaryMove.catchAction = CatchToy;
            toy.stationaryMove.throwAction = ThrowToy;
            toy.stationaryMove.stopAction = StopToy;
        }

        if (wheel != null && wheel.stationaryMove != null)
        {
            wheel.stationaryMove.catchAction = CatchWheel;
        }

        if (swing != null && swing.stationaryMove != null)
        {
            swing.stationaryMove.catchAction = CatchSwing;
        }
    }

    private void CatchBed(Vector3 movePos)
    {
        // While the bed is dragged, active cats sleeping in it are moved with it through
        // SetItemPos; wheel and swing work the same way with their own flags.
        List<CatManager> cats = GetCatManagerList();

        for (int i = 0; i < cats.Count; i++)
        {
            if (cats[i].gameObject.activeInHierarchy && cats[i].bedSleepFlag)
            {
                cats[i].SetItemPos(movePos);
            }
        }
    }

    private void CatchWheel(Vector3 movePos)
    {
        List<CatManager> cats = GetCatManagerList();

        for (int i = 0; i < cats.Count; i++)
        {
            if (cats[i].gameObject.activeInHierarchy && cats[i].wheelFlag)
            {
                cats[i].SetItemPos(movePos);
            }
        }
    }

    private void CatchSwing(Vector3 movePos)
    {
        List<CatManager> cats = GetCatManagerList();

        for (int i = 0; i < cats.Count; i++)
        {
            if (cats[i].gameObject.activeInHierarchy && cats[i].swingFlag)
            {
                cats[i].SetItemPos(movePos);
            }
        }
    }

    private void CatchToy(Vector3 toyPos)
    {
        // Prefers the cat CheckSeeToyCat returns. Failing that, it picks the nearest active cat
        // that passes CheckDoubleTouchCome, measured in x and y only, since the Vector3 arguments
        // convert to Vector2 and z is dropped. If no cat qualifies, nothing happens.
        CatManager seeCat = catBase.CheckSeeToyCat();
        if (seeCat == null)
        {
            //玩具が見えていない猫から一番近い猫
            List<CatManager> cats = GetCatManagerList();
            // 99999 starts the search above any distance inside the play area, so the first
            // eligible cat always replaces it.
            float nearestDistance = 99999f;
            float catToyDistance = 99999f;
            for (int i = 0; i < cats.Count; i++)
            {
                if (cats[i].gameObject.activeInHierarchy && cats[i].CheckDoubleTouchCome())
                {
                    catToyDistance = Vector2.Distance(cats[i].gameObject.transform.localPosition, toyPos);

                    if (nearestDistance > catToyDistance)
                    {
                        nearestDistance = catToyDistance;
                        seeCat = cats[i];
                    }
                }
            }
        }

        if (seeCat != null)
        {
            seeCat.SetToy(toyPos);
        }
    }

    private void ThrowToy(Vector3 toyPos)
    {
        // Cats watching the toy chase it, and the toy spins by minus half of toyPos.z: a z of 40
        // gives -20.
        List<CatManager> cats = GetCatManagerList();

        for (int i = 0; i < cats.Count; i++)
        {
            if (cats[i].gameObject.activeInHierarchy && cats[i].toySeeFlag)
            {
                cats[i].SetTouchVelocityToy(toyPos);
            }
        }

        toy.SetRotate(true, -toyPos.z / 2.0f);
    }

    private void StopToy(Vector3 toyPos)
    {
        // Stops the spin started by ThrowToy when the toy comes to rest.
        toy.SetRotate(false, 0f);
    }

    public void ChangeFurnitureSprite(BuyDiamondWindow.Category category, int itemId, int oldItemId)
    {
        // Cat purchases need no furniture change. Decoration changes the entry at oldItemId minus
        // 1, so oldItemId 1 targets the first decoration; the other list categories only touch
        // element 0.
        switch(category)
        {
            case BuyDiamondWindow.Category.Cat:
                break;
            case BuyDiamondWindow.Category.Bed:
                bed.ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Bowl:
                bowl.ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Pool:
                pool.ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Ground:
                ground[0].ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Food:
                bowl.ChangeFoodSprite(itemId);
                break;
            case BuyDiamondWindow.Category.BackGround:
                backGround[0].ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Fence:
                fence[0].ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Hurdle:
                hurdle.ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Toy:
                toy.ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Decoration:
                decorationManager.decorationList[oldItemId - 1].ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Wheel:
                wheel.ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Slide:
                slide.ChangeSprite(itemId);
                break;
            case BuyDiamondWindow.Category.Swing:
                swing.ChangeSprite(itemId);
                break;
        }
    }

    /// <summary>
    /// Pairs a position snapshot with the panel whose depth UpdateCatDepth assigns after sorting.
    /// </summary>
    public class CatObject
    {
        public Vector3 pos;
        public UIPanel panel;

        public CatObject(Vector3 pos, UIPanel panel)
        {
            this.pos = pos;
            this.panel = panel;
        }
    }

    /// <summary>
    /// Each frame this collects active cats and the depth-sorted furniture, sorts them top to
    /// bottom so lower objects draw in front, then lifts cats on the slide or at the pool just
    /// above that item and puts the overlay sprites above everything.
    /// </summary>
    private void UpdateCatDepth()
    {
        List<CatManager> activeCats = new List<CatManager>();
        List<CatObject> catObjList = new List<CatObject>();

        for (int i = 0, l = catList.Count; i < l; i++)
        {
            if (catList[i] == null || !catList[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            activeCats.Add(catList[i]);

            catObjList.Add(new CatObject(catList[i].transform.localPosition,
                                         catList[i].panel));
        }

        if (toy != null)
        {                        
            catObjList.Add(new CatObject(toy.transform.localPosition,
                                         toy.panel));
        }

        if (hurdle != null)
        {
            catObjList.Add(new CatObject(hurdle.transform.localPosition,
                                         hurdle.panel));
        }

        if (wheel != null)
        {
            catObjList.Add(new CatObject(wheel.transform.localPosition,
                                         wheel.panel));
        }

        for (int i = 0, l = decorationManager.decorationList.Count; i < l; i++)
        {
            if (decorationManager.decorationList[i] == null || !decorationManager.decorationList[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            catObjList.Add(new CatObject(decorationManager.decorationList[i].panel.transform.localPosition,
                                         decorationManager.decorationList[i].panel));
        }

        catObjList.Add(new CatObject(slide.transform.localPosition,
                                     slide.panel));

        if (swing != null)
        {
            catObjList.Add(new CatObject(swing.transform.localPosition,
                                         swing.panel));
        }

        // The hamster takes part both in the sort and in the per-cat overrides below, like a
        // pooled cat.
        if (animalsAnimation != null && animalsAnimation.gameObject.activeInHierarchy)
        {
            catObjList.Add(new CatObject(animalsAnimation.transform.localPosition,
                                         animalsAnimation.panel));

            activeCats.Add(animalsAnimation);
        }

        // Sorts by descending y after int truncation: objects at y 100, 0 and -50 get depths 0, 1
        // and 2. Values that truncate to the same integer compare equal, and List.Sort does not
        // keep their order.
        catObjList.Sort((CatObject a, CatObject b) => { return (int)(b.pos.y) - (int)(a.pos.y); });


        for (int i = 0, l = catObjList.Count; i < l; i++)
        {
            if (catObjList[i] == null || catObjList[i].panel == null)
            {
                continue;
            }

            catObjList[i].panel.depth = i;
        }

        for (int i = 0, l = activeCats.Count; i < l; i++)
        {
            if (activeCats[i] == null)
            {
                continue;
            }

            if (activeCats[i].slideFlag)
            {
                // This runs after the sort, so a cat on the slide draws just above it whatever its
                // own height.
                activeCats[i].panel.depth = slide.panel.depth + 1;
            }
        }

        for (int i = 0, l = activeCats.Count; i < l; i++)
        {
            if (activeCats[i] == null)
            {
                continue;
            }

            if (activeCats[i].drinkWaterFlag)
            {
                activeCats[i].panel.depth = pool.panel.depth + 1;
            }

            // A cat in the dress-up window gets fixed depth 3, which overrides the pool rule set
            // just above.
            if (activeCats[i].dressupWindowFlag)
            {
                activeCats[i].panel.depth = 3;
            }
        }

        // Twice the panel count is above every depth assigned so far. With 6 entries, a held cat's
        // sprite gets 15, hearts and marks 14, feelings 13 and speech bubbles 12.
        int defaultDepth = catObjList.Count * 2;

        for (int i = 0, l = activeCats.Count; i < l; i++)
        {
            if (activeCats[i] == null)
            {
                continue;
            }

            if (activeCats[i].catchFlag)
            {
                activeCats[i].catSprite.depth = defaultDepth + 3;
            }

            activeCats[i].heartSprite.depth = defaultDepth + 2;
            activeCats[i].exclamationSprite.depth = defaultDepth + 2;

            if (activeCats[i].fukidasiSprite != null)
            {
                activeCats[i].fukidasiSprite.depth = defaultDepth;
            }

            if (activeCats[i].feelingSprite != null)
            {
                activeCats[i].feelingSprite.depth = defaultDepth + 1;
            }
        }

        catObjList.Clear(); catObjList = null;
        activeCats.Clear(); activeCats = null;

        // Besides panel depth, the main furniture pieces also get a z value from their height.
        ChangeItemDepth(toy);
        ChangeItemDepth(hurdle);
        ChangeItemDepth(wheel);

        for (int i = 0, l = decorationManager.decorationList.Count; i < l; i++)
        {
            if (decorationManager.decorationList[i] == null || !decorationManager.decorationList[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            ChangeItemDepth(decorationManager.decorationList[i]);
        }

        ChangeItemDepth(slide);
        ChangeItemDepth(swing);
    }

    /// <summary>
    /// Sets z from y relative to the template cat's z: y 400 adds 0, y 0 adds -50 and y -400 adds
    /// -100, so lower items get a smaller z.
    /// </summary>
    private void ChangeItemDepth(FurnitureManager item)
    {
        if (item == null)
        {
            return;
        }

        pos = item.gameObject.transform.localPosition;
        pos.z = catBase.transform.localPosition.z;
        pos.z += ((pos.y - 400) / 800) * 100;

        item.gameObject.transform.localPosition = pos;
    }

    [SerializeField]
    private GameObject rouletteButton;

    /// <summary>
    /// With no chance points left, the full tired window opens the first time. Otherwise the short
    /// notice opens unless the full window is already open.
    /// </summary>
    public void OpenUserTiredWindow()
    {
        if (SaveData.instance.data.chancePoint <= 0 && TiredFirst)
        {
            OpenUserTiredMaxWindow();
        }
        else if (!userTiredMaxWindow.openFlag)
        {
            userTiredWindow.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "animals was tired." : "どうぶつが疲れました。";
            userTiredWindow.openFlag = true;
        }
    }

    public MessageWindow userTiredWindow;
    public MessageWindow userTiredMaxWindow;

    public UILabel buyLifeLabel;
    /// <summary>
    /// Static, so the full tired window shows once per app run rather than once per scene load.
    /// </summary>
    private static bool TiredFirst = true;

    public void OpenUserTiredMaxWindow()
    {
        // The full window is skipped while the short notice is open, and TiredFirst is cleared
        // only when it actually opens.
        if (TiredFirst && !userTiredWindow.openFlag)   //疲れた表示
        {
            TiredFirst = false;
            userTiredMaxWindow.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "animals was tired.\nPlease wait until life recovery.\nWill not increase the number of times you have stroked until recovery." : "どうぶつの元気がないよ。\nライフ回復までもう少し待ってね。\n回復しないと撫で数は増えないよ。";
            buyLifeLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "Let's stroked" : "今すぐ撫でる";
            userTiredMaxWindow.openFlag = true;
        }
    }

    [SerializeField]
    private UISprite strokeNumSprite;

    [SerializeField]
    private UISprite strokeNumFrame;

    [SerializeField]
    private UILabel strokeNumLabel;

    /// <summary>
    /// Time spent fading the stroke counter in; it is also rebuilt during the fade-out so a new
    /// PlayStrokeNum resumes from the current brightness.
    /// </summary>
    private float strokeNumStartClearDsipTimer;
    private const float StrokeNumStartClearlyDispTime = 0.5f;

    private float strokeNumDispTimer;
    private const float StrokeNumDispTime = 2.5f;
    private const float StrokeNumClearlyDispTime = 2f;

    /// <summary>
    /// 撫で数の表示開始
    /// </summary>
    public void PlayStrokeNum()
    {
        // Restarts the 2.5-second display; UpdateStrokeNumLabel handles the fade.
        strokeNumDispTimer = StrokeNumDispTime;
    }

    /// <summary>
    /// 撫で数の表示更新
    /// </summary>
    private void UpdateStrokeNumLabel()
    {
        if (strokeNumLabel == null || strokeNumSprite == null)
        {
            return;
        }

        // While the roulette button is visible, the counter stays hidden and the fade-in restarts
        // from zero.
        if(rouletteButton != null && rouletteButton.activeInHierarchy)
        {
            strokeNumSprite.alpha = 0;
            strokeNumStartClearDsipTimer = 0;

            return;
        }

        if (strokeNumDispTimer > 0)
        {
            strokeNumDispTimer -= Time.deltaTime;
            if (strokeNumDispTimer <= 0)
            {
                strokeNumDispTimer = 0;
            }

            float alpha = 0;

            // The fade-in lasts 0.5 seconds and only while at least 2 seconds remain, so alpha
            // rises from 0 to 1 over the first half second.
            if (strokeNumStartClearDsipTimer < StrokeNumStartClearlyDispTime && strokeNumDispTimer >= StrokeNumClearlyDispTime)
            {
                strokeNumStartClearDsipTimer += Time.deltaTime;
                alpha = strokeNumStartClearDsipTimer / StrokeNumStartClearlyDispTime;
            }
            else
            {
                // Keeps the division below defined if the fade constant is ever set to zero.
                float disp = StrokeNumStartClearlyDispTime;
                if (disp <= 0)
                {
                    disp = 0.001f;
                }

                // Afterwards alpha is the remaining time divided by 0.5, so it stays above 1 until
                // the last half second and then falls to 0. Rebuilding the fade-in timer from
                // alpha means a restart while alpha is 0.4 resumes the fade-in at 0.2 seconds, and
                // above 1 skips it.
                alpha = strokeNumDispTimer / disp;
                strokeNumStartClearDsipTimer = alpha * StrokeNumStartClearlyDispTime;
            }

            strokeNumSprite.alpha = alpha;
            strokeNumLabel.text = CatManager.StrokeNum + string.Empty;
        }
        else
        {
            strokeNumSprite.alpha = 0;
            strokeNumStartClearDsipTimer = 0;
        }
    }

    public DustManager dustManagerBase;

    private const int DustMaxX = 240;
    private const int DustMaxY = 200;
    private const int DustLen = 32;
    private const int DustNumMin = 5;
    private const int DustNumMax = 8;
    private int dustPosX1;
    private int dustPosY1;
    private int dustPosX2;
    private int dustPosY2;

    /// <summary>
    /// ゴミの表示
    /// </summary>
    private void InitDust()
    {
        if (!VisitManager.VisitMode)
        {
            if (SaveData.instance.data.dustTimer <= 0)
            {
                SaveData.instance.data.dustNum = Random.Range(DustNumMin, DustNumMax);
            }

            if (SaveData.instance.data.dustNum > 0)
            {
                // Cluster starts use integer ranges that exclude the upper bound, so x runs from
                // -240 to 239 and y from -200 to 199.
                dustPosX1 = Random.Range(-DustMaxX, DustMaxX);
                dustPosY1 = Random.Range(-DustMaxY, DustMaxY);

                dustPosX2 = Random.Range(-DustMaxX, DustMaxX);
                dustPosY2 = Random.Range(-DustMaxY, DustMaxY);

                DustManager lastDust1 = null;
                DustManager lastDust2 = null;

                for (int i = 0, l = SaveData.instance.data.dustNum; i < l; i++)
                {
                    if (dustManagerBase == null)
                    {
                        return;
                    }

                    DustManager dust = Instantiate(dustManagerBase);
                    dust.transform.parent = dustManagerBase.transform.parent;
                    dust.transform.localScale = Vector3.one;

                    Vector3 pos = Vector3.zero;

                    // Values 501 to 999 pick the first cluster, so it gets slightly under half of
                    // the dust.
                    if (Random.Range(0, 1000) > 500)
                    {
                        // Each dust lands within -32 to 31 units of the previous dust in its
                        // cluster, so a cluster grows as a chain rather than around its start
                        // point.
                        if (lastDust1)
                        {
                            pos = lastDust1.transform.localPosition;
                            pos.x += Random.Range(-DustLen, DustLen);
                            pos.y += Random.Range(-DustLen, DustLen);
                            pos.z = dustManagerBase.transform.localPosition.z;
                        }
                        else
                        {
                            pos = new Vector3(dustPosX1, dustPosY1, dustManagerBase.transform.localPosition.z);
                        }

                        lastDust1 = dust;
                    }
                    else
                    {
                        if (lastDust2)
                        {
                            pos = lastDust2.transform.localPosition;
                            pos.x += Random.Range(-DustLen, DustLen);
                            pos.y += Random.Range(-DustLen, DustLen);
                            pos.z = dustManagerBase.transform.localPosition.z;
                        }
                        else
                        {
                            pos = new Vector3(dustPosX2, dustPosY2, dustManagerBase.transform.localPosition.z);
                        }

                        lastDust2 = dust;
                    }

                    // Clamps so the whole collider stays inside the 480 by 400 area: a collider 40
                    // wide limits x to -220 through 220.
                    var halfW = dust.boxCollider.size.x / 2f;
                    var halfH = dust.boxCollider.size.y / 2f;

                    if (pos.x <= -DustMaxX + halfW)
                    {
                        pos.x = -DustMaxX + halfW;
                    }

                    if (pos.x >= DustMaxX - halfW)
                    {
                        pos.x = DustMaxX - halfW;
                    }

                    if (pos.y <= -DustMaxY + halfH)
                    {
                        pos.y = -DustMaxY + halfH;
                    }

                    if (pos.y >= DustMaxY - halfH)
                    {
                        pos.y = DustMaxY - halfH;
                    }

                    dust.transform.localPosition = pos;

                    dustList.Add(dust);
                }

                SaveData.instance.data.dustTimer = 9000f;
            }
        }

        dustManagerBase.gameObject.SetActive(false);
    }

    private DustManager CheckActiveDust()
    {
        // Returns the first entry that is not null. Destroyed objects compare equal to null under
        // Unity's overload, so those are skipped.
        for (int i = 0, l = dustList.Count; i < l; i++)
        {
            if (dustList[i] == null)
            {
                continue;
            }

            return dustList[i];
        }

        return null;
    }

    public bool CheckBedSleepCat()
    {
        // True when any active cat or the hamster is sleeping in the bed; used the same way as the
        // hurdle and swing checks below.
        List<CatManager> cats = GetCatManagerList();
        for (int i = 0, l = cats.Count; i < l; i++)
        {
            if (cats[i] == null)
            {
                continue;
            }

            if (cats[i].gameObject.activeInHierarchy && cats[i].bedSleepFlag)
            {
                return true;
            }
        }

        return false;
    }

    public bool CheckHurdleCat()
    {
        List<CatManager> cats = GetCatManagerList();
        for (int i = 0, l = cats.Count; i < l; i++)
        {
            if (cats[i] == null)
            {
                continue;
            }

            if (cats[i].gameObject.activeInHierarchy && cats[i].hurdleFlag)
            {
                return true;
            }
        }

        return false;
    }

    public bool CheckSwingCat()
    {
        List<CatManager> cats = GetCatManagerList();
        for (int i = 0, l = cats.Count; i < l; i++)
        {
            if (cats[i] == null)
            {
                continue;
            }

            if (cats[i].gameObject.activeInHierarchy && cats[i].swingFlag)
            {
                return true;
            }
        }

        return false;
    }

    [SerializeField]
    private GameObject firstWallPaper;
    [SerializeField]
    private UIPanel firstWallPaperPanel;
    private bool firstWallPaperAnime;
    private const float FirstWallPaperAlphaSpeed = 1f;
    private float firstWallPaperAlpha = 1f;

    /// <summary>
    /// 壁紙の設定
    /// </summary>
    private void InitFirstWallPaper()
    {
        // Shows the wallpaper fully opaque for first-time users; FirstWallPaperAmime later starts
        // its fade.
        if (firstWallPaper == null || firstWallPaperPanel == null)
        {
            return;
        }

        if (MainManager.FirstUserFlag)
        {
            firstWallPaper.SetActive(true);
            firstWallPaperPanel.alpha = 1f;
        }
    }

    /// <summary>
    /// 壁紙の更新
    /// </summary>
    private void UpdateFirstWallPaper()
    {
        if(!firstWallPaperAnime || firstWallPaper == null || firstWallPaperPanel == null)
        {
            return;
        }

        // Fades at 1 alpha per second, so the wallpaper disappears about one second after the fade
        // starts.
        firstWallPaperAlpha -= Time.deltaTime * FirstWallPaperAlphaSpeed;
        firstWallPaperPanel.alpha = firstWallPaperAlpha;

        if (firstWallPaperPanel.alpha <= 0)
        {
            firstWallPaper.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the fade only once, clears FirstUserFlag so later loads skip the wallpaper, and opens
    /// the help.
    /// </summary>
    private void FirstWallPaperAmime()
    {
        if(!firstWallPaperAnime)
        {
            firstWallPaperAnime = true;
            firstWallPaperAlpha = 1f;
            MainManager.FirstUserFlag = false;

            catHelpManager.OpenHelp();
        }
    }

    [SerializeField]
    private MessageWindow dressUpWindow;
    [SerializeField]
    private UILabel dressUpLabel;

    private void OpenDressUpWindow()
    {
        if(dressUpWindow != null && dressUpLabel != null)
        {
            dressUpWindow.openFlag = true;
            // Both language branches show the same text.
            dressUpLabel.text = !MainManager.Japanese(false) ? "Coming soon!!" : "Coming soon!!";
        }
    }

    public HamsterAnimation animalsAnimation;

    /// <summary>
    /// Builds a new list on each call with the pooled cats followed by the hamster, so it includes
    /// hidden slots and callers check activeInHierarchy themselves.
    /// </summary>
    public List<CatManager> GetCatManagerList()
    {
        List<CatManager> list = new List<CatManager>();
        if (catList != null)
        {
            list.AddRange(catList);
        }

        if (animalsAnimation != null)
        {
            list.Add(animalsAnimation);
        }

        return list;
    }

    public List<GameObject> dressUpSceneObjectList;
    public List<GameObject> nomalCageObjectList;
    /// <summary>
    /// Static, so the choice survives the scene reload in SetDressUpScene; DressUpScenePrev is kept
    /// alongside it.
    /// </summary>
    public static bool DressUpScene;
    public static bool DressUpScenePrev;
    [SerializeField]
    private BannerAdBalance bannerAdBalance;      //!<  バランスオブジェクト
    private bool initBannerAdBalance;

    public List<ParticleSystem> addParticleList = new List<ParticleSystem>();

    /// <summary>
    /// Shows the objects of the active layout and hides those of the other, skipping null entries.
    /// </summary>
    private void InitDressUpScene()
    {

        for (int i = 0, l = dressUpSceneObjectList.Count; i < l; i++)
        {
            if (dressUpSceneObjectList[i] == null)
            {
                continue;
            }
            dressUpSceneObjectList[i].SetActive(DressUpScene);
        }

        for (int i = 0, l = nomalCageObjectList.Count; i < l; i++)
        {
            if (nomalCageObjectList[i] == null)
            {
                continue;
            }
            nomalCageObjectList[i].SetActive(!DressUpScene);
        }
    }

    /// <summary>
    /// Flips the layout and reloads the Cage scene, whose Start then picks the matching furniture
    /// set.
    /// </summary>
    private void SetDressUpScene()
    {
        DressUpScene = !DressUpScene;
        SceneManager2.instance.Load("Cage");
    }

    /// <summary>
    /// Waits until bannerAdBalance reports success, then runs once per scene instance. When
    /// DiamondShop.BannerDisp is set nothing moves; otherwise each furniture and cat floor gap is
    /// lowered by 100 and its wall limits rebuilt.
    /// </summary>
    private void InitBannerAdBalance()
    {
        if (!bannerAdBalance.success || initBannerAdBalance)
        {
            return;
        }

        // Setting the flag before the BannerDisp check makes both outcomes final, so the -100 is
        // not added again on later frames.
        initBannerAdBalance = true;

        if (DiamondShop.BannerDisp)
        {
            return;
        }

        InitFurnitureBannerAdBalance(bowl);
        InitFurnitureBannerAdBalance(bed);
        InitFurnitureBannerAdBalance(pool);

        InitFurnitureBannerAdBalance(hurdle);
        InitFurnitureBannerAdBalance(toy);
        InitFurnitureBannerAdBalance(slide);
        InitFurnitureBannerAdBalance(wheel);
        InitFurnitureBannerAdBalance(swing);

        for (int i = 0, l = decorationManager.decorationList.Count; i < l; i++)
        {
            if (decorationManager.decorationList[i] == null)
            {
                continue;
            }

            InitFurnitureBannerAdBalance(decorationManager.decorationList[i]);
        }

        for (int i = 0, l = catList.Count; i < l; i++)
        {
            if (catList[i] == null)
            {
                continue;
            }

            InitCatBannerAdBalance(catList[i]);
        }
    }

    private void InitFurnitureBannerAdBalance(FurnitureManager furnitureManager)
    {
        if (furnitureManager == null || furnitureManager.stationaryMove == null)
        {
            return;
        }

        furnitureManager.stationaryMove.WallYUnderGap += WallYUnderCap;
        furnitureManager.stationaryMove.InitWallReset();
    }

    private void InitCatBannerAdBalance(CatManager catManager)
    {
        if (catManager == null)
        {
            return;
        }

        catManager.WallYUnderGap += WallYUnderCap;
        catManager.InitWall();
    }

    /// <summary>
    /// Added to WallYUnderGap, so the floor limit moves down by 100.
    /// </summary>
    private const float WallYUnderCap = -100f;

    public void ChangeHurdleSprite()
    {
        if (hurdle == null)
        {
            return;
        }

        // The hurdle sprite is hidden while a cat is on it; the swing below hides its sprite, roof
        // and cover sprite the same way.
        bool inUse = CheckHurdleCat();

        if (hurdle.itemSprite != null)
        {
            hurdle.itemSprite.alpha = !inUse ? 1 : 0;
        }
    }

    public void ChangeSwingSprite()
    {
        if (swing == null)
        {
            return;
        }
        
        bool inUse = CheckSwingCat();
        if (swing.useHideSprite != null)
        {
            swing.useHideSprite.alpha = !inUse ? 1 : 0; 
        }
        if (swing.itemSprite != null)
        {
            swing.itemSprite.alpha = !inUse ? 1 : 0;
        }
        if (swing.roof != null)
        {
            swing.roof.alpha = !inUse ? 1 : 0;
        }
    }

    public void CheckTrainingLevel()
    {
        // For new users this opens the dress window with either a finish-the-tutorial hint, while
        // the cat tutorial is unfinished or its finger is showing, or the training level needed to
        // unlock.
        if (SaveData.instance.data.newUser == 1)
        {
            if (dressUpWindow != null)
            {
                dressUpWindow.openFlag = true;
            }
            if (dressUpLabel != null)
            {
                if(!CatTutorialFlag || finger.gameObject.activeInHierarchy)
                {
                    dressUpLabel.text = !MainManager.Japanese(false) ? "Let's end the tutorial." : "チュートリアルを\n突破してね！";
                }
                else
                {
                    dressUpLabel.text = !MainManager.Japanese(false) ? "Please training level\n" + DiamondShop.DressUpUnlockLevel + " to unlock." : "育成レベル" + DiamondShop.DressUpUnlockLevel + "で\n解放されるよ！";
                }
            }
        }
    }
    
    public void SetDressLock()
    {
        var level = TrainingLevelManager.ChangeLevelNum();
        
        // Dress-up stays locked below the unlock level, until the cat tutorial is done, or while
        // its finger is still visible.
        bool locked = level < DiamondShop.DressUpUnlockLevel || !CatTutorialFlag || finger.gameObject.activeInHierarchy;
        if (dressUpLock != null)
        {
            dressUpLock.SetActive(locked);
        }
        if (dressGachaLock != null)
        {
            dressGachaLock.SetActive(locked);
        }
    }

    [SerializeField]
    private GameObject dressUpLock;
    [SerializeField]
    private GameObject dressGachaLock;

    [SerializeField]
    private DressUpWindow dressWindow;
    [SerializeField]
    private GameObject dressFinger;
    [SerializeField]
    private GameObject dressItemParentObj;

    [SerializeField]
    private List<GameObject> parentListDress = new List<GameObject>();

    /// <summary>
    /// Dress-up finger positions for steps 0 to 7. Steps 5 and 6 overwrite the position in
    /// SetDressFinger, and SetDressFingerTransform uses step 7 once the tutorial is finished.
    /// </summary>
    private List<Vector3> fingerPosDress = new List<Vector3>
        { 
        new Vector3( -120f, -210f, 0 ),  //着替える
        new Vector3( 100f, -140f, 0 ),  //プレゼントする
        new Vector3( 205f, 175f, 0 ), //閉じる
        new Vector3( 42f, -208, 0 ),    //タブ
        new Vector3( 61f, 318f, 0 ),     //タブ
        new Vector3( 0f, 0f, 0 ), //アイテム
        new Vector3( 0f, 0f, 0 ),
        new Vector3( 207f, 160f, 0 ),
        
    };

    private List<Vector3> fingerRotDress = new List<Vector3>
        { 
        new Vector3( 0, 0, 0 ),
        new Vector3( 0, 0, 0 ),
        new Vector3( 0, 0, 180f ),
        new Vector3( 0, 0, 0 ),
        new Vector3( 0, 0, 180f ),
        new Vector3( 0, 0, 0 ),
        new Vector3( 0, 0, 0 ),
        new Vector3( 0, 0, 180f ),
        
    };

    private const string DressUpTutorialFlagKey = "DressTutorialFlagKey";

    /// <summary>
    /// Last dress-up step shown, saved in PlayerPrefs; -1 means finished, and the default 0 means
    /// not started or at step 0.
    /// </summary>
    public static int DressUpTutorialFlag
    {
        get
        {
            return PlayerPrefs.GetInt(DressUpTutorialFlagKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(DressUpTutorialFlagKey, value);
        }
    }
    /// <summary>
    /// Static, so an active dress tutorial carries over the scene reload between layouts;
    /// SetDressFinger does nothing while it is false.
    /// </summary>
    private static bool DressTutorialActiveFlag;

    /// <summary>
    /// Tab and item found by step 5; step 6 and EndDressTutorial compare against them.
    /// </summary>
    private int dressUpTabNo;
    private int dressUpItemNo;

    private float dressUpTabOffsetX;

    public void InitDressUpTutorial()
    {
        // Skipped when the dress tutorial is finished, the cat tutorial is unfinished, or the
        // cat-tutorial finger is still showing.
        if(DressUpTutorialFlag == -1 || !CatTutorialFlag || finger.gameObject.activeInHierarchy)
        {
            return;
        }

        if(TrainingLevelManager.ChangeLevelNum() >= DiamondShop.DressUpUnlockLevel)
        {
            // With gachaFree at 0 the tutorial starts at step 0; otherwise the dress lists are
            // checked first.
            if(SaveData.instance.data.gachaFree == 0)
            {
                DressTutorialActiveFlag = true;
                SetDressFinger(0);
            }
            else
            {
                // A negative entry in the head, clothes or face list ends the tutorial for good. A
                // missing list stops setup without changing any state.
                for (int i = 0, l = 3; i < l; i++)
                {
                    List<int> dressList = new List<int>();

                    switch (i)
                    {

                        case 0:
                            if(SaveData.instance.headDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.headDressList;
                            break;
                        case 1:
                            if(SaveData.instance.clothesDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.clothesDressList;
                            break;
                        case 2:
                            if (SaveData.instance.faceDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.faceDressList;
                            break;

                        default:
                            break;
                    }

                    bool skipFlag = false;
                    for (int no = 0, allLength = dressList.Count; no < allLength; no++)
                    {
                        if(dressList[no] < 0)
                        {
                            skipFlag = true;
                            break;
                        }
                    }

                    if (skipFlag)
                    {
                        DressUpTutorialFlag = -1;
                        DressTutorialActiveFlag = false;
                        return;
                    }
                }

                // The start step depends on the layout: 4 in the dress-up scene and 3 in the
                // normal cage.
                if (DressUpScene)
                {
                    DressTutorialActiveFlag = true;
                    SetDressFinger(4);
                }
                else
                {
                    DressTutorialActiveFlag = true;
                    SetDressFinger(3);
                }
            }
        }
        else
        {
            DressTutorialActiveFlag = false;
        }
    }

    public void SetDressFinger(string index)
    {
        SetDressFinger(int.Parse(index));
    }

    public void SetDressFinger(int index)
    {
        // Negative steps, an inactive or finished dress tutorial, and an unfinished cat tutorial
        // are all ignored.
        if (index < 0 || !DressTutorialActiveFlag || DressUpTutorialFlag < 0 || !CatTutorialFlag)
        {
            return;
        }

        if (dressFinger != null)
        {
            if(fingerPosDress.Count > index)
            {
                dressFinger.transform.localPosition = fingerPosDress[index];
            }

            if (fingerRotDress.Count > index)
            {
                dressFinger.transform.localEulerAngles = fingerRotDress[index];
            }

            // With the banner layout active, only steps 0 and 3 shift, since they point at the
            // bottom bar.
            if (bannerAdBalance != null && bannerAdBalance.success)
            {
                if (index == 0 || index == 3)
                {
                    dressFinger.transform.localPosition += bannerAdBalance.differencePos;
                }
            }

            if (index == 0)
            {
                // With gachaFree at 1, step 0 redirects: to 7 when a dress item is already in use,
                // otherwise to 4 after putting the finger back under its original parent.
                if (SaveData.instance.data.gachaFree == 1)
                {
                    if (SaveData.instance.GetDressUseNum() > 0)
                    {
                        SetDressFinger(7);
                        return;
                    }
                    else
                    {
                        if (orgFingerParent != null && dressFinger != null)
                        {
                            dressFinger.transform.parent = orgFingerParent;
                        }
                        SetDressFinger(4);

                        return;
                    }
                }
            }
            else if (index == 1)
            {
                // With gachaFree at 1, step 1 skips ahead to 2.
                if (SaveData.instance != null && SaveData.instance.data != null && SaveData.instance.data.gachaFree == 1)
                {
                    SetDressFinger(2);
                    return;

                }
            }
            else if (index == 3)
            {
                // Step 3 goes back to 0 while the saved step is 1 and gachaFree is 0, and jumps to
                // 4 when already in the dress-up scene.
                if (DressUpTutorialFlag == 1 && SaveData.instance.data.gachaFree == 0)
                {
                    SetDressFinger(0);
                    return;
                }

                if (DressUpScene)
                {
                    SetDressFinger(4);
                    return;
                }
            }
            else if (index == 5)
            {
                // Step 5 finds the first tab and item with a non-zero entry, head then clothes
                // then face, and points at that tab; with nothing found it moves to 7.
                bool found = false;
                int no = 0;
                int allLength = 0;

                for (int i = 0, l = 3; i < l; i++)
                {
                    List<int> dressList = new List<int>();
                    switch (i)
                    {
                        case 0:
                            if (SaveData.instance.headDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.headDressList;
                            dressUpTabOffsetX = 110f;
                            break;
                        case 1:
                            if (SaveData.instance.clothesDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.clothesDressList;
                            dressUpTabOffsetX = -130f;
                            break;
                        case 2:
                            if (SaveData.instance.faceDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.faceDressList;
                            dressUpTabOffsetX = 0;
                            break;

                        default:
                            break;
                    }

                    for (no = 0, allLength = dressList.Count; no < allLength; no++)
                    {
                        // Abs makes negative entries count as present too.
                        if (Mathf.Abs(dressList[no]) > 0)
                        {
                            dressUpTabNo = i;
                            dressUpItemNo = no;
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }

                if (!found)
                {
                    SetDressFinger(7);
                    return;
                }

                if (dressFinger != null)
                {
                    if (orgFingerParent != null)
                    {
                        dressFinger.transform.parent = orgFingerParent.transform;
                    }
                    dressFinger.transform.localScale = Vector3.one;
                    // The tab offsets are 110 for head, -130 for clothes and 0 for face, at y -5
                    // under the original parent.
                    dressFinger.transform.localPosition = new Vector3(dressUpTabOffsetX, -5, dressFinger.transform.localPosition.z);
                }
            }
            else if (index == 6)
            {
                // Step 6 needs some non-zero entry; if the open tab matches the one step 5 chose,
                // the finger moves onto the item, and otherwise it returns to step 5.
                bool found = false;
                  
                for (int i = 0, l = 3; i < l; i++)
                {
                    List<int> dressList = new List<int>();
                    switch (i)
                    {
                        case 0:
                            if (SaveData.instance.headDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.headDressList;
                            break;
                        case 1:
                            if (SaveData.instance.clothesDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.clothesDressList;
                            break;
                        case 2:
                            if (SaveData.instance.faceDressList == null)
                            {
                                return;
                            }
                            dressList = SaveData.instance.faceDressList;
                            break;

                        default:
                            break;
                    }

                    for (int no = 0, allLength = dressList.Count; no < allLength; no++)
                    {
                        if (Mathf.Abs(dressList[no]) > 0)
                        {                
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    SetDressFinger(7);
                    return;
                }

                if (dressUpTabNo == (int)dressWindow.baseCategory)
                {
                    if (dressFinger != null)
                    {
                        if (orgFingerParent == null)
                        {
                            // The original parent is remembered the first time so later steps can
                            // move the finger back.
                            orgFingerParent = dressFinger.transform.parent;
                        }

                        dressFinger.transform.parent = dressItemParentObj.transform;
                        dressFinger.transform.localScale = Vector3.one * 0.8f;
                        // Under the item parent, scaled to 0.8, the finger sits 70 above and 10
                        // left of the chosen item.
                        dressFinger.transform.localPosition = dressWindow.dressUpItemList[dressUpItemNo].transform.localPosition + Vector3.up * 70f + Vector3.left * 10f;
                    }
                }
                else
                {
                    if (orgFingerParent != null && dressFinger != null)
                    {
                        dressFinger.transform.parent = orgFingerParent;
                    }
                    SetDressFinger(5);
                    return;
                }
            }

            // The step reached is saved so a later load can tell how far the tutorial got.
            DressUpTutorialFlag = index;
            dressFinger.SetActive(true);
        }
    }

    /// <summary>
    /// Parent the dress finger had before step 6 moved it under the item list; restored by steps 0,
    /// 5, 6 and SetDressFingerTransform.
    /// </summary>
    Transform orgFingerParent;

    /// <summary>
    /// Finishes the tutorial only when the clicked item number matches the item chosen in step 5 on
    /// the same tab. DressUpTutorialFlag must be set to -1 first, because SetDressFingerTransform
    /// acts only in that state.
    /// </summary>
    public void EndDressTutorial(int no)
    {
        if (!DressTutorialActiveFlag || !CatTutorialFlag)
        {
            return;
        }

        if (dressWindow != null && dressWindow.baseCategory == (Cross.Mst.CatData.DressUpTabType)dressUpTabNo &&
            dressWindow.dressUpItemList != null && dressWindow.dressUpItemList.Count > dressUpItemNo && dressWindow.dressUpItemList[dressUpItemNo] != null && dressWindow.dressUpItemList[dressUpItemNo].itemNo == no)
        {
            DressUpTutorialFlag = -1;

            SetDressFingerTransform(7);
        }
    }

    public void SetDressFingerTransform(string index)
    {
        SetDressFingerTransform(int.Parse(index));
    }

    /// <summary>
    /// Used after the tutorial is finished to place the finger from the tables under its original
    /// parent. Step 3 also clears the active flag, which ends further dress-finger updates.
    /// </summary>
    public void SetDressFingerTransform(int index)
    {
        if (DressUpTutorialFlag != -1 || !DressTutorialActiveFlag)
        {
            return;
        }

        if (dressFinger != null)
        {
            if (orgFingerParent)
            {
                dressFinger.transform.parent = orgFingerParent;
            }

            dressFinger.transform.localPosition = fingerPosDress[index];
            dressFinger.transform.localEulerAngles = fingerRotDress[index];
            dressFinger.SetActive(true);

            if (bannerAdBalance != null && bannerAdBalance.success)
            {
                if (index == 0 || index == 3)
                {
                    dressFinger.transform.localPosition += bannerAdBalance.differencePos;
                }
            }
        }

        if (index == 3)
        {
            DressTutorialActiveFlag = false;
        }
    }

    /// <summary>
    /// Hides the dress finger without changing any tutorial state.
    /// </summary>
    public void DressFingerActiveFalse()
    {
        dressFinger.SetActive(false);
    }
}
