/*
 * Builds the Cage scene's shops, windows and furniture, wiring them through public fields and, for
 * non-public ones, through Scenes.Set. Build looks up the CageManager already in the scene, so
 * Scenes.Cage must have added it first. Build makes one NotEnough BuyCheckWindow that every buy
 * window here shares, then the shops, hearts, no-life window, reward list and gift box, and last
 * calls Furniture to fill the CageManager's rooms and decorations. Window, BuyWindow, Item, Sprite
 * and Child are small factories that parent each new object under the given transform.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Category = BuyDiamondWindow.Category;
using ItemType = BuyDiamondButton.ItemType;
using Type = ORMAccess.CategoryType;

/// <summary>
/// The Cage scene's shops and what they open: the furniture shop with its tabs and buy window, the coin shop, the
/// diamond shop (its buy window goes to the store), the hearts with their buy button, the no-life window, the app
/// reward list, the present box, and the cage's furniture that the shop changes. Windows are closed MessageWindows;
/// a window's contents are under its "Body".
/// </summary>
public static class ShopScene
{
	public static void Build()
	{
		// With no CageManager in the scene this is null, and the first field write below throws.
		CageManager cage = Object.FindObjectOfType<CageManager>();
		BuyCheckWindow check = Scenes.Add<BuyCheckWindow>("NotEnough");
		check.messageWindow = Window(check.gameObject);
		// This general buy window is used only by the hearts' LifeButton further down.
		BuyDiamondWindow buy = BuyWindow("BuyWindow", check);

		// 家具ショップ: タブと商品はひな形から ShopWindow が作る
		ShopWindow shop = Scenes.Add<ShopWindow>("FurnitureShop");
		cage.furniturShopWindow = shop;
		shop.messageWindow = Window(shop.gameObject);
		Transform body = shop.messageWindow.window.transform;
		shop.baseCategory = Category.Bed;
		// Each Category from Cat to Swing, in declaration order and inclusive, becomes one tab, so
		// the tabs follow the enum's order.
		for (Category c = Category.Cat; c <= Category.Swing; c++) shop.tabCategoryList.Add(c);
		shop.tabItemObject = Child("Tabs", body);
		shop.tabItemBase = Scenes.Add<TabItem>("Tab", shop.tabItemObject.transform);
		shop.tabItemBase.tabSprite = shop.tabItemBase.gameObject.AddComponent<UISprite>();
		// The shop gets its own buy window, whose success list calls OpenBuySuccessWindow and then
		// CheckBuyCat on the shop object, added in that order.
		BuyDiamondWindow shopBuy = BuyWindow("ShopBuyWindow", check);
		shopBuy.buySccessMethodList.Add(new CallMethod(shop.gameObject, "OpenBuySuccessWindow"));
		shopBuy.buySccessMethodList.Add(new CallMethod(shop.gameObject, "CheckBuyCat"));
		shop.shopItemBase = Item("Item", Child("Items", body).transform, shopBuy, cage);
		// The item pack sits directly in the body rather than under Items, and starts hidden.
		shop.itemPack = Item("ItemPack", body, shopBuy, cage);
		shop.itemPack.gameObject.SetActive(false);
		shop.possessionItemBase = Scenes.Add<PossessionItem>("Possession", Child("Possessions", body).transform);
		// The success window is a child of the shop's root, outside the shop's Body.
		shop.buySuccessWindow = Window(Child("Success", shop.transform));
		// 家具が出ていない時の確認: はいでそのタブのショップを開く
		FeelingCheckWindow feeling = Scenes.Add<FeelingCheckWindow>("FeelingCheckWindow");
		MessageWindow feelingWindow = Window(feeling.gameObject);
		// Scenes.Set is used here because it reaches non-public fields as well.
		Scenes.Set(feeling, "messageWindow", feelingWindow);
		Scenes.Set(shop, "feelingCheckWindow", feeling);
		feeling.furnitureShopWindow = shop;
		// Yes sends SetTabOpen and then Close to the same object; No sends only CloseWindow.
		Scenes.Button("Yes", feelingWindow.window.transform, feeling.gameObject, "SetTabOpen", feeling.gameObject, "Close");
		Scenes.Button("No", feelingWindow.window.transform, feeling.gameObject, "CloseWindow");

		// ダイヤショップ: 課金の購入ウィンドウはストアへ直接つなぐ
		MessageWindow diamondShop = Window(new GameObject("DiamondShop"));
		BuyDiamondWindow billing = BuyWindow("DiamondBuyWindow", check);
		billing.directFlag = true;
		// This window is marked direct and carries the billing controller on its own object.
		billing.gameObject.AddComponent<Cross.Android.BillingControllerCustom>();
		// Every ItemType from Diamond to Diamond_6 inclusive gets one button named after its
		// value, and all of these buttons share the billing window.
		for (ItemType t = ItemType.Diamond; t <= ItemType.Diamond_6; t++)
		{
			BuyDiamondButton b = Scenes.Add<BuyDiamondButton>(t.ToString(), diamondShop.window.transform);
			b.itemType = t;
			b.buyWindow = billing;
		}

		// コインショップ: 開いた時に CoinShop が商品を並べる
		MessageWindow coinWindow = Window(new GameObject("CoinShop"));
		// CoinShop sits on the window's body, so its item template and success window hang under
		// different parents.
		CoinShop coin = coinWindow.window.AddComponent<CoinShop>();
		coin.CoinShopItemBase = Scenes.Add<DiamondShopItem>("Item", coinWindow.window.transform);
		coin.CoinShopItemBase.coinShop = coin;
		coin.buySuccessWindow = Window(Child("Success", coinWindow.transform));
		coin.diamondShopWindow = diamondShop;
		Scenes.Set(coin, "buyCheckWindow", check);

		// ライフ
		Heart heart = Scenes.Add<Heart>("Hearts");
		heart.heartBase = Sprite("Heart", heart.transform, "life");
		heart.heartFrame = Sprite("Frame", heart.transform, "life_frame");
		heart.heartFree = Sprite("Free", heart.transform, "life_free");
		BuyDiamondButton life = Scenes.Add<BuyDiamondButton>("LifeButton", heart.transform);
		life.itemType = ItemType.Heart;
		// The no-life window's buy button (assigned below) is this same LifeButton, so both paths
		// open the general buy window.
		life.buyWindow = buy;
		NoLifeWindow noLife = Scenes.Add<NoLifeWindow>("NoLifeWindow");
		noLife.noLifeWindow = Window(noLife.gameObject);
		// This window always has a title, because this file's Window creates one unconditionally.
		noLife.titleLabel = noLife.noLifeWindow.titleLabel;
		noLife.lifePointBuyButton = life;
		// body is reused here and now points at the no-life window's body.
		body = noLife.noLifeWindow.window.transform;
		noLife.facebookButtonLabel = Scenes.Add<UILabel>("Facebook", body);
		noLife.tweetButtonLabel = Scenes.Add<UILabel>("Tweet", body);
		noLife.moreObject = Child("More", body);
		noLife.tapJoyObject = Child("TapJoy", body);
		noLife.appButton = Child("App", body);
		noLife.adIcon = Child("AdIcon", body);

		// アプリのインストール報酬
		MessageWindow rewardList = Window(new GameObject("RewardWindow"));
		RewardWindow reward = rewardList.gameObject.AddComponent<RewardWindow>();
		reward.window = rewardList;
		MessageWindow thanks = Window(new GameObject("RewardMessage"));
		RewardBox box = Scenes.Add<RewardBox>("RewardBox", rewardList.window.transform);
		box.package_name = "com.example.otherapp";
		box.market_URL = "market://details?id=com.example.otherapp";
		box.push_type = 1;
		box.app_id = 1;
		box.window = rewardList;
		box.rewardWindow = reward;
		box.massageWindow = thanks;
		box.massageWindowTitle = Scenes.Add<UILabel>("Heading", thanks.window.transform);
		// The thanks message reuses that window's own Text label instead of adding a new one.
		box.massageWindowLabel = thanks.textMesh;
		box.massageWindowSprite = Sprite("Icon", thanks.window.transform, "");

		// プレゼントボックス: 受け取るボタンが GiftIndex に OnClick を送る
		MessageWindow giftBox = Window(new GameObject("GiftBox"));
		GiftIndex gift = Scenes.Add<GiftIndex>("GiftIndex", giftBox.window.transform);
		gift.id = 1;
		// The present is typed by the Diamond category's integer value, with an amount of 5.
		gift.presentType = (int)Category.Diamond;
		gift.elementVolume = 5;
		gift.getButton = Scenes.Add<TouchMessage>("GetButton", gift.transform);
		Scenes.Add<UILabel>("Label", gift.getButton.transform);
		// This is the same one-entry list that Scenes.Button would build: a tap sends OnClick to
		// the GiftIndex's own object.
		gift.getButton.sendObjects = new List<CountDown.SendObject> { new CountDown.SendObject { sendObject = gift.gameObject, methodName = "OnClick" } };
		Furniture(cage);
	}

	/// <summary>The cage's furniture that the shop changes (CageManager.ChangeFurnitureSprite), each with its category.</summary>
	static void Furniture(CageManager cage)
	{
		// Both rooms are CageItems under the CageManager; the cage's own bed, bowl, pool and slide
		// fields point at the normal room's pieces.
		cage.normalCage = Room("NormalCage", cage);
		Transform room = cage.normalCage.transform;
		// おめかし部屋はその部屋の家具を使う (Start が切り替える): 部屋ごとに片方の家具だけが出る
		cage.dressUp = Room("DressUpRoom", cage);
		cage.dressUpSceneObjectList.Add(cage.dressUp.gameObject);
		cage.nomalCageObjectList = Items(cage.normalCage).Select(f => f.gameObject).ToList();
		cage.bed = cage.normalCage.bed;
		cage.bowl = cage.normalCage.bowl;
		cage.pool = cage.normalCage.pool;
		cage.slide = cage.normalCage.slide;
		// Hurdle, toy, wheel, swing, ground, background and fence exist once, under the normal
		// room only.
		cage.hurdle = Furniture<FurnitureManager>("Hurdle", room, Type.Hurdle);
		// ハードルを越える演出 (どうぶつの Animator がこのコントローラーで跳ぶ)
		cage.hurdleAnimator = cage.hurdle.gameObject.AddComponent<Animator>();
		cage.hurdleAnimator.runtimeAnimatorController = new RuntimeAnimatorController { name = "HurdleJump", length = 2f };
		cage.toy = Furniture<FurnitureManager>("Toy", room, Type.Toy);
		cage.wheel = Furniture<WheelManager>("Wheel", room, Type.Wheel);
		cage.swing = Furniture<SwingManager>("Swing", room, Type.Swing);
		cage.ground.Add(Furniture<FurnitureManager>("Ground", room, Type.Ground));
		cage.backGround.Add(Furniture<FurnitureManager>("BackGround", room, Type.BackGround));
		cage.fence.Add(Furniture<FurnitureManager>("Fence", room, Type.Fence));
		// 長押しでつかんで動かせる家具: 当たりと移動は家具そのものに、置いた位置は保存する
		cage.moveItemList = new List<StationaryMove>();
		// This covers 12 pieces, listed as the normal room's four, then hurdle, toy, wheel and
		// swing, then the dress-up room's four, and moveItemList keeps that order. Ground,
		// background, fence and decorations get no collider or StationaryMove.
		foreach (FurnitureManager f in Items(cage.normalCage).Concat(new[] { cage.hurdle, cage.toy, cage.wheel, cage.swing }).Concat(Items(cage.dressUp)))
		{
			f.boxCollider = f.gameObject.AddComponent<BoxCollider>();
			f.boxCollider.size = new Vector3(100, 80, 1);
			f.stationaryMove = f.gameObject.AddComponent<StationaryMove>();
			f.posUpdateFlag = true;
			cage.moveItemList.Add(f.stationaryMove);
		}
		// 飾り: 番号ごとの置き場 (decorationList[0] が飾り1)
		cage.decorationManager = Scenes.Add<DecorationManager>("Decorations", room);
		// The loop runs from 1 to DecorationMax inclusive, so Decoration1 has itemNo 1 and sits at
		// decorationList[0].
		for (int i = 1; i <= BuyDiamondWindow.DecorationMax; i++)
		{
			FurnitureManager decoration = Furniture<FurnitureManager>("Decoration" + i, cage.decorationManager.transform, Type.Decoration);
			decoration.itemNo = i;
			cage.decorationManager.decorationList.Add(decoration);
		}
	}

	/// <summary>A room's bed, bowl, pool and slide.</summary>
	static CageItem Room(string name, CageManager cage)
	{
		CageItem room = Scenes.Add<CageItem>(name, cage.transform);
		room.bed = Furniture<BedManager>("Bed", room.transform, Type.Bed);
		room.bowl = Furniture<BowlManager>("Bowl", room.transform, Type.Bowl);
		// Only the bowl gets a CageManager reference, a fixed position and the always flag, and
		// each room's bowl gets them.
		room.bowl.cageManager = cage;
		room.bowl.transform.localPosition = new Vector3(-150, -250, 0);
		room.bowl.always = true;
		room.pool = Furniture<FurnitureManager>("Pool", room.transform, Type.Pool);
		room.slide = Furniture<FurnitureManager>("Slide", room.transform, Type.Slide);
		return room;
	}

	/// <summary>A room's bed, bowl, pool and slide, as a list.</summary>
	static FurnitureManager[] Items(CageItem room)
	{
		// The order is fixed as bed, bowl, pool, slide, and it sets the order of moveItemList and
		// nomalCageObjectList.
		return new FurnitureManager[] { room.bed, room.bowl, room.pool, room.slide };
	}

	static T Furniture<T>(string name, Transform parent, Type type) where T : FurnitureManager
	{
		T f = Scenes.Add<T>(name, parent);
		f.itemType = type;
		// 置いていない家具は panel ごと隠れる
		f.panel = f.gameObject.AddComponent<UIPanel>();
		return f;
	}

	/// <summary>A closed window: its body (window) holds a title and a text label.</summary>
	static MessageWindow Window(GameObject g)
	{
		// Unlike Scenes.Window, this adds to an existing object, names the body Body and always
		// adds a Title label.
		MessageWindow w = g.AddComponent<MessageWindow>();
		w.window = Child("Body", g.transform);
		w.titleLabel = Scenes.Add<UILabel>("Title", w.window.transform);
		w.textMesh = Scenes.Add<UILabel>("Text", w.window.transform);
		return w;
	}

	/// <summary>A buy window: BuyDiamondWindow sits on its yes button, as NGUI sends OnClick to the button tapped.</summary>
	public static BuyDiamondWindow BuyWindow(string name, BuyCheckWindow check)
	{
		MessageWindow w = Window(new GameObject(name));
		// The window component lives on the Yes object itself, so yesButton is its own GameObject
		// and title and text reuse the window's labels.
		BuyDiamondWindow buy = Scenes.Add<BuyDiamondWindow>("Yes", w.window.transform);
		buy.window = w;
		buy.yesButton = buy.gameObject;
		buy.title = w.titleLabel;
		buy.text = w.textMesh;
		buy.text2 = Scenes.Add<UILabel>("Text2", w.window.transform);
		buy.itemSprite = Sprite("Icon", w.window.transform, "");
		buy.diamondText = Scenes.Add<UILabel>("Price", w.window.transform);
		buy.currencySprite = Sprite("Currency", w.window.transform, "");
		// The NotEnough window passed in is shared by every buy window built from the same check.
		Scenes.Set(buy, "checkWindow", check);
		return buy;
	}

	static ShopItem Item(string name, Transform parent, BuyDiamondWindow buy, CageManager cage)
	{
		ShopItem item = Scenes.Add<ShopItem>(name, parent);
		item.buyWindow = buy;
		item.cageManager = cage;
		return item;
	}

	static UISprite Sprite(string name, Transform parent, string spriteName)
	{
		UISprite s = Scenes.Add<UISprite>(name, parent);
		s.spriteName = spriteName;
		return s;
	}

	static GameObject Child(string name, Transform parent)
	{
		// The result is a bare GameObject with only a Transform, used purely for grouping.
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return g;
	}
}
