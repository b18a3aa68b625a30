/*
 * Builds and runs the animal selection list, which switches between a normal mode for choosing
 * animals in the room and a mix mode for picking two parents to produce a baby. CreateCatIcon lays
 * out one icon per owned or unlockable animal from saved item rows and master data. Open and
 * OpenCoupling reuse the same window with different layouts and close callbacks. Mode switches
 * close the window and count down two frames in Update before reopening. StartCoupling and
 * FinishCoupling write parent state to storage, reload the save caches and roll whether a baby is
 * born and at what scale.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;
using ObveZa.MonoBehaviour.WWW.Json;

public class CatSelectWindow : MonoBehaviour
{
	public CageManager					cageManager = null;
	public Header						header = null;
	public CatIcon						catIconBase = null;
	public List<CatIcon>				catIconList = new List<CatIcon>();
	public MessageWindow				catSelectWindow = null;
	public UISprite						newFilterBuff = null;
	public UIPanel						catDraggablePanel = null;
	public GameObject					dragFillter = null;
	public GameObject					catOverBackButton = null;
	public GameObject					babyButton = null;
	public GameObject					babyBackButton = null;
	public BuyDiamondButton				button = null;
	public Cross.Android.BillingControllerCustom	catBuyButton = null;
	public GameObject					catBuyButtonObject = null;
	public UILabel						valueLabel = null;
	public GameObject					selectButtonObject = null;
	public UILabel						selectButtonLabel = null;
	public UILabel						titleLabel = null;
	public UILabel						desLabel = null;
	public UILabel						menuCouplingTitle = null;
	public UILabel						menuCouplingDes = null;
	public UILabel						menuCouplingUpperLimit = null;
	public UILabel						menuAchieveTitle = null;
	public UILabel						menuAchieveDes = null;
	public UILabel						menuCatSelectTitle = null;
	public UILabel						menuCatSelectDes = null;
	public UILabel						menuCatMaxUpTitle = null;
	public UILabel						menuCatMaxUpDes = null;
	public UILabel						menuHelpTitle = null;
	public UILabel						menuHelpDes = null;
	public CouplingCheckWindow			couplingCheckWindow = null;
	public GameObject					couplingButton = null;
	public UILabel						couplingLabel = null;
	public bool							couplingFlag = false;
	public GameObject					coupleInfo = null;
	public GameObject					catLeftObject = null;
	public GameObject					catRightObject = null;
	public CatManager					catLeftIcon = null;
	public CatManager					catRightIcon = null;
	public UILabel						catLeftName = null;
	public UILabel						catRightName = null;
	/// <summary>
	/// The two mix slots: index 0 feeds the left preview and index 1 the right, and the mix button
	/// only appears when both are filled.
	/// </summary>
	public CatIcon[]					couplingCatList = new CatIcon[2];
	/// <summary>
	/// Runs from 0 up to heartTime and wraps, driving the sine pulse stored in heartScale.
	/// </summary>
	public float						heartTimer = 0.0f;
	public float 						heartTime = 4.0f;
	public Vector3						heartScale = new Vector3(0.0f, 0.0f, 0.0f);
	public float 						sclAmplitude = 0.1f;
	/// <summary>
	/// Captured in CreateCatIcon so Open can restore the list's clip region after OpenCoupling
	/// shrinks it.
	/// </summary>
	private Vector4						defaultClipRange = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Set in Start and consumed by the first Update, so the reopen check below runs once per
	/// instance.
	/// </summary>
	private bool						catselectOpenInit = false;
	/// <summary>
	/// Static, so it survives the scene reload in ReloadScene and tells the next instance to reopen
	/// the list.
	/// </summary>
	public static bool					CatSelectOpenFlag = false;
	/// <summary>
	/// True while the normal layout is applied; guards against applying the 150-unit shift twice in
	/// either direction.
	/// </summary>
	private bool						normalOpen = true;
	private Vector3						pos = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3						scl = new Vector3(0.0f, 0.0f, 0.0f);
	private float						specialDistance = 150.0f;
	public bool							couplingEnd = false;
	/// <summary>
	/// Frame countdown set to 2 by OpenCouplingReserve; the mode opens on the second Update after
	/// that.
	/// </summary>
	private int							openCouplingReserve = 0;
	private int							openNormalReserve = 0;
	public bool							born = false;
	/// <summary>
	/// FinishCoupling raises the baby scale of these animal numbers to at least
	/// SpecialBabyCatScaleMin.
	/// </summary>
	private readonly List<int>			smallCatNoList = new List<int>(new int[]{5, 10, 22, 25, 26, 31, 33, 36});//ベビーの通常より小さいサイズの猫
	public BuyDiamondButton				diamondButton;
	[SerializeField]
	private UILabel						diamondValueLavel;

	private const int					DesLimit = 3;//この回数だけ「長押しで名前を出せる」メッセージが表示される
	private const string				CatSelectDesKey = "CatSelectDesKey";
	/// <summary>
	/// The getter stays true while the stored counter is below DesLimit. Setting true adds one,
	/// capped at DesLimit, and setting false does nothing, so the counter only ever grows.
	/// </summary>
	public static bool					CatSelectDesFlag
	{
		get { return (PlayerPrefs.GetInt(CatSelectDesKey, 0) < DesLimit); }
		set {
			if(value)
			{
				int num = PlayerPrefs.GetInt(CatSelectDesKey, 0);
				if(num < DesLimit)
				{
					num += 1;
					PlayerPrefs.SetInt(CatSelectDesKey, num);
				}
			}
		}
	}

	/// <summary>
	/// Passed to header.CheckLevel to gate every entry into mix mode.
	/// </summary>
	public const int					MixOkLevel = 3;
	/// <summary>
	/// Icons fill a grid Row columns wide, with DistanceX and DistanceY as the spacing.
	/// </summary>
	private const int					Row = 3;
	private const int					ScaleX = 100;
	private const int					ScaleY = 100;
	private const float					DistanceX = 130.0f;
	private const float					DistanceY = 130.0f;
	/// <summary>
	/// Baby scales are BabyCatScaleMin plus 0 to 4 steps of BabyCatScaleDistance, which gives 0.5,
	/// 0.6, 0.7, 0.8 or 0.9.
	/// </summary>
	private const float					BabyCatScaleMin = 0.5f;
	private const float					BabyCatScaleDistance = 0.1f;
	private const int					BabyCatScaleMaxNum = 5;
	private const float					SpecialBabyCatScaleMin = 0.8f;//ナメクジ、猫の６倍などのサイズ

	/// <summary>
	/// Values compared with an item row's use_flag and mirrored on CatIcon.useFlag to mark normal,
	/// tutorial, mixing, mix-finished and hidden animals.
	/// </summary>
	private const int					UseFlag_DispNormal = -1;
	private const int					UseFlag_TutorialKeep = -2;
	private const int					UseFlag_Coupling = -3;
	private const int					UseFlag_CouplingFinish = -4;
	private const int					UseFlag_Hidden = -5;
	/// <summary>
	/// Stage condition used to fetch the master rows of animals that can only come from mixing.
	/// </summary>
	private const int					COUPLING_BASIC_NUMBER = -3;

	/// <summary>
	/// One candidate in the new-animal draw; percentage is read as chance per thousand, so 50 means
	/// 5%.
	/// </summary>
	public class MixCat
	{
		public int						catNo;
		public int						percentage;

		public MixCat(int catNo, int percentage)
		{
			this.catNo = catNo;
			this.percentage = percentage;
		}
	}

	private void Awake()
	{

	}

	/// <summary>
	/// Icons are built here, before the first Update can call Open.
	/// </summary>
	void Start ()
	{
		catselectOpenInit = true;
		CreateCatIcon();
	}


	void Update()
	{
		if(catselectOpenInit)
		{
			catselectOpenInit = false;
			if(CatSelectOpenFlag)
			{
				CatSelectOpenFlag = false;
				// Reopens after ReloadScene only when both the help flag and the tutorial flag
				// allow it.
				if(cageManager.catHelpManager.HelpFlag && CageManager.CatTutorialFlag)
				{
					Open();
				}
			}
		}

		heartTimer += Time.deltaTime;
		// A sine with period heartTime and peak sclAmplitude; at heartTimer 1 with heartTime 4 it
		// gives sin(π/2) × 0.1, so 0.1 on each axis.
		heartScale = Vector3.one * (float)System.Math.Sin(heartTimer / heartTime * 2.0f * System.Math.PI) * sclAmplitude;
		if(heartTimer >= heartTime)
		{
			heartTimer -= heartTime;
		}
		couplingButton.SetActive(couplingCatList[0] != null && couplingCatList[1] != null && couplingFlag);
		couplingLabel.text = !MainManager.instance.GetLanguageIsJapanese(true) ? "OK" : "ミックス";

		bool openFlag = false;
		// Each pending reopen ticks down once per frame. The filter overlay stays visible while
		// the window's own filter is inactive, covering the gap between close and reopen.
		if(openCouplingReserve > 0)
		{
			openCouplingReserve--;
			if(openCouplingReserve <= 0)
			{
				openCouplingReserve = 0;
				OpenCoupling();
			}
			if(catSelectWindow.fillter != null)
			{
				openFlag = !catSelectWindow.fillter.activeSelf;
			}
		}

		if(openNormalReserve > 0)
		{
			openNormalReserve--;
			if(openNormalReserve <= 0)
			{
				openNormalReserve = 0;
				Open();
			}
			if(catSelectWindow.fillter != null)
			{
				openFlag = !catSelectWindow.fillter.activeSelf;
			}
		}

		if(newFilterBuff != null)
		{
			newFilterBuff.gameObject.SetActive(openFlag);
		}

		// Menu texts are refreshed every frame while the menu is open, so a language change shows
		// up at once.
		if(cageManager.menuWindow.openFlag)
		{
			if(menuCouplingDes != null)
			{
				menuCouplingDes.text = !MainManager.Japanese(false) ? "Combining two animalss will produce a puppy!" : "どうぶつを組み合わせると\nこどもが生まれるよ！";
			}
			if(menuCouplingUpperLimit != null)
			{
				// Shown as current baby count over current baby capacity, for example 4/10.
				menuCouplingUpperLimit.text = SaveData.instance.GetBabyCatNum() + "/" + SaveData.instance.data.babyCatCapacityCurrent;
			}
			if(menuCouplingTitle)
			{
				menuCouplingTitle.text = !MainManager.Japanese(false) ? "Mix" : "ミックス";
			}
			if(menuAchieveTitle != null)
			{
				menuAchieveTitle.text = !MainManager.Japanese(false) ? "Let's do it!" : "やってみよう！";
			}
			if(menuAchieveDes != null)
			{
				menuAchieveDes.text = !MainManager.Japanese(false) ? "Clear the mission and you can get presents♪" : "課題をクリアすると\nプレゼントが貰えます♪";
			}
			if(menuCatSelectTitle != null)
			{
				menuCatSelectTitle.text = !MainManager.Japanese(false) ? "animals list" : "どうぶつ一覧";
			}
			if(menuCatSelectDes != null)
			{
				menuCatSelectDes.text = !MainManager.Japanese(false) ? "Choose the animals and you can change its name." : "お部屋のどうぶつ選択、\n名前の変更などができます。";
			}
			if(menuCatMaxUpTitle != null)
			{
				menuCatMaxUpTitle.text = !MainManager.Japanese(false) ? "Limit up" : "上限数UP";
			}
			if(menuCatMaxUpDes != null)
			{
				menuCatMaxUpDes.text = !MainManager.Japanese(false) ? "Let's increase animalss ! Make room be more lively♪" : "どうぶつを増やす！\nお部屋をにぎやかに♪";
			}
			if(menuHelpTitle != null)
			{
				menuHelpTitle.text = !MainManager.Japanese(false) ? "Help" : "ヘルプ";
			}
			if(menuHelpDes != null)
			{
				menuHelpDes.text = !MainManager.Japanese(false) ? "Can see how to play and take care animalss." : "お世話の仕方、操作方法を\n見る事ができます。";
			}
		}

		// Runs last each frame and returns early while the buy button object is hidden.
		UpdateDiamondButton();
	}

	/// <summary>
	/// Walks animal numbers 1 to CatMax. Each owned item row with a matching item_id gets its own
	/// icon, so a number owned several times yields several icons. A number with no row gets one
	/// locked icon, subject to the master data filter.
	/// </summary>
	public void CreateCatIcon()
	{
		couplingCatList = new CatIcon[2];



		// Read before any mode switch, so it holds the normal layout's clip region.
		defaultClipRange = catDraggablePanel.baseClipRegion;
		catIconList.Clear();

		CatIcon copy = null;
		float iconStartX = -DistanceX;
		float iconStartY = catIconBase.transform.localPosition.y;
		//サイズを変える処理
		float magni = ScaleY / (float)catIconBase.iconSprite.width;
		catIconBase.transform.localScale *= magni;
		// The template must be active while copies take its position; it is hidden again after the
		// loop.
		catIconBase.gameObject.SetActive(true);//カメラの移動を考慮しtrueでpositionを正しく取る
		//所持フラグのリストを作成
		List<Tbl_User_Item> tbl_userCatItemList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);

		Tbl_User_Item tbl_cat = null;
		bool openFlag = false;
		for(int i=0, max=CatManager.CatMax; i<max; i++)
		{
			openFlag = false;
			tbl_cat = null;
			for(int j=0, max2=tbl_userCatItemList.Count; j<max2; j++)
			{
				if(tbl_userCatItemList[j] == null)
				{
					continue;
				}
				if(tbl_userCatItemList[j].item_id == i+1)
				{
					tbl_cat = tbl_userCatItemList[j];
					openFlag = true;
					CheckAddCatIconList(copy, tbl_cat, i+1, true, iconStartX, iconStartY);
				}
			}
			if(!openFlag)
			{
				CheckAddCatIconList(copy, null, i+1, false, iconStartX, iconStartY);
			}
		}
		catIconBase.gameObject.SetActive(false);
	}

	/// <summary>
	/// copy arrives as null and is always replaced by a new instance. Returns without adding an
	/// icon for rows marked hidden, and for unowned animals whose master stage_no is -1.
	/// </summary>
	private void CheckAddCatIconList(CatIcon copy, Tbl_User_Item tbl_cat, int catNo, bool openFlag, float iconStartX, float iconStartY)
	{

		bool showFlag = true;
		int stageNo = -1;

		Mst_Cat tmpMst = null;
		if(tbl_cat != null && tbl_cat.use_flag == UseFlag_Hidden)
		{
			return;
		}
		// Linear search of master rows by id; when none matches, showFlag stays true and tmpMst
		// stays null.
		for(int i=0, max=SaveData.instance.mst_catList.Count; i<max; i++)
		{
			if(SaveData.instance.mst_catList[i].id == catNo)
			{
				if(SaveData.instance.mst_catList[i].stage_no == -1 && !openFlag)
				{
					showFlag = false;
				}
				else
				{
					showFlag = true;
				}
				stageNo = SaveData.instance.mst_catList[i].stage_no;
				tmpMst = SaveData.instance.mst_catList[i];
				break;
			}
		}

		//上記に一致する条件でフィルターされなかったらそのままリターン
		if(!showFlag)
		{
			return;
		}

		// Copies share the template's parent, scale and rotation, so only position and cat state
		// differ.
		copy = (CatIcon)Instantiate(catIconBase);
		copy.transform.name = "CatIcon" + catNo;

		//状態のコピー
		copy.transform.parent = catIconBase.transform.parent;
		copy.transform.localScale = catIconBase.transform.localScale;
		copy.transform.localEulerAngles = catIconBase.transform.localEulerAngles;

		//位置の調整
		pos = catIconBase.transform.localPosition;
		// Position comes from how many icons already exist: the fifth icon (count 4) lands at
		// column 1 and row 1, so x is -130 + 130 = 0 and y is 130 below the start.
		pos.x = iconStartX + DistanceX * (catIconList.Count % Row);
		pos.y = iconStartY - DistanceY * (catIconList.Count / Row);
		copy.transform.localPosition = pos;

		//猫の状態
		copy.catManager.catNo = catNo;
		copy.catManager.iconFlag = true;
		copy.nameLabel.text = string.Empty;
		if(openFlag)
		{
			// state03 is used as the identity number, and state04 as the size in percent, so 50
			// becomes scale 0.5.
			copy.catManager.identityNo = tbl_cat.state03;
			copy.transform.name += "_" + copy.catManager.identityNo;
			if(tbl_cat.state04 > 0)
			{
				copy.catManager.scale = tbl_cat.state04 / 100.0f;
			}
			copy.useFlag = tbl_cat.use_flag;
			// Animals kept for the tutorial are shown as ordinary ones.
			if (copy.useFlag == UseFlag_TutorialKeep)
			{
				copy.useFlag = UseFlag_DispNormal;
			}
			copy.nameLabel.text = tbl_cat.name;
			// A nonzero size below 100 percent marks a baby and shows the baby badge.
			if(tbl_cat.state04 != 0 && tbl_cat.state04 < 100)
			{
				copy.babySprite.gameObject.SetActive(true);
			}
			if(CatManager.CheckLoveMax(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, tmpMst.need_stroke, tmpMst.need_eat))
			{
				copy.loveSprite.gameObject.SetActive(true);
			}
			copy.item = tbl_cat;
			copy.mstCat = tmpMst;
		}
		else
		{
			// Locked icons draw a black silhouette with identity 0 at full scale, and no item row
			// is attached.
			copy.catManager.identityNo = 0;
			copy.catManager.scale = 1.0f;

			copy.iconSprite.color = Color.black;
			copy.lockSprite.gameObject.SetActive(true);
			copy.mstCat = tmpMst;
		}

		copy.gameObject.SetActive(true);
		catIconList.Add(copy);
	}

	/// <summary>
	/// Check marks are turned on for animals active in the cage. Icons of mixing animals then swap
	/// the check for a heart, and every name label follows the name display setting.
	/// </summary>
	public void SetCheckMark()
	{
		CatIcon catIcon = null;
		// Every one of the CreateCatMax cage slots is checked.
		for(int i=0; i<CageManager.CreateCatMax; i++)
		{
			if(cageManager.catList[i].gameObject.activeSelf)
			{
				catIcon = GetCatIcon(cageManager.catList[i].catNo, cageManager.catList[i].identityNo);
				if(catIcon != null)
				{
					catIcon.checkSprite.gameObject.SetActive(true);
				}
			}
		}
		//カップリング時の表示
		for(int i=0, max=catIconList.Count; i<max; i++)
		{
			if(catIconList[i] == null)
			{
				continue;
			}
			// Runs after the check pass, so a mixing animal that is also in the cage ends up with
			// the heart and no check.
			if(catIconList[i].useFlag == UseFlag_Coupling || catIconList[i].useFlag == UseFlag_CouplingFinish)
			{
				catIconList[i].checkSprite.gameObject.SetActive(false);
				catIconList[i].heartSprite.gameObject.SetActive(true);
			}
		}

		bool dispName = Setting.SettingNameDispFlag;
		for(int i=0; i<catIconList.Count; i++)
		{
			catIconList[i].nameLabel.gameObject.SetActive(dispName);
		}

	}

	//購入して手に入ったタイミング、
	public void SetUseFlag(int catNo)
	{
		// A negative catNo reports a connection error and leaves all icons as they are.
		catOverBackButton.SetActive(true);
		if(catNo < 0)
		{
			cageManager.catOverWindow.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "Connection Error." : "通信が失敗してるよ。";
			return;
		}
		else
		{
			cageManager.catOverWindow.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "Get new animalss!" : "どうぶつゲットしたよ。";
		}

		// Stops at the first icon that passes both tests, giving it normal display and a white
		// tint in place of the locked black.
		for(int i=0, max=catIconList.Count; i<max; i++)
		{
			if(catIconList[i].catManager.catNo != catNo)
			{
				continue;
			}
			for(int j=0, max2=SaveData.instance.tbl_user_catList.Count; j<max2; j++)
			{
				if(SaveData.instance.tbl_user_catList[j].item_id == i+1)
				{
					catIconList[i].useFlag = UseFlag_DispNormal;
					catIconList[i].iconSprite.color = Color.white;
					return;
				}
			}
		}
	}



	/// <summary>
	/// Returns the first icon matching both the animal number and the identity, or null when none
	/// does.
	/// </summary>
	public CatIcon GetCatIcon(int catNo, int identityNo)
	{
		for(int i=0, max=catIconList.Count; i<max; i++)
		{
			if(catIconList[i].catManager.catNo == catNo && catIconList[i].catManager.identityNo == identityNo)
			{
				return catIconList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Close callbacks are cleared first so that only the cage's CheckCatDisp runs when this window
	/// closes, dropping any mode-switch callbacks still registered.
	/// </summary>
	public void Open()
	{
		catSelectWindow.closeFinishMethodList.Clear();
		catSelectWindow.closeFinishMethodList.Add(new CallMethod(cageManager.gameObject, "CheckCatDisp"));
		babyButton.SetActive(true && CageManager.CatTutorialFlag);
		babyBackButton.SetActive(false);

		// Undoes OpenCoupling's layout: restores the saved clip region, moves the drag filter up
		// 75 and makes it 150 taller.
		if(!normalOpen)
		{
			normalOpen = true;

			catDraggablePanel.baseClipRegion = defaultClipRange;
			catDraggablePanel.clipOffset = Vector3.zero;
			catDraggablePanel.transform.localPosition = Vector3.zero;
			pos = dragFillter.transform.localPosition;
			pos.y += (specialDistance / 2.0f);
			dragFillter.transform.localPosition = pos;
			pos = dragFillter.transform.localScale;
			pos.y += specialDistance;
			dragFillter.transform.localScale = pos;
		}

		// Leaves mix mode and empties both slots, hiding the hearts on the icons they held.
		SetCouplingFlag(false);
		titleLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "animals Select" : "どうぶつ選択";
		// The long-press hint shows only until the counter behind CatSelectDesFlag reaches
		// DesLimit.
		if(CatSelectDesFlag)
		{
			desLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "Long press to appear \nname input screen" : "どうぶつ長押しで名前をつけよう！";
			desLabel.gameObject.SetActive(true);
		}
		else
		{
			desLabel.gameObject.SetActive(false);
		}
		coupleInfo.SetActive(false);

		SetCheckMark();
		catSelectWindow.Open();
	}

	//通常状態から遷移する時のみ
	private void CloseNormalAndOpenCoupling()
	{
		// Switches only when the level check passes and baby capacity is not full.
		// OpenCouplingReserve runs after the close finishes and opens mix mode two frames later.
		if(header.CheckLevel(MixOkLevel, true) && !CheckBabyCapacity())
		{
			catSelectWindow.closeFinishMethodList.Add(new CallMethod(gameObject, "OpenCouplingReserve"));
			catSelectWindow.Close();
		}
	}

	//カップリング状態から遷移する時のみ
	private void CloseCouplingAndOpenNormal()
	{
		// Same close-then-reserve pattern, reopening the normal list.
		catSelectWindow.closeFinishMethodList.Add(new CallMethod(gameObject, "OpenNormalReserve"));
		catSelectWindow.Close();
	}

	/// <summary>
	/// When a pair is already mixing or finished, the check window is shown with false as its last
	/// argument in place of the selection list.
	/// </summary>
	public void OpenCoupling()
	{
		if(!header.CheckLevel(MixOkLevel, true))
		{
			return;
		}
		catSelectWindow.closeFinishMethodList.Clear();
		catSelectWindow.closeFinishMethodList.Add(new CallMethod(cageManager.gameObject, "CheckCatDisp"));
		babyButton.SetActive(false);
		babyBackButton.SetActive(true && CageManager.CatTutorialFlag);

		if(CheckCoupling())
		{
			couplingCheckWindow.Open(couplingCatList[0].catManager.catNo, couplingCatList[0].catManager.identityNo, couplingCatList[0].catManager.scale, couplingCatList[1].catManager.catNo, couplingCatList[1].catManager.identityNo, couplingCatList[1].catManager.scale, false);
		}
		else
		{
			// A full baby capacity stops here after CheckBabyCapacity shows either the limit
			// message or the buy window.
			if(CheckBabyCapacity())
			{
				return;
			}
			if(normalOpen)
			{
				normalOpen = false;

				// NGUI clip region is centre x, centre y, width, height; the centre rises 75, the
				// height drops 150 and the panel moves down 150, making room for the parent
				// previews above.
				Vector4 tmpVec4 = defaultClipRange;
				tmpVec4.y += (specialDistance / 2.0f);
				tmpVec4.w -= specialDistance;
				catDraggablePanel.baseClipRegion = tmpVec4;
				catDraggablePanel.clipOffset = Vector3.zero;
				catDraggablePanel.transform.localPosition = Vector3.down * specialDistance;
				pos = dragFillter.transform.localPosition;
				pos.y -= (specialDistance / 2.0f);
				dragFillter.transform.localPosition = pos;
				pos = dragFillter.transform.localScale;
				pos.y -= specialDistance;
				dragFillter.transform.localScale = pos;
			}


			// Slots are emptied again here, so slots left partly filled by CheckCoupling start
			// clear.
			SetCouplingFlag(true);
			titleLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "animals Select" : "どうぶつ選択";
			desLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ? "Please choose a animals to be mix" : "ミックスさせるどうぶつを選んでね";
			desLabel.gameObject.SetActive(true);
			coupleInfo.SetActive(true);
			catLeftObject.SetActive(couplingCatList[0] != null);
			catRightObject.SetActive(couplingCatList[1] != null);
			SetCheckMark();
			catSelectWindow.Open();
		}
	}

	/// <summary>
	/// Returns true and shows UI when the baby count is at or above capacity. At 30 or more babies
	/// only a message appears; below that the baby capacity purchase window opens.
	/// </summary>
	private bool CheckBabyCapacity()
	{
		int babyCatNum = SaveData.instance.GetBabyCatNum();
		if(babyCatNum >= SaveData.instance.data.babyCatCapacityCurrent)
		{
			if(babyCatNum >= 30)
			{
				cageManager.BabyCatMaxOpenDescription(!MainManager.instance.GetLanguageIsJapanese(false) ? "Infant is full!" : "こどもがいっぱいです。\nこれ以上拡張出来ません。");
			}
			else
			{
				button.itemType = BuyDiamondButton.ItemType.BabyCapacity;
				button.OpenBuyWindow();
			}
			return true;
		}
		return false;
	}

	//カップリング中からカップリング終了中の猫を検索しリストにいれる
	public bool CheckCoupling()
	{
		// couplingEnd is reset here and set again if any pair member has finished mixing.
		bool inCoupling = false;

		couplingEnd = false;
		for(int i=0, max=catIconList.Count; i<max; i++)
		{
			if(catIconList[i] == null)
			{
				continue;
			}
			if(catIconList[i].useFlag == UseFlag_Coupling)
			{
				inCoupling = true;
				AddCouplingCatArray(catIconList[i]);
			}
			else if(catIconList[i].useFlag == UseFlag_CouplingFinish)
			{
				inCoupling = true;
				couplingEnd = true;
				AddCouplingCatArray(catIconList[i]);
			}
		}

		// Both slots must end up filled; a single mixing icon still counts as not coupling.
		return inCoupling && couplingCatList != null && couplingCatList[0] != null && couplingCatList[1] != null;
	}

	/// <summary>
	/// Fills the first empty slot and shows its preview. When both slots are taken the icon is
	/// ignored.
	/// </summary>
	public void AddCouplingCatArray(CatIcon catIcon)
	{
		for(int i=0, max=couplingCatList.Length; i<max; i++)
		{
			if(couplingCatList[i] == null)
			{
				couplingCatList[i] = catIcon;

				if(i == 0)
				{
					catLeftObject.SetActive(true);
					catLeftIcon.catNo = catIcon.catManager.catNo;
					catLeftIcon.scale = catIcon.catManager.scale;
					catLeftIcon.InitOnEnable();
					catLeftName.text = catIcon.nameLabel.text;
				}
				else
				{
					catRightObject.SetActive(true);
					catRightIcon.catNo = catIcon.catManager.catNo;
					catRightIcon.scale = catIcon.catManager.scale;
					catRightIcon.InitOnEnable();
					catRightName.text = catIcon.nameLabel.text;
				}

				break;
			}
		}
	}

	/// <summary>
	/// Clears only the slot holding this icon, so slot 1 can stay filled while slot 0 is empty; the
	/// next Add then goes into slot 0.
	/// </summary>
	public void RemoveCouplingCatArray(CatIcon catIcon)
	{
		for(int i=0, max=couplingCatList.Length; i<max; i++)
		{
			if(couplingCatList[i] == null)
			{
				continue;
			}

			if(couplingCatList[i] == catIcon)
			{
				couplingCatList[i] = null;

				if(i == 0)
				{
					catLeftObject.SetActive(false);
				}
				else
				{
					catRightObject.SetActive(false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Also empties both slots, so every mode change starts with no parents chosen.
	/// </summary>
	private void SetCouplingFlag(bool couplingFlag)
	{
		this.couplingFlag = couplingFlag;
		for(int i=0, max=couplingCatList.Length; i<max; i++)
		{
			if(couplingCatList[i] == null)
			{
				continue;
			}
			couplingCatList[i].heartSprite.gameObject.SetActive(false);
		}
		couplingCatList[0] = null;
		couplingCatList[1] = null;
	}

	/// <summary>
	/// Needs both slots filled; opens the check window with true as its last argument.
	/// </summary>
	private void OpenCouplingDes()
	{
		if(couplingCatList == null || couplingCatList[0] == null || couplingCatList[1] == null)
		{
			return;
		}

		couplingCheckWindow.Open(couplingCatList[0].catManager.catNo, couplingCatList[0].catManager.identityNo, couplingCatList[0].catManager.scale, couplingCatList[1].catManager.catNo, couplingCatList[1].catManager.identityNo, couplingCatList[1].catManager.scale, true);
	}

	/// <summary>
	/// Runs after the pair is confirmed. Each parent is written to storage as mixing for
	/// SaveData.CouplingTime, the save caches are reloaded, parents are taken out of the cage, and
	/// both windows close.
	/// </summary>
	private void StartCoupling()
	{
		couplingCheckWindow.SaveMagni();

		for(int i=0, max=couplingCatList.Length; i<max; i++)
		{
			if(couplingCatList[i] == null)
			{
				continue;
			}
			// Storage is updated before the icon flag, so the reloads below read the mixing state.
			SaveData.instance.oRMAccess.UpdateRestTime(ORMAccess.CategoryType.Cat, couplingCatList[i].catManager.catNo, couplingCatList[i].catManager.identityNo, SaveData.CouplingTime, ORMAccess.UseFlagType.Coupling);
			couplingCatList[i].useFlag = UseFlag_Coupling;
		}

		SaveData.instance.LoadUserCat();
		SaveData.instance.LoadCouplingCat();

		CatIcon tmpCatIcon = null;
		// Each cage animal whose icon is now mixing is hidden and removed from the cage count.
		for(int i=0; i<CageManager.CreateCatMax; i++)
		{
			if(cageManager.catList[i].gameObject.activeSelf)
			{
				tmpCatIcon = GetCatIcon(cageManager.catList[i].catNo, cageManager.catList[i].identityNo);
				if(tmpCatIcon != null && tmpCatIcon.useFlag == UseFlag_Coupling)
				{
					cageManager.catList[i].gameObject.SetActive(false);
					CageManager.catNum--;
				}
			}
		}

		// Once the check window has closed, mix mode reopens through the two-frame reserve and
		// shows the waiting pair.
		couplingCheckWindow.window.closeFinishMethodList.Add(new CallMethod(gameObject, "OpenCouplingReserve"));
		couplingCheckWindow.window.Close();
		catSelectWindow.Close();

		// Reports both parent numbers, the coupling time and the birth percent; the request is
		// sent by Start.
		JsonOperation couplingStartNotify = JsonManager.Create(
			"http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserAction",
			"device_id",Global.deviceId,
			"action_state01",couplingCatList[0].catManager.catNo.ToString(),
			"action_state02",couplingCatList[1].catManager.catNo.ToString(),
			"user_state01", SaveData.instance.data.couplingTime.ToString(),
			"user_state02", SaveData.instance.data.bornPercent.ToString(),
			"action_category", "100",
			"app_ver","1");
		couplingStartNotify.Start();
	}

	/// <summary>
	/// Both reserve setters use a two-frame delay and update the overlay at once, so it covers the
	/// wait.
	/// </summary>
	private void OpenCouplingReserve()
	{
		openCouplingReserve = 2;
		SetNewFilterBuff();
	}

	private void OpenNormalReserve()
	{
		openNormalReserve = 2;
		SetNewFilterBuff();
	}

	private void SetNewFilterBuff()
	{
		if(newFilterBuff != null && catSelectWindow.fillter != null)
		{
			newFilterBuff.gameObject.SetActive(!catSelectWindow.fillter.activeSelf);
		}
	}

	//こどもが既に居たら、それ以後の生まれる確率は飛ばす・・・
	private int CheckNewCat()
	{
		// Draws at most one mix-only animal. Candidates are tried in master order, and the first
		// that wins its roll is returned; -1 means none won.
		List<Tbl_User_Item> tbl_userCatItemList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);

		bool oldFlag = false;

		List<Mst_Cat> mstCatList = SaveData.instance.oRMAccessMst.GetMstCatStageConditionAll(COUPLING_BASIC_NUMBER);//ミックス猫縛りの抽選リスト
		List<MixCat> mixCatList = new List<MixCat>();
		for(int i=0, max=mstCatList.Count; i<max; i++)
		{
			if(mstCatList[i] == null)
			{
				continue;
			}
			mixCatList.Add(new MixCat(mstCatList[i].id, mstCatList[i].condition_patterns1));
		}

		for(int i=0, max=mixCatList.Count; i<max; i++)
		{
			if(mixCatList[i] == null)
			{
				continue;
			}

			oldFlag = false;
			for(int j=0, max2=tbl_userCatItemList.Count; j<max2; j++)
			{
				if(tbl_userCatItemList[j] == null)
				{
					continue;
				}

				if(mixCatList[i].catNo == tbl_userCatItemList[j].item_id)
				{
					// A row with size 0 or at least 100 percent counts as an adult, and owning one
					// skips that candidate. Owning only a baby of it still allows the draw.
					if(tbl_userCatItemList[j].state04 == 0 || tbl_userCatItemList[j].state04 >= 100)
					{
						oldFlag = true;
						break;
					}
				}
			}
			//ベビーキャットがいないときのみ実行
			if(!oldFlag)
			{
				// Range(0, 1000) yields 0 to 999, so a percentage of 50 wins 50 times in 1000.
				if(UnityEngine.Random.Range(0, 1000) < mixCatList[i].percentage)
				{
					return mixCatList[i].catNo;
				}
			}
		}

		return -1;
	}

	private void FinishCoupling()
	{
		// Range(0, 100) yields 0 to 99, so a bornPercent of 70 gives a birth 70 times in 100.
		born = (SaveData.instance.data.bornPercent > UnityEngine.Random.Range(0, 100));
		int tmpNextCatNo = -1;
		bool tmpFlag = false;
		int tmpIdentity = -1;
		float tmpScale = 0.0f;
		if(born)
		{
			//新規猫がいたらその猫を
			//ベビキャットがいなかったら
			//前の猫のいずれかを抽選で出す
			
			tmpNextCatNo = CheckNewCat();
			tmpFlag = (tmpNextCatNo != -1);
			if(tmpFlag)
			{
				tmpScale = 1.0f;
			}
			else
			{
				// Without a new animal, the baby copies one parent, each with equal odds.
				tmpScale = BabyCatScaleMin + (UnityEngine.Random.Range(0, BabyCatScaleMaxNum) * BabyCatScaleDistance);

				if(UnityEngine.Random.Range(0, 2) == 0)
				{
					tmpNextCatNo = couplingCatList[0].catManager.catNo;
				}
				else
				{
					tmpNextCatNo = couplingCatList[1].catManager.catNo;
				}
			}
			
			// Any number outside 1 to CatMax, including -1, becomes animal 1.
			if(tmpNextCatNo <= 0 || tmpNextCatNo > CatManager.CatMax)
			{
				tmpNextCatNo = 1;
			}
			// This identity decides the final scale and replaces the scale chosen above: 0 gives
			// full size, anything else a random baby size.
			tmpIdentity = MainManager.instance.GetIdentityNo(ORMAccess.CategoryType.Cat, tmpNextCatNo);
			tmpFlag = (tmpIdentity == 0);
			if(tmpFlag)
			{
				tmpScale = 1.0f;
			}
			else
			{
				tmpScale = BabyCatScaleMin + (UnityEngine.Random.Range(0, BabyCatScaleMaxNum) * BabyCatScaleDistance);
			}

			// Listed animals get at least 0.8, so a roll of 0.6 for animal 5 becomes 0.8.
			for(int i=0, max=smallCatNoList.Count; i<max; i++)
			{
				if(tmpNextCatNo == smallCatNoList[i])
				{
					if(tmpScale < SpecialBabyCatScaleMin)
					{
						tmpScale = SpecialBabyCatScaleMin;
					}
					break;
				}
			}

			// Grants the animal with its scale in whole percent, roughly 70 for a scale of 0.7.
			BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Cat, tmpNextCatNo, 1, (int)(tmpScale * 100.0f), false);
		}

		// Called even when no baby is born; the animation then gets -1 for the animal and identity
		// and 0 for the scale.
		couplingCheckWindow.StartBabyAnimation(tmpNextCatNo, tmpIdentity, tmpScale, couplingCatList[0], couplingCatList[1], tmpFlag, born);

		for(int i=0, max=couplingCatList.Length; i<max; i++)
		{
			if(couplingCatList[i] == null)
			{
				continue;
			}
			SaveData.instance.oRMAccess.UpdateRestTime(ORMAccess.CategoryType.Cat, couplingCatList[i].catManager.catNo, couplingCatList[i].catManager.identityNo, 0, ORMAccess.UseFlagType.Get);
			// Both parents leave the mixing state and their rest time is reset to 0 in storage.
			couplingCatList[i].useFlag = UseFlag_DispNormal;
		}

		SaveData.instance.LoadUserCat();
		SaveData.instance.LoadCouplingCat();
	}

	/// <summary>
	/// Resets the mix timer through SaveData with the full CouplingTime.
	/// </summary>
	private void BuySuccessCoupling()
	{
		SaveData.instance.InitCouplingCat(SaveData.CouplingTime, true);
	}

	/// <summary>
	/// Counts one more view of the hint, then hides the label once the limit is reached: a counter
	/// at 2 becomes 3 and the label hides.
	/// </summary>
	public void SetDesLabel()
	{
		CatSelectDesFlag = true;
		if(!CatSelectDesFlag)
		{
			desLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes the price as "x" plus the amount for diamondButton's item type.
	/// </summary>
	void UpdateDiamondButton()
	{
		if(!catBuyButtonObject.activeSelf)
		{
			return;
		}
		diamondValueLavel.text = "x" + BuyDiamondButton.GetPrice(diamondButton.itemType);
	}

	/// <summary>
	/// Sets the static flag before reloading, so the new instance's first Update reopens the list.
	/// </summary>
	private void ReloadScene()
	{
		CatSelectOpenFlag = true;
		SceneManager2.instance.Load(Application.loadedLevelName);
	}
}
