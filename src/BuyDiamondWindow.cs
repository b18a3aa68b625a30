/*
 * Confirmation window for spending diamonds or coins on one item, plus static helpers that the
 * shop screens share. Start calls InitBuy once, which fills the labels and price in the current
 * language. Open refills them and decides whether a free-play button takes the place of the yes
 * button. A tap goes through OnClick to BuyStart or BuyStartDirectDiamond, which check the
 * balance, deduct it from SaveData, fire the success callbacks and then the close callbacks, and
 * hide the MessageWindow. Each frame, Update copies the DiamondShop free-play settings into the
 * free-play labels and into BuyDiamondButton.itemList entries 21 and 22. The static part maps each
 * Category to sprites, labels, counts and PlayerPrefs "new" markers, grants rewards into SaveData
 * through GetItem, and posts item history through SendUserItemsData.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;
using Cross.Android;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// The caller fills the hidden string fields, itemPrise and currency in code before Start or Open
/// runs. Those methods then copy the values into the NGUI labels and sprites wired in the
/// inspector.
/// </summary>
public class BuyDiamondWindow : MonoBehaviour
{
	//通貨２の種類
	public const string cashNameJp = "どんぐり";
	public const string cashNameEn = "Nuts";
    //通貨２の種類
    public const string CoinNameJp = "コイン";
    public const string CoinNameEn = "Coin";
	//アイテムの種類
	public const string hammmerNameJp = "ハンマー";
	public const string hammmerNameEn = "Hammer";

	//セッテイング

	public UILabel		title			= null;
	/// <summary>
	/// Filled in code rather than in the inspector. InitBuy and Open copy either the Jp or the En
	/// variant into title, according to MainManager's language check.
	/// </summary>
	[HideInInspector] public string titleJp = "";
	[HideInInspector] public string titleEn = "";
	public UISprite itemSprite = null;
	public UILabel		text			= null;
	[HideInInspector]public string textJp = "";
	[HideInInspector]public string textEn = "";
	/// <summary>
	/// The second line of the prompt is fixed, so only the title and the main text vary from one
	/// purchase to another.
	/// </summary>
	[HideInInspector]private const string text2Jp = "交換しますか？";
	[HideInInspector]private const string text2En ="Do you want to use this?";
	public UILabel		text2			= null;
	public UILabel		diamondText		= null;
    public UISprite currencySprite = null;
    /// <summary>
    /// Number of shop items in each furniture category. GetItemNum returns these, and the private
    /// GetItemSpriteName accepts only item ids from 1 up to the category's value; for example, Bed
    /// accepts 1 to 15.
    /// </summary>
    public const int BuyCatMax = 4;
    public const int BedMax = 15;
    public const int BowlMax = 13;
    public const int PoolMax = 11;
    public const int GroundMax = 3;
    public const int FoodMax = 9;
    public const int BackGroundMax = 3;
    public const int FenceMax = 4;
    public const int HurdleMax = 5;
    public const int ToyMax = 5;
    public const int DecorationMax = 12;
    public const int WheelMax = 21;
    public const int SlideMax = 14;
    public const int SwingMax = 5;

    /// <summary>
    /// Data capacity for each category, as GetItemDataNum returns it.
    /// </summary>
    public const int BuyCatDataMax = 8;
    public const int BedDataMax = 30;
    public const int BowlDataMax = 20;
    public const int PoolDataMax = 20;
    public const int GroundDataMax = 20;
    public const int FoodDataMax = 10;
    public const int BackGroundDataMax = 20;
    public const int FenceDataMax = 20;
    public const int HurdleDataMax = 20;
    public const int ToyDataMax = 20;
    public const int DecorationDataMax = 32;
    public const int WheelDataMax = 30;
    public const int SlideDataMax = 20;
    public const int SwingDataMax = 30;

    /// <summary>
    /// Prefix of the PlayerPrefs key for each tab. The category's integer value is appended, so Bed
    /// (42) is stored under "FurnitureShopTabKey42".
    /// </summary>
    private const string FurnitureShopTabKey = "FurnitureShopTabKey";

    /// <summary>
    /// Current "new" level for each tab, compared by GetTabIsNew with the value saved in
    /// PlayerPrefs. All are 0 and the saved default is 0, so no tab reports new until one of these
    /// is raised above what was saved.
    /// </summary>
    public const int NewBed = 0;
    public const int NewBowl = 0;
    public const int NewPool = 0;
    public const int NewGround = 0;
    public const int NewFood = 0;

    public const int NewBackGround = 0;
    public const int NewFence = 0;
    public const int NewHurdle = 0;
    public const int NewToy = 0;
    public const int NewDecoration = 0;

    public const int NewWheel = 0;
    public const int NewSlide = 0;
    public const int NewSwing = 0;

    public enum ItemId
    {
        Buy = 0,//ショップで購入した時のID
        Use = 1,//ショップでスーパーパックとして利用した時のID
        Get = 2,//ショップで報酬としてもらった時のID
        Roulette = 3,//ルーレットで報酬ステとしてもらった時のID

        BuyCoin = 4,//ドングリ(コイン)で購入した時のID
        CollectionRoulette = 5,//コレクションルーレットで報酬ステとしてもらった時のID
        DressUpGacha = 6,//ドレスアップガチャで報酬ステとしてもらった時のID
        WheelGame = 7
    }

	public int		itemNo			= -1;//アイテムの種類
	/// <summary>
	/// Price in units of the chosen currency. It is shown as "x" followed by the number (120 shows
	/// "x120") and is subtracted from that balance on a successful purchase.
	/// </summary>
	[HideInInspector]public int		itemPrise		= 0;//値段
    /// <summary>
    /// Chooses which balance is checked and deducted, and which icon is shown. Diamond shows the
    /// "diamond" sprite and every other value shows "coin".
    /// </summary>
    [HideInInspector]public BuyDiamondButton.CurrencyType currency = BuyDiamondButton.CurrencyType.Diamond;
	/// <summary>
	/// When a coin purchase in direct mode is short of funds, BuyStartDirectDiamond replays the
	/// TouchMessage targets on coinButton.
	/// </summary>
	public GameObject		plusButton		= null;
    public GameObject coinButton = null;


    /// <summary>
    /// Run only after a successful deduction: every success callback runs first, then every close
    /// callback, then the window is hidden. Neither list runs when funds are short.
    /// </summary>
    public List<CallMethod> buySccessMethodList = new List<CallMethod>();
    public List<CallMethod> buyCloseMethodList = new List<CallMethod>();
	/// <summary>
	/// Its openFlag is what shows or hides this window. Open, Close and both purchase paths set it.
	/// </summary>
	public MessageWindow	window			= null;

	/// <summary>
	/// When set, both OnClick and BuyStart take the direct path. That path does not open
	/// checkWindow on a shortfall but starts a coin top-up or the billing controller.
	/// </summary>
	[HideInInspector] public bool directFlag = false;

	/// <summary>
	/// Values are explicit where the numbering jumps. Members without a value take the previous one
	/// plus one, so inserting a member inside an unnumbered run shifts every later value in that
	/// run.
	/// </summary>
	public enum Category
	{
		None = -1,
		AdFree = 0,
		Coin = 1,//パック購入時外部でこのコインを使用して報酬を与えている
		Cash = 2,//パック購入時外部でこのコインを使用して報酬を与えている
		ContinueTicket = 3,
		GachaTicket = 4,
		LifeUp = 5,
		/// <summary>
		/// From here the values run on by one: Rainbow 12, LifeLimitPlus 13, Slow 14, Bomb 15,
		/// Cross 16, and so on up to Diamond_6 at 26.
		/// </summary>
		Hammer = 11,
		Rainbow,
		LifeLimitPlus,
		Slow,
		Bomb,
		Cross,
		StagePlayUnlock,
		CatCapacity,
		BabyCatCapacity,
		ItemPack ,//ないかも
		Diamond,
		Diamond_2,
		Diamond_3,
		Diamond_4,
		Diamond_5,
        Diamond_6,//ないかも
		/// <summary>
		/// Another explicit start. DifficultStageUnlock is 32, EventContinueTicket 33, and so on up
		/// to SkillUnlock at 38.
		/// </summary>
		StageUnlock = 31,
		DifficultStageUnlock,
		EventContinueTicket,
		Badge,
		MovePlus,
		Shuffle,//MoveAddの付け替え
		Skill,//CatChanceの付け替え
		SkillUnlock,//CatCapacityの付け替え
		/// <summary>
		/// The furniture block from Cat 41 to Swing 54 must stay contiguous, because GetItem turns
		/// a category into an ORMAccess.CategoryType by subtracting Cat and adding one.
		/// </summary>
		Cat = 41,
		Bed = 42,
		Bowl = 43,
		Pool = 44,
		Ground = 45,
		Toy = 46,
		Food = 47,
		BackGround = 48,
		Fence = 49,
		Hurdle = 50,
		Decoration = 51,
		Wheel = 52,
		Slide = 53,
		Swing = 54,
		FurnitureMax = 69,
		CouplingShortening = 71,
		TrainingStamina = 72,
		Collection = 73,
        CollectionGacha = 74,
        DressUpGacha = 75,//仕様変更によりいらなくなった
        StageFree = 76,
        StrokeFree = 77,
        WheelGame = 78,
        WheelGameReStartOne = 79,
        WheelGameSlow = 80,
        DressCapacity = 81,
        DiseaseMedicine = 82,
        // コレクションルーレットでの呼び名（シーンを読み直す報酬はどうぶつ～家具、ポイントは別通貨）
        CAT_RANDOM_EQUIP_START = Cat, CAT_RANDOM_EQUIP_END = Swing, COLLECTION = Collection, BEASTMAN = Cat, POINT = 83,
    }
	/// <summary>
	/// Normal confirm button. Open hides it when a free-play offer is shown and centres it
	/// horizontally otherwise.
	/// </summary>
	public GameObject yesButton = null;
	public GameObject stageFreeButton = null;
	public GameObject strokeFreeButton = null;
	public UILabel stageFreeLabel = null;
	public UILabel strokeFreeLabel = null;
	/// <summary>
	/// Set by the caller to allow the free-stage or free-stroke offer in this window. Open also
	/// requires DiamondShop's switch and an expired timer before it shows either one.
	/// </summary>
	[HideInInspector]public bool	stageFreeFlag = false;
	[HideInInspector]public bool	strokeFreeFlag = false;
	/// <summary>
	/// Position of the yes button as authored. Zero doubles as "not yet captured", so the capture
	/// is repeated while this still holds zero.
	/// </summary>
	private Vector3 yesButtonPosDefault = Vector3.zero;

	/// <summary>
	/// Scratch vector that Open uses to build the centred yes-button position.
	/// </summary>
	private Vector3 pos = Vector3.zero;

    /// <summary>
    /// Window opened by CheckCurrency when the balance is too low and the caller asks for the shop
    /// prompt.
    /// </summary>
    [SerializeField]private BuyCheckWindow checkWindow;

    /// <summary>
    /// Objects shown only while this window offers free stage play and DiamondShop.HeartSale is on.
    /// SetHeartSale keeps them in step.
    /// </summary>
    public List<GameObject> saleAnimeList = new List<GameObject>();
 
	// Use this for initialization
	void Start ()
	{
		// Runs once, on the first enabled frame. Open repeats the same label filling because the
		// caller may change the fields after Start.
		InitBuy();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs every frame so the free-play labels and the shared itemList prices follow any
		// change in DiamondShop while the window exists.
		UpdateStageStrokeFree ();
	}
	
	/// <summary>
	/// NGUI sends OnClick to the collider's GameObject. The directFlag choice here matches the one
	/// at the top of BuyStart.
	/// </summary>
	void OnClick()
	{
		if(directFlag)
		{
			BuyStartDirectDiamond();
		}
		else
		{
			BuyStart();
		}
	}
	
	/// <summary>
	/// Picks the Japanese or English strings, shows the price and currency icon, and records the
	/// yes button's default position before Open can move it.
	/// </summary>
	void InitBuy()
	{
		if(MainManager.instance.GetLanguageIsJapanese(false))
		{
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		}
		else
		{
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}

		// The price text is the same with or without a currency sprite; a price of 30 shows "x30".
		if(currencySprite != null) diamondText.text = "x" + itemPrise;
        else diamondText.text = "x" + itemPrise;
        if (currencySprite != null) currencySprite.spriteName = (currency == BuyDiamondButton.CurrencyType.Diamond ? "diamond" : "coin");

        // Line breaks are stripped from the main text only here at start-up. Text set later
        // through Open keeps its newlines.
        text.text = text.text.Replace("\n", string.Empty);
		SetyesButtonPosDefault ();
        SetHeartSale();
	}

    private void SetHeartSale()
    {
        // Null entries are skipped, so destroyed or unassigned objects in the list cause no error.
        for (int i = 0, max = saleAnimeList.Count; i < max; i++)
        {
            if (saleAnimeList[i] == null) continue;
            saleAnimeList[i].SetActive(stageFreeFlag && DiamondShop.HeartSale);
        }
    }

	/// <summary>
	/// Captures the yes button's authored position the first time. Open calls it again in case
	/// Start has not run yet.
	/// </summary>
	private void SetyesButtonPosDefault()
	{
		if(yesButton != null && yesButtonPosDefault == Vector3.zero)
		{
			yesButtonPosDefault = yesButton.transform.localPosition;
		}
	}

	/// <summary>
	/// Marks the window open first, then refreshes the texts, because the caller may have changed
	/// titleJp, textJp, itemPrise or currency since the last showing.
	/// </summary>
	public void Open()
	{
		window.openFlag = true;

		if(MainManager.instance.GetLanguageIsJapanese(false))
		{
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		}
		else
		{
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}


		if(currencySprite != null) diamondText.text = "x" + itemPrise;
		else diamondText.text = "x" + itemPrise;
        if (currencySprite != null) currencySprite.spriteName = (currency == BuyDiamondButton.CurrencyType.Diamond ? "diamond" : "coin");

        // Free stage play is offered only when the caller allowed it, the button exists,
        // DiamondShop.FreeStage is on, and no free period is still running (stageFreeTimer is zero
        // or less).
        bool stageFreeOn = false;
		if(stageFreeFlag && stageFreeButton != null && DiamondShop.FreeStage && SaveData.instance.data.stageFreeTimer <= 0)
		{
			stageFreeOn = true;
		}
		// Free stroke uses the same four conditions with its own flag, button, DiamondShop switch
		// and timer.
		bool strokeFreeOn = false;
		if(strokeFreeFlag && strokeFreeButton != null && DiamondShop.FreeStroke && SaveData.instance.data.strokeFreeTimer <= 0)
		{
			strokeFreeOn = true;
		}
		if(stageFreeButton != null)
		{
			// The stage button is shown only when free stage qualifies and free stroke does not.
			stageFreeButton.SetActive(stageFreeOn && !strokeFreeOn);
		}
		if(strokeFreeButton != null)
		{
			// The stroke button is shown only when free stroke qualifies and free stage does not.
			strokeFreeButton.SetActive(stageFreeOn ? false : strokeFreeOn);
		}
		// With no free offer, the yes button keeps its default height and depth but is moved to x
		// = 0. A default of (120, -80, 0) becomes (0, -80, 0).
		if(!stageFreeOn && !strokeFreeOn)
		{
			if(yesButton != null)
			{
				SetyesButtonPosDefault ();
				pos = yesButtonPosDefault;
				pos.x = 0;
				yesButton.transform.localPosition = pos;
				yesButton.SetActive(true);
			}
		}
		else
		{
			// While a free offer qualifies, the yes button goes back to its authored position and
			// is hidden.
			if(yesButton != null)
			{
				SetyesButtonPosDefault ();
				yesButton.transform.localPosition = yesButtonPosDefault;
				yesButton.SetActive(false);
			}
		}

        // Sale animations depend on stageFreeFlag and DiamondShop.HeartSale, which may have
        // changed since the last showing.
        SetHeartSale();
	}
	
	/// <summary>
	/// DiamondShop holds the free-play durations in seconds, and the labels show them divided by
	/// 60, so 1800 shows "30 minutes" or "30分". English text places a line break after the heading.
	/// </summary>
	private void UpdateStageStrokeFree()
	{
		if(stageFreeLabel != null)
		{
			stageFreeLabel.text = (MainManager.Japanese(false) ? "無料プレイ" : "Free play\n") + (DiamondShop.FreeStageTime/60) + (MainManager.Japanese(false) ? "分" : " minutes");
		}
		if(strokeFreeLabel != null)
		{
			strokeFreeLabel.text = (MainManager.Japanese(false) ? "無料なで" : "Free stroke\n") + (DiamondShop.FreeStrokeTime/60) + (MainManager.Japanese(false) ? "分" : " minutes");
		}
		// Shop entries are rewritten only while the stage label is active in the hierarchy, so a
		// hidden window leaves itemList as it was.
		if(stageFreeLabel != null && stageFreeLabel.gameObject.activeInHierarchy)
		{
			// The index is fixed at 21; that itemList entry receives the free-stage price,
			// currency and duration.
			int scale = 21;
			if(BuyDiamondButton.itemList[scale] != null)
			{
				BuyDiamondButton.itemList[scale].itemPrice = DiamondShop.FreeStagePrice;
				// The flag selects Diamond when true and Coin otherwise. addNum receives the
				// duration in the same seconds the label divides by 60.
				BuyDiamondButton.itemList[scale].currency = DiamondShop.FreeStagePriceTypeDiamond ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.Coin;
				BuyDiamondButton.itemList[scale].addNum = DiamondShop.FreeStageTime;
			}
		}
		if(strokeFreeLabel != null && strokeFreeLabel.gameObject.activeInHierarchy)
		{
			// The same update for the free-stroke offer, written to itemList index 22.
			int scale = 22;
			if(BuyDiamondButton.itemList[scale] != null)
			{
				BuyDiamondButton.itemList[scale].itemPrice = DiamondShop.FreeStrokePrice;
				BuyDiamondButton.itemList[scale].currency = DiamondShop.FreeStrokePriceTypeDiamond ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.Coin;
				BuyDiamondButton.itemList[scale].addNum = DiamondShop.FreeStrokeTime;
			}
		}
	}
	
	/// <summary>
	/// Only hides the window. No callback in either list runs, so closing this way grants nothing
	/// and deducts nothing.
	/// </summary>
	public void Close()
	{
		window.openFlag = false;
	}


	/// <summary>
	/// Checks directFlag again so callers can use BuyStart whatever mode the window is in.
	/// </summary>
	public void BuyStart()
	{
		if(directFlag)
		{
			BuyStartDirectDiamond();
			return;
		}

        Debug.Log("OnClickBuy");

        // Passing true lets CheckCurrency open checkWindow on a shortfall. In that case nothing is
        // deducted and no callback runs.
        if (CheckCurrency(true, currency, itemPrise))
		{
			//ダイアモンド減らす
            if (currency == BuyDiamondButton.CurrencyType.Diamond) SaveData.instance.data.diamondPoint -= itemPrise;
            else if (currency == BuyDiamondButton.CurrencyType.Coin) SaveData.instance.data.coinNum -= itemPrise;
			// The balance is reduced before these run, so success handlers that read diamondPoint
			// or coinNum already see the new total.
			for(int i = 0; i < buySccessMethodList.Count; i++)
			{
				buySccessMethodList[i].Send ();
			}
			for(int i = 0; i < buyCloseMethodList.Count; i++)
			{
				buyCloseMethodList[i].Send ();
			}
			// The window is hidden only after both callback lists have finished. The purchase
			// sound plays last, on this path only.
			window.openFlag = false;
			
			MainManager.instance.PlaySound(MainManager.SoundType.BuyItem);

        }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the test reads (Diamond and enough diamonds) or (Coin
    /// and enough coins). An equal balance passes: 50 diamonds against a price of 50 returns true.
    /// Any other currency type always fails.
    /// </summary>
    public bool CheckCurrency(bool shopOpen, BuyDiamondButton.CurrencyType currency, int itemPrice)
    {
        if (currency == BuyDiamondButton.CurrencyType.Diamond && SaveData.instance.data.diamondPoint >= itemPrice || currency == BuyDiamondButton.CurrencyType.Coin && SaveData.instance.data.coinNum >= itemPrice)
        {
            return true;
        }
        else
        {
            // The prompt opens only when shopOpen is true and checkWindow is assigned. Otherwise
            // the method just returns false, so callers can test affordability without any UI.
            if (shopOpen && checkWindow != null)
            {
                checkWindow.SetCurrencyType(currency);
                checkWindow.messageWindow.openFlag = true;
            }
            return false;
        }
    }

    /// <summary>
    /// Repeats the balance test inline without opening checkWindow. On success it deducts and runs
    /// the same two callback lists but plays no purchase sound.
    /// </summary>
    public void BuyStartDirectDiamond()
    {
        Debug.Log("OnClickBuy");

        if (((currency == BuyDiamondButton.CurrencyType.Diamond && SaveData.instance.data.diamondPoint >= itemPrise) ||
            (currency == BuyDiamondButton.CurrencyType.Coin && SaveData.instance.data.coinNum >= itemPrise)))
        {
            //ダイアモンド減らす
            if (currency == BuyDiamondButton.CurrencyType.Diamond) SaveData.instance.data.diamondPoint -= itemPrise;
            else if (currency == BuyDiamondButton.CurrencyType.Coin) SaveData.instance.data.coinNum -= itemPrise;
            for (int i = 0; i < buySccessMethodList.Count; i++)
            {
                buySccessMethodList[i].Send();
            }
            for (int i = 0; i < buyCloseMethodList.Count; i++)
            {
                buyCloseMethodList[i].Send();
            }
            window.openFlag = false;
        }
        else
        {
            // Coin shortfall: the ternary always resolves to coinButton inside this branch. Its
            // TouchMessage targets are invoked as if it had been tapped, and SendMessage with
            // DontRequireReceiver lets targets without the method ignore the call.
            if(currency == BuyDiamondButton.CurrencyType.Coin)
            {
                GameObject plus = (currency == BuyDiamondButton.CurrencyType.Diamond ? plusButton : coinButton);
                if(plus != null)
                {
                    TouchMessage touchMessage = plus.GetComponent<TouchMessage>();
                    for (int i = 0; i < touchMessage.sendObjects.Count; i++)
                    {
                        if (touchMessage.sendObjects[i].sendObject != null)
                        {
                            touchMessage.sendObjects[i].sendObject.SendMessage(touchMessage.sendObjects[i].methodName,
                                touchMessage.sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            else
            {
                // Diamond shortfall: looks for a BillingControllerCustom on this same GameObject
                // and starts it. If none is attached, nothing happens.
                Cross.Android.BillingControllerCustom bCtr = this.gameObject.GetComponent<Cross.Android.BillingControllerCustom>();
                if(bCtr != null)
                {
                    bCtr.OnClickExecuteOnCode();
                }
            }
        }
    }

    /// <summary>
    /// Posts one item-history record. The array alternates parameter names and values, so every
    /// name must stay paired with its value. stageNumber goes out as coin_type, the diamond figures
    /// as coin_usage, coin_before and coin_after, and the item counts as user_state01 to
    /// user_state03.
    /// </summary>
    public static void SendUserItemsData(int itemCategory, int itemId, int stageNumber, int itemNum, int itemBefore, int itemAfter, int diamondValue, int diamondBefore, int diamondAfter)
	{
		JsonOperation jop = JsonManager.Create(	"http://203.0.113.10:8080/ForestLife_2Web/rest/history/insertUserItems",
		                         new string[] { "device_id",	Global.deviceId,		//端末ユニークid
			"item_category",	itemCategory.ToString(),
			"item_id",	itemId.ToString(),
			"coin_type",	stageNumber.ToString(),
			"coin_usage",	diamondValue.ToString(),
			"coin_before",	diamondBefore.ToString(),
			"coin_after",	diamondAfter.ToString(),
            "user_state01",   itemNum.ToString(),
            "user_state02",   itemBefore.ToString(),
            "user_state03",   itemAfter.ToString(),
            "app_ver",        "1"	//アプリバージョン
        }		);
		// Starts the request and returns without reading any result, so callers get no success or
		// failure from this method.
		jop.Start();
	}

    /// <summary>
    /// タブの緑で示す（背景）
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="category"></param>
    public static void SetTabSprite(UISprite sprite, Category category)
    {
        // Categories outside the furniture set keep the empty string, so the tab sprite is cleared
        // rather than left unchanged.
        string name = string.Empty;
        switch (category)
        {
            case Category.Cat:
                name = "s_bt_dog";
                break;
            case Category.Bed:
                name = "s_bt_bed";
                break;
            case Category.Bowl:
                name = "s_bt_bowl";
                break;
            case Category.Pool:
                name = "s_bt_pool";
                break;
            case Category.Ground:
                name = "s_bt_flooring";
                break;
            case Category.Food:
                name = "s_bt_food";
                break;
            case Category.BackGround:
                name = "s_bt_garden";
                break;
            case Category.Fence:
                name = "s_bt_fence";
                break;
            case Category.Hurdle:
                name = "s_bt_hurdle";
                break;
            case Category.Toy:
                name = "s_bt_toy";
                break;
            case Category.Decoration:
                name = "s_bt_decoration";
                break;
            case Category.Wheel:
                name = "s_bt_wheel";
                break;
            case Category.Slide:
                name = "s_bt_attraction";
                break;
            case Category.Swing:
                name = "s_bt_swing";
                break;
        }

        sprite.spriteName = name;
    }

    /// <summary>
    /// タブの文字を設定
    /// </summary>
    /// <param name="label"></param>
    /// <param name="category"></param>
    public static void SetTabLabel(UILabel label, Category category)
    {
        // Uses MainManager.Japanese(true), and unknown categories get empty text. Some English
        // words differ from GetItemName (Bowl shows "Leaves" here and "Bowl" there), so the two
        // lists must be edited separately.
        string text = string.Empty;
        switch (category)
        {
            case Category.Cat:
                text = MainManager.Japanese(true) ? "どうぶつ" : "animals";
                break;
            case Category.Bed:
                text = MainManager.Japanese(true) ? "ベッド" : "Bed";
                break;
            case Category.Bowl:
                text = MainManager.Japanese(true) ? "はっぱ" : "Leaves";
                break;
            case Category.Pool:
                text = MainManager.Japanese(true) ? "池" : "Pool";
                break;
            case Category.Ground:
                text = MainManager.Japanese(true) ? "地面" : "Garden";
                break;
            case Category.Food:
                text = MainManager.Japanese(true) ? "ごはん" : "Food";
                break;
            case Category.BackGround:
                text = MainManager.Japanese(true) ? "背景" : "Back Ground";
                break;
            case Category.Fence:
                text = MainManager.Japanese(true) ? "木" : "wood";
                break;
            case Category.Hurdle:
                text = MainManager.Japanese(true) ? "ハードル" : "Hurdle";
                break;
            case Category.Toy:
                text = MainManager.Japanese(true) ? "おもちゃ" : "Toy";
                break;
            case Category.Decoration:
                text = MainManager.Japanese(true) ? "装飾" : "Decoration";
                break;
            case Category.Wheel:
                text = MainManager.Japanese(true) ? "回し車" : "Wheel";
                break;
            case Category.Slide:
                text = MainManager.Japanese(true) ? "滑り台" : "Slider";
                break;
            case Category.Swing:
                text = MainManager.Japanese(true) ? "ブランコ" : "Swing";
                break;
        }

        label.text = text;
    }

    /// <summary>
    /// Returns the first ItemType of each furniture category, such as Bed1 for Bed, and
    /// ItemType.Max for every category outside the furniture set.
    /// </summary>
    public static BuyDiamondButton.ItemType GetItemType(Category category)
    {
        switch (category)
        {
            case Category.Cat:
                return BuyDiamondButton.ItemType.Cat1;
            case Category.Bed:
                return BuyDiamondButton.ItemType.Bed1;
            case Category.Bowl:
                return BuyDiamondButton.ItemType.Bowl1;
            case Category.Pool:
                return BuyDiamondButton.ItemType.Pool1;
            case Category.Ground:
                return BuyDiamondButton.ItemType.Ground1;
            case Category.Food:
                return BuyDiamondButton.ItemType.Food1;
            case Category.BackGround:
                return BuyDiamondButton.ItemType.BackGround1;
            case Category.Fence:
                return BuyDiamondButton.ItemType.Fence1;
            case Category.Hurdle:
                return BuyDiamondButton.ItemType.Hurdle1;
            case Category.Toy:
                return BuyDiamondButton.ItemType.Toy1;
            case Category.Decoration:
                return BuyDiamondButton.ItemType.Decoration1;
            case Category.Wheel:
                return BuyDiamondButton.ItemType.Wheel1;
            case Category.Slide:
                return BuyDiamondButton.ItemType.Slide1;
            case Category.Swing:
                return BuyDiamondButton.ItemType.Swing1;
        }
        return BuyDiamondButton.ItemType.Max;
    }

    /// <summary>
    /// A 0 for non-furniture categories makes the private GetItemSpriteName reject every item id
    /// for them.
    /// </summary>
    public static int GetItemNum(Category category)
    {
        switch (category)
        {
            case Category.Cat:
                return BuyCatMax;
            case Category.Bed:
                return BedMax;
            case Category.Bowl:
                return BowlMax;
            case Category.Pool:
                return PoolMax;
            case Category.Ground:
                return GroundMax;
            case Category.Food:
                return FoodMax;
            case Category.BackGround:
                return BackGroundMax;
            case Category.Fence:
                return FenceMax;
            case Category.Hurdle:
                return HurdleMax;
            case Category.Toy:
                return ToyMax;
            case Category.Decoration:
                return DecorationMax;
            case Category.Wheel:
                return WheelMax;
            case Category.Slide:
                return SlideMax;
            case Category.Swing:
                return SwingMax;
        }
        return 0;
    }

    /// <summary>
    /// Returns the per-category data capacity; Cat gives 8 and Bed gives 30, matching the DataMax
    /// constants. Every other category gives 0.
    /// </summary>
    public static int GetItemDataNum(Category category)
    {
        switch (category)
        {
            case Category.Cat:
                return BuyCatDataMax;
            case Category.Bed:
                return BedDataMax;
            case Category.Bowl:
                return BowlDataMax;
            case Category.Pool:
                return PoolDataMax;
            case Category.Ground:
                return GroundDataMax;
            case Category.Food:
                return FoodDataMax;
            case Category.BackGround:
                return BackGroundDataMax;
            case Category.Fence:
                return FenceDataMax;
            case Category.Hurdle:
                return HurdleDataMax;
            case Category.Toy:
                return ToyDataMax;
            case Category.Decoration:
                return DecorationDataMax;
            case Category.Wheel:
                return WheelDataMax;
            case Category.Slide:
                return SlideDataMax;
            case Category.Swing:
                return SwingDataMax;
        }
        return 0;
    }

    /// <summary>
    /// Saves the tab's current "new" level, so GetTabIsNew returns false for it until that level
    /// constant is raised again.
    /// </summary>
    public static void UpdateTabKeyValue(Category category)
    {
        int id = (int)category;
        PlayerPrefs.SetInt(FurnitureShopTabKey + id.ToString(), GetTabNewValue(category));
    }

    /// <summary>
    /// A missing key reads as 0, the same as the default "new" level.
    /// </summary>
    public static int GetTabKeyValue(Category category)
    {
        int id = (int)category;
        return PlayerPrefs.GetInt(FurnitureShopTabKey + id.ToString(), 0);
    }

    /// <summary>
    /// A tab is new while its saved level is below the current one. If NewBed were raised to 2 with
    /// 0 saved, Bed would be new until UpdateTabKeyValue saves 2.
    /// </summary>
    public static bool GetTabIsNew(Category category)
    {
        return GetTabKeyValue(category) < GetTabNewValue(category);
    }

    /// <summary>
    /// Non-furniture categories return -1, which is always below the saved default of 0, so they
    /// never report new.
    /// </summary>
    public static int GetTabNewValue(Category category)
    {
        switch (category)
        {
            case Category.Cat:
                return NewBed;
            case Category.Bed:
                return NewBed;
            case Category.Bowl:
                return NewBowl;
            case Category.Pool:
                return NewPool;
            case Category.Ground:
                return NewGround;
            case Category.Food:
                return NewFood;
            case Category.BackGround:
                return NewBackGround;
            case Category.Fence:
                return NewFence;
            case Category.Hurdle:
                return NewHurdle;
            case Category.Toy:
                return NewToy;
            case Category.Decoration:
                return NewDecoration;
            case Category.Wheel:
                return NewWheel;
            case Category.Slide:
                return NewSlide;
            case Category.Swing:
                return NewSwing;
        }
        return -1;
    }

    /// <summary>
    /// galleryデータのファイル名(post)で使用されるもの
    /// </summary>
    /// <param name="category"></param>
    /// <returns>"c" = cat, "h" = bed, "b" = bowl, "t" = pool, "f" = flooring, "fd" = food, "w" = back ground, "wd" = wood fence, 
    /// "m" = marron hurdle, "d" = toy, "deco_state" = decoration, "wh" = wheel, "s" = slide, "sw" = swing</returns>
    public static string GetItemPost(Category category)
    {
        switch (category)
        {
            case Category.Cat:
                return "c";
            case Category.Bed:
                return "h";
            case Category.Bowl:
                return "b";
            case Category.Pool:
                return "t";
            case Category.Ground:
                return "f";
            case Category.Food:
                return "fd";
            case Category.BackGround:
                return "w";
            case Category.Fence:
                return "wd";
            case Category.Hurdle:
                return "m";
            case Category.Toy:
                return "d";
            case Category.Decoration:
                return "deco_state";
            case Category.Wheel:
                return "wh";
            case Category.Slide:
                return "s";
            case Category.Swing:
                return "sw";
        }
        return string.Empty;
    }

    /// <summary>
    /// 家具ショップの文字を設定
    /// </summary>
    /// <param name="category"></param>
    public static string GetItemName(Category category)
    {
        bool japanese = MainManager.instance.GetLanguageIsJapanese(true);
        switch (category)
        {
            case Category.Cat:
                return japanese ? "どうぶつ" : "animals";
            case Category.Bed:
                return japanese ? "ベッド" : "Bed";
            case Category.Bowl:
                return japanese ? "はっぱ" : "Bowl";
            case Category.Pool:
                return japanese ? "池" : "Pool";
            case Category.Ground:
                return japanese ? "地面" : "Garden";
            case Category.Food:
                return japanese ? "ごはん" : "animals Food";
            case Category.BackGround:
                return japanese ? "背景" : "Back Ground";
            case Category.Fence:
                return japanese ? "木" : "Cage";
            case Category.Hurdle:
                return japanese ? "ハードル" : "Hurdle";
            case Category.Toy:
                return japanese ? "オモチャ" : "Toy";
            case Category.Decoration:
                return japanese ? "装飾" : "Decoration";
            case Category.Wheel:
                return japanese ? "回し車" : "Wheel";
            case Category.Slide:
                return japanese ? "滑り台" : "Slider";
            case Category.Swing:
                return japanese ? "ブランコ" : "Swing";
        }
        return string.Empty;
    }

    /// <summary>
    /// Adds the shop icon prefix to the plain sprite name. Bed 3 gives "shop_icon_bed_3", Wheel 2
    /// gives "shop_icon_wheel_2_1", and Cat gives just "shop_icon_".
    /// </summary>
    public static string GetShopItemSpriteName(Category category, int itemId)
    {
        string name = "shop_icon_";
        name += GetItemSpriteName(category, itemId);
        return name;
    }

    /// <summary>
    /// Builds the name without checking the id range. Wheel and Swing append "_1", so Swing 4 gives
    /// "swing_4_1". The private overload below applies the range check.
    /// </summary>
    public static string GetItemSpriteName(Category category, int itemId)
    {
        string name = string.Empty;
        switch (category)
        {
            case Category.Cat:
                name = string.Empty;
                break;
            case Category.Bed:
                name = "bed_" + itemId;
                break;
            case Category.Bowl:
                name = "bowl_" + itemId;
                break;
            case Category.Pool:
                name = "pool_" + itemId;
                break;
            case Category.Ground:
                name = "flooring_" + itemId;
                break;
            case Category.Food:
                name = "food_" + itemId;
                break;
            case Category.BackGround:
                name = "back_ground_" + itemId;
                break;
            case Category.Fence:
                name = "fence_" + itemId;
                break;
            case Category.Hurdle:
                name = "hurdle_" + itemId;
                break;
            case Category.Toy:
                name = "toy_" + itemId;
                break;
            case Category.Decoration:
                name = "decorate_" + itemId;
                break;
            case Category.Wheel:
                name = "wheel_" + itemId + "_1";
                break;
            case Category.Slide:
                name = "attraction_" + itemId;
                break;
            case Category.Swing:
                name = "swing_" + itemId + "_1";
                break;
        }

        return name;
    }

    /// <summary>
    /// Sets both the atlas and the sprite name and returns the name. Categories without a case get
    /// an empty name. For cat and furniture icons it also sets the sprite's z to -10.
    /// </summary>
    public static string SetSpriteName(UISprite sprite, Category category, int itemId = 0, bool hide = false)
    {
        string name = string.Empty;

        bool setImageFlag = false;

        switch (category)
        {
            case Category.ContinueTicket:
                name = "continue";
                break;
            case Category.LifeUp:
                name = "life";
                break;
            case Category.Hammer:
                name = "sword";
                break;
            case Category.Rainbow:
                name = "block_19_1";
                break;
            case Category.LifeLimitPlus:
                name = "add_life";
                break;
            case Category.Bomb:
                name = "block_icon_1";
                break;
            case Category.Cross:
                name = "block_icon_2";
                break;
            case Category.Diamond:
                name = "diamond";
                break;
            case Category.Coin:
                name = "coin";
                break;
            case Category.StageUnlock:
                name = "frame_6_1";
                break;
            case Category.DifficultStageUnlock:
                name = "frame_6_6";
                break;
            case Category.EventContinueTicket:
                name = "continue_event";
                break;
            case Category.Badge:
                name = "event_badge";
                break;
            case Category.MovePlus:
                name = "move_plus";
                break;
            case Category.Shuffle:
                name = "shuffle";
                break;
            case Category.Collection:
                // Collection ids start at 1, in rows of four. itemId 6 gives (5/4+1)=2 and
                // (5%4+1)=2, so "c_2_2"; itemId 4 gives "c_1_4". hide shows the roulette icon in
                // its place.
                if (hide) name = "c_roulette_icon";
                else name = "c_" + ((itemId - 1) / 4 + 1) + "_" + ((itemId - 1) % 4 + 1);
                sprite.atlas = MainManager.instance.catAtlasList.itemAtlas;
                setImageFlag = true;
                break;
            case Category.Cat:
                // Only ids from 1 to the master cat count are drawn. Other ids leave an empty
                // name, but setImageFlag is still set, so the atlas is left as it was. hide tints
                // the picture black.
                if (itemId <= SaveData.instance.mst_catList.Count && itemId > 0)
                {
                    sprite.atlas = MainManager.instance.catAtlasList.GetAtlas(itemId);
                    sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, -10f);
                    name = CatManager.GetImageName(itemId, 1);
                    if (hide) sprite.color = Color.black;
                }
                setImageFlag = true;
                break;
            case Category.Bed:
            case Category.Bowl:
            case Category.Pool:
            case Category.Ground:
            case Category.Toy:
            case Category.Food:
            case Category.BackGround:
            case Category.Fence:
            case Category.Hurdle:
            case Category.Decoration:
            case Category.Wheel:
            case Category.Slide:
            case Category.Swing:
                // Furniture goes through the private overload, which also applies the id range
                // check, the atlas and the size change.
                name = GetItemSpriteName(sprite, itemId, category);
                setImageFlag = true;
                break;
        }

        // Icons from the normal atlas switch the sprite back to that atlas only when its name
        // differs. This undoes an item or cat atlas left over from an earlier call on a reused
        // sprite.
        if (!setImageFlag && MainManager.instance.catAtlasList != null && MainManager.instance.catAtlasList.normalSprite != null && MainManager.instance.catAtlasList.normalSprite.atlas.name != sprite.atlas.name)
        {
            sprite.atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
        }

        sprite.spriteName = name;

        return name;
    }

    /// <summary>
    /// Accepts ids from 1 to GetItemNum(category). Bed 16 is rejected because BedMax is 15, and the
    /// empty name is returned. A valid id switches to the shop atlas and sets the y scale to 0.761
    /// of x; an x of 100 gives a y of 76.1.
    /// </summary>
    private static string GetItemSpriteName(UISprite sprite, int itemId, Category category)
    {
        string name = string.Empty;

        if (itemId <= GetItemNum(category) && itemId > 0)
        {
            sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
            sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, -10f);
            name = GetShopItemSpriteName(category, itemId);
            Vector3 scale = sprite.transform.localScale;
            scale.y = scale.x * 0.761f;
            sprite.transform.localScale = scale;
        }

        return name;
    }

    /// <summary>
    /// Marks an entry the running build cannot show, with a bilingual notice and a fixed fallback
    /// icon.
    /// </summary>
    public static void NotSupport(UISprite iconSprite, UILabel itemNameLabel)
    {
        itemNameLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "バージョン未対応" : "Version not supported";
        iconSprite.spriteName = "block_24_1";
    }

    /// <summary>
    /// Adds itemNum to the matching SaveData counter and returns the new total. Stage unlocks,
    /// furniture, collection, free-play timers and the no-op cases return 0. scale is passed only
    /// to GetCatGift, and reloadScene controls whether unlocks and furniture reload the current
    /// scene.
    /// </summary>
    public static int GetItem(Category category, int itemId, int itemNum, int scale = 0, bool reloadScene = true)
    {
        int newTotal = 0;
        switch (category)
        {
            case Category.ContinueTicket:
                SaveData.instance.data.continuePoint += itemNum;
                newTotal = SaveData.instance.data.continuePoint;
                break;
            case Category.EventContinueTicket:
                SaveData.instance.data.eventContinueTicket += itemNum;
                newTotal = SaveData.instance.data.eventContinueTicket;
                break;
            case Category.LifeUp:
                SaveData.instance.data.chancePoint += itemNum;
                newTotal = SaveData.instance.data.chancePoint;
                break;
            case Category.Hammer:
                SaveData.instance.data.hammerPoint += itemNum;
                newTotal = SaveData.instance.data.hammerPoint;
                break;
            case Category.Rainbow:
                SaveData.instance.data.rainbowPoint += itemNum;
                newTotal = SaveData.instance.data.rainbowPoint;
                break;
            // Raises the life limit and the current chancePoint by the same amount, and returns
            // the new limit rather than the life count.
            case Category.LifeLimitPlus:
                SaveData.instance.data.addChance += itemNum;
                SaveData.instance.data.chancePoint += itemNum;
                newTotal = SaveData.instance.data.addChance;
                break;
            case Category.Bomb:
                SaveData.instance.data.bombPoint += itemNum;
                newTotal = SaveData.instance.data.bombPoint;
                break;
            case Category.Cross:
                SaveData.instance.data.crossPoint += itemNum;
                newTotal = SaveData.instance.data.crossPoint;
                break;
            case Category.MovePlus:
                SaveData.instance.data.movePlus += itemNum;
                newTotal = SaveData.instance.data.movePlus;
                break;
            case Category.Shuffle:
                SaveData.instance.data.shuffleNum += itemNum;
                newTotal = SaveData.instance.data.shuffleNum;
                break;
            case Category.Diamond:
                SaveData.instance.data.diamondPoint += itemNum;
                newTotal = SaveData.instance.data.diamondPoint;
                break;
            case Category.Coin:
                SaveData.instance.data.coinNum += itemNum;
                newTotal = SaveData.instance.data.coinNum;
                break;
            // itemId is used as a star count and itemNum as the number of stages from the first.
            // Existing stars are never lowered. With stageStars [3], itemId 1 and itemNum 3 the
            // list becomes [3,1,1], and each of stages 1 to 3 is saved.
            case Category.StageUnlock:
                WorldManager.worldMode = WorldManager.Mode.Normal;
                for (int i = 0; i < itemNum; i++)
                {
                    // Because i rises by one and Add appends, the new entry lands at index i,
                    // which the StageSave read below depends on.
                    if (SaveData.instance.data.stageStars.Count < i + 1)
                    {
                        SaveData.instance.data.stageStars.Add(itemId);//プレイしているステージの星の数を記録
                    }
                    else
                    {
                        if (SaveData.instance.data.stageStars[i] < itemId)
                        {
                            SaveData.instance.data.stageStars[i] = itemId;
                        }
                    }

                    SaveData.instance.StageSave(0, i + 1, SaveData.instance.data.stageStars[i]);
                }

                // Recomputes the player level from the updated stars before the optional reload
                // shows the result.
                SaveData.instance.SetLevelFromStar(true);
                if (reloadScene)
                {
                    SceneManager2.instance.Load(Application.loadedLevelName);
                }

                break;
            // The same star raising for the difficult stage list, saved with world index 1. It
            // does not recompute the level.
            case Category.DifficultStageUnlock:
                WorldManager.worldMode = WorldManager.Mode.Difficult;
                for (int i = 0; i < itemNum; i++)
                {
                    if (SaveData.instance.stageStarsData.difficult.Count < i + 1)
                    {
                        SaveData.instance.stageStarsData.difficult.Add(itemId);//プレイしているステージの星の数を記録
                    }
                    else
                    {
                        if (SaveData.instance.stageStarsData.difficult[i] < itemId)
                        {
                            SaveData.instance.stageStarsData.difficult[i] = itemId;
                        }
                    }

                    SaveData.instance.StageSave(1, i + 1, SaveData.instance.stageStarsData.difficult[i]);
                }
                if(reloadScene) SceneManager2.instance.Load(Application.loadedLevelName);
                break;
            //家具をガチャの報酬に使用するのはあるかもしれない
            case Category.Cat:
            case Category.Bed:
            case Category.Bowl:
            case Category.Pool:
            case Category.Ground:
            case Category.Toy:
            case Category.Food:
            case Category.BackGround:
            case Category.Fence:
            case Category.Hurdle:
            case Category.Decoration:
            case Category.Wheel:
            case Category.Slide:
            case Category.Swing:
                // Cat (41) gives 1 and Swing (54) gives 14. This relies on ORMAccess.CategoryType
                // listing these categories in the same order from 1.
                ORMAccess.CategoryType ct = (ORMAccess.CategoryType)((int)category - (int)Category.Cat + 1);
                MainManager.instance.GetCatGift(ct, itemId, scale);
                if (ct == ORMAccess.CategoryType.Cat)
                {
                    // Only cat gifts reload the user's cat list, so the in-memory data includes
                    // the new animal before any reload.
                    SaveData.instance.LoadUserCat();
                }
                if (reloadScene)
                {
                    SceneManager2.instance.Load(Application.loadedLevelName);
                }
                break;
            case Category.Collection:
                // itemId is 1-based here; 5 adds one to collectionNumList[4].
                SaveData.instance.collectionNumList[itemId - 1]++;
                break;
            case Category.DressUpGacha:
                // itemId is read as a DressUp.Type, and the returned count comes from GetDress.
                // gachaFree is set to 1 on every grant.
                SaveData.instance.GetDressItem((DressUp.Type)itemId, itemNum);
                newTotal = SaveData.instance.GetDress((DressUp.Type)itemId, itemNum);
                SaveData.instance.data.gachaFree = 1;
                break;
            case Category.StageFree:
                // Raises current lives to at least 5 (2 becomes 5, 7 stays 7). It then sets the
                // timer to itemNum, replacing any time left instead of adding to it. Open treats a
                // timer of zero or less as expired.
                if (SaveData.instance.data.chancePoint < 5) SaveData.instance.data.chancePoint = 5;
                SaveData.instance.data.stageFreeTimer = itemNum;
                break;
            case Category.StrokeFree:
                // Replaces any remaining free-stroke time instead of adding to it, like the
                // free-stage timer.
                SaveData.instance.data.strokeFreeTimer = itemNum;
                break;
            case Category.WheelGameReStartOne:
                SaveData.instance.data.wheelGameReStartOne += itemNum;
                newTotal = SaveData.instance.data.wheelGameReStartOne;
                break;
            case Category.WheelGameSlow:
                SaveData.instance.data.wheelGameSlow += itemNum;
                newTotal = SaveData.instance.data.wheelGameSlow;
                break;
            case Category.DressCapacity:
                SaveData.instance.data.dressCapacity += itemNum;
                newTotal = SaveData.instance.data.dressCapacity;
                break;
            // These two categories change nothing here, but they still reach the save below and
            // return 0.
            case Category.CollectionGacha:
                break;
            case Category.WheelGame:
                break;
        }

        // Saves after every call, including categories that change nothing, so callers need not
        // save after granting.
        SaveData.instance.Save();
        return newTotal;
    }

    void OnEnable()
    {
        
    }
}
