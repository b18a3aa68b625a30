using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The pets' part of the Cage scene (the animal select and mixing windows, the status and name windows, the skill
/// windows, the training gauge and the dress-up room) and the wheel game scene with its prize list.
/// What the scene file would hold where a job needs a real value; SceneFill fills the rest.
/// </summary>
public static class PetScene
{
	// the room's one CageManager and training gauge, for every animal of the scene
	static CageManager cage;
	static TrainingLevelManager training;
	static BuyDiamondButton medicine;

	public static void Register()
	{
		Engine.RegisterScene("WheelGame", WheelGame);
	}

	public static void Build(CageManager cageManager)
	{
		cage = cageManager;
		Transform root = cage.transform;

		// one training gauge for the whole room: the pets, the droppings and the hamster add to it
		training = Scenes.Add<TrainingLevelManager>("TrainingLevelManager");
		training.cageManager = cage;
		training.trainingLevelMeter = Scenes.Add<TrainingLevelMeter>("Meter", training.transform);
		training.trainingLevelMeter.trainingLevelManager = training;
		training.staminaNumLabel = Scenes.Add<UILabel>("Stamina", training.transform);
		// the level-up window is shown and hidden as a whole (TrainingLevelManager opens it only while it is hidden)
		training.trainingLevelUpWindow = Scenes.Add<MessageWindow>("LevelUpWindow", training.transform);
		training.trainingLevelUpWindow.window = training.trainingLevelUpWindow.gameObject;
		training.trainingLevelUpWindow.titleJp = "育成レベル";
		training.trainingLevelUpWindow.titleEn = "Level";
		training.levelLabel = Scenes.Add<UILabel>("Level", training.trainingLevelUpWindow.transform);
		training.itemSprite = Scenes.Add<UISprite>("Reward", training.trainingLevelUpWindow.transform);
		training.trainingEffectBase = Scenes.Add<TrainingEffect>("Effect", training.transform);
		training.trainingEffectBase.gameObject.SetActive(false);
		cage.trainingLevelWindow = training.trainingLevelUpWindow.window;
		// stamina bought back: the purchase calls the gauge's success window, which refills it
		training.recoveryButton = Scenes.Add<BuyDiamondButton>("RecoveryButton", training.transform);
		training.recoveryButton.buyWindow = Scenes.Add<BuyDiamondWindow>("BuyWindow", training.recoveryButton.transform);
		training.recoveryButton.buyWindow.buySccessMethodList = new List<CallMethod> { new CallMethod(training.gameObject, "OpenSuccessWindow") };
		training.recoverySuccess = Scenes.Window("RecoverySuccess", training.transform);
		training.recoveryLabel = training.recoverySuccess.textMesh;
		cage.finger = Mark("Finger", "finger", root);

		cage.catCamera = Scenes.Add<Camera>("CatCamera", root);
		// each pet's own medicine button (copied with it): the medicine bought is used on that pet
		medicine = Scenes.Add<BuyDiamondButton>("MedicineButton", cage.catBase.transform);
		medicine.itemType = BuyDiamondButton.ItemType.DiseaseMedicine;
		medicine.buyWindow = Scenes.Add<BuyDiamondWindow>("BuyWindow", medicine.transform);
		medicine.buyWindow.buySccessMethodList = new List<CallMethod> { new CallMethod(cage.catBase.gameObject, "UseMedicine") };
		Room(cage.catBase);
		cage.dustManagerBase = Scenes.Add<DustManager>("Dust", root);
		cage.dustManagerBase.trainingLevelManager = training;

		// the name inputs (the player's, opened after the tutorial, and the animals', from the status window) show and hide as a whole
		NameWindow(cage.nameInputWindow);
		cage.nameInputMessageWindowPanel = cage.nameInputWindow.window;
		NameWindow(cage.catStatusWindow.catNameInputWindow);

		SelectWindow();
		StatusWindow();
		SkillWindows();
		DressUp();
	}

	/// <summary>The animal select window: the icon grid, the mixing pair and the mixing window.</summary>
	static void SelectWindow()
	{
		CatSelectWindow select = cage.catSelectWindow = Scenes.Add<CatSelectWindow>("CatSelectWindow", cage.transform);
		select.cageManager = cage;
		select.catSelectWindow = Scenes.Window("Window", select.transform);
		Transform window = select.catSelectWindow.window.transform;
		select.titleLabel = Scenes.Add<UILabel>("Title", window);
		select.desLabel = Scenes.Add<UILabel>("Description", window);
		select.catDraggablePanel = Scenes.Add<UIPanel>("Icons", window);
		select.catDraggablePanel.baseClipRegion = new Vector4(0, 0, 400, 520);
		select.catIconBase = Icon("CatIcon", select.catDraggablePanel.transform);
		select.catIconBase.transform.localPosition = new Vector3(0, 200, 0);
		select.couplingButton = Scenes.Add<UISprite>("MixButton", window).gameObject;
		select.couplingLabel = Scenes.Add<UILabel>("Label", select.couplingButton.transform);
		select.coupleInfo = new GameObject("Pair");
		select.coupleInfo.transform.parent = window;
		select.catLeftObject = Scenes.Add<UISprite>("Left", select.coupleInfo.transform).gameObject;
		select.catLeftIcon = IconCat("Cat", select.catLeftObject.transform);
		select.catLeftName = Scenes.Add<UILabel>("Name", select.catLeftObject.transform);
		select.catRightObject = Scenes.Add<UISprite>("Right", select.coupleInfo.transform).gameObject;
		select.catRightIcon = IconCat("Cat", select.catRightObject.transform);
		select.catRightName = Scenes.Add<UILabel>("Name", select.catRightObject.transform);
		select.header = Scenes.Add<Header>("Header", cage.transform);
		select.header.levelLockWindow = Scenes.Window("LevelLockWindow", select.header.transform);
		cage.catOverWindow = Scenes.Window("CatOverWindow", cage.transform);
		// in it, the buy button of a pet for sale (CatIcon): its price, the diamond purchase and the billing button
		select.catBuyButtonObject = new GameObject("BuyButton");
		select.catBuyButtonObject.transform.parent = cage.catOverWindow.window.transform;
		select.diamondButton = Scenes.Add<BuyDiamondButton>("DiamondButton", select.catBuyButtonObject.transform);
		select.diamondButton.buyWindow = Scenes.Add<BuyDiamondWindow>("CatBuyWindow", select.transform);
		Scenes.Set(select, "diamondValueLavel", Scenes.Add<UILabel>("Price", select.catBuyButtonObject.transform));
		select.catBuyButton = Scenes.Add<Cross.Android.BillingControllerCustom>("BillingButton", select.catBuyButtonObject.transform);
		select.catBuyButtonObject.SetActive(false);

		CouplingCheckWindow mix = select.couplingCheckWindow = Scenes.Add<CouplingCheckWindow>("CouplingCheckWindow", select.transform);
		mix.window = Scenes.Window("Window", mix.transform);
		Transform mixWindow = mix.window.window.transform;
		mix.leftCat = IconCat("Left", mixWindow);
		mix.rightCat = IconCat("Right", mixWindow);
		mix.babyCat = IconCat("Baby", mixWindow);
		mix.okButton = Scenes.Add<UISprite>("OkButton", mixWindow).gameObject;
		mix.babyButton = Scenes.Add<UISprite>("BabyButton", mixWindow).gameObject;
		BuyDiamondButton shortening = Scenes.Add<BuyDiamondButton>("ShorteningButton", mixWindow);
		shortening.itemType = BuyDiamondButton.ItemType.CouplingShortening;
		shortening.buyWindow = Scenes.Add<BuyDiamondWindow>("BuyWindow", shortening.transform);
		shortening.buyWindow.buySccessMethodList = new List<CallMethod> { new CallMethod(select.gameObject, "BuySuccessCoupling") };
		mix.shorteningButton = shortening.gameObject;
	}

	/// <summary>An animal's profile: name, counts, love and skill, with the name change.</summary>
	static void StatusWindow()
	{
		CatStatusWindow status = cage.catStatusWindow;
		status.cageManager = cage;
		status.catIcon = cage.catSelectWindow.catIconBase;
		status.catStatusWindow = Scenes.Window("Window", status.transform);
		Transform window = status.catStatusWindow.window.transform;
		status.iconSprite = IconCat("Cat", window);
		status.titleLabel = Scenes.Add<UILabel>("Title", window);
		status.catNameLabel = Scenes.Add<UILabel>("Name", window);
		status.noNameLabel = Scenes.Add<UILabel>("NoName", window);
		status.breedLabel = Scenes.Add<UILabel>("Breed", window);
		status.strokeNumLabel = Scenes.Add<UILabel>("Stroke", window);
		status.eatNumLabel = Scenes.Add<UILabel>("Eat", window);
		status.loveBarSprite = Scenes.Add<UISprite>("Love", window);
		status.loveBarSprite.spriteName = "love_bar";
		status.mixButtonSprite = Scenes.Add<UISprite>("MixButton", window);
		status.skillLabel = Scenes.Add<UILabel>("Skill", window);
		status.babySprite = IconCat("Baby", status.transform);
	}

	/// <summary>A name input that is its own window: hidden until opened, its input and title inside.</summary>
	static void NameWindow(NameInputWindow name)
	{
		name.window = name.gameObject.AddComponent<MessageWindow>();
		name.window.window = name.gameObject;
		name.input = Scenes.Add<UIInput>("Input", name.transform);
		name.titleLabel = Scenes.Add<UILabel>("Title", name.transform);
	}

	/// <summary>The skill button (the animal with full love) with its list, and the skill unlock, on one object.</summary>
	static void SkillWindows()
	{
		CatSkillSelectWindow select = Scenes.Add<CatSkillSelectWindow>("CatSkill");
		CatSkillUnlockWindow unlock = select.gameObject.AddComponent<CatSkillUnlockWindow>();
		Scenes.Set(select, "use", true);
		select.catSkillObject = new GameObject("SkillButton");
		select.catSkillObject.transform.parent = select.transform;
		select.catSkillButton = IconCat("Cat", select.catSkillObject.transform);
		select.restTimeLabel = Scenes.Add<UILabel>("RestTime", select.catSkillObject.transform);
		select.catSelectWindow = Scenes.Window("Window", select.transform);
		select.catIconBase = Icon("CatIcon", select.catSelectWindow.window.transform);

		unlock.unlockWindow = Scenes.Window("UnlockWindow", select.transform);
		unlock.unlockCatIcon = Icon("CatIcon", unlock.unlockWindow.window.transform);
		unlock.unlockCatIcon.gameObject.SetActive(true);
		unlock.coinValueLabel = Scenes.Add<UILabel>("Coin", unlock.unlockWindow.window.transform);
		unlock.coinShopWindow = Scenes.Window("CoinShortWindow", select.transform);
		unlock.coinShopWindow.textMesh.text = "どんぐりが足りないよ";
		unlock.baloon = Scenes.Add<UISprite>("Baloon", select.catSkillObject.transform).gameObject;
		unlock.baloon.GetComponent<UISprite>().spriteName = "skill_baloon";
	}

	/// <summary>The dress-up room: the hamster wearing the chosen items, the dress-up window and the tutorial finger.</summary>
	static void DressUp()
	{
		HamsterAnimation hamster = cage.animalsAnimation = Room(Scenes.Add<HamsterAnimation>("Hamster", cage.transform));
		Scenes.Set(hamster, "dressSet", true);
		for (DressUp.Type t = global::DressUp.Type.head; t < global::DressUp.Type.Max; t++)
		{
			global::DressUp piece = Scenes.Add<global::DressUp>(t.ToString(), hamster.transform);
			piece.type = t;
			piece.gameObject.AddComponent<UISprite>().spriteName = "ham_" + t;
		}
		cage.dressUpSceneObjectList = new List<GameObject> { hamster.gameObject };

		DressUpWindow dress = Scenes.Add<DressUpWindow>("DressUpWindow", cage.transform);
		dress.cageManager = cage;
		dress.window = Scenes.Window("Window", dress.transform);
		GameObject items = new GameObject("Items");
		items.transform.parent = dress.window.window.transform;
		dress.dressUpItemBase = Scenes.Add<DressUpItem>("Item", items.transform);
		dress.dressUpItemBase.itemSprite = Scenes.Add<UISprite>("Sprite", dress.dressUpItemBase.transform);
		dress.dressUpItemBase.numLabel = Scenes.Add<UILabel>("Num", dress.dressUpItemBase.transform);
		dress.dressUpItemBase.checkSprite = Scenes.Add<UISprite>("Check", dress.dressUpItemBase.transform);
		dress.dressUpItemBase.checkSprite.spriteName = "check";
		dress.dressUpItemBase.gameObject.SetActive(false);
		Scenes.Set(cage, "dressWindow", dress);
		Scenes.Set(cage, "dressItemParentObj", items);
		UISprite finger = Scenes.Add<UISprite>("DressFinger", cage.transform);
		finger.spriteName = "finger";
		finger.gameObject.SetActive(false);
		Scenes.Set(cage, "dressFinger", finger.gameObject);
		// おめかしのショップ (タブなし): おめかし枠と、設定があればアイテムパック
		ShopWindow shop = Scenes.Add<ShopWindow>("DressShop", cage.transform);
		SceneFill.LeaveEmpty(shop, "tabItemBase");
		SceneFill.LeaveEmpty(shop, "feelingCheckWindow");
		shop.nonTab = true;
		shop.baseCategory = BuyDiamondWindow.Category.DressCapacity;
		shop.itemTypeList.Add(BuyDiamondButton.ItemType.DressCapacity);
		shop.messageWindow = Scenes.Window("Window", shop.transform);
		BuyDiamondWindow buy = Scenes.Add<BuyDiamondWindow>("BuyWindow", shop.transform);
		buy.buySccessMethodList.Add(new CallMethod(shop.gameObject, "OpenBuySuccessWindow"));
		shop.shopItemBase = Scenes.Add<ShopItem>("Item", shop.messageWindow.window.transform);
		shop.itemPack = Scenes.Add<ShopItem>("ItemPack", shop.messageWindow.window.transform);
		foreach (ShopItem item in new[] { shop.shopItemBase, shop.itemPack })
		{
			item.buyWindow = buy;
			item.cageManager = cage;
		}
		shop.itemPack.gameObject.SetActive(false);
		cage.dressUpSceneObjectList.Add(shop.gameObject);
		MessageWindow notice = Scenes.Window("DressUpNotice", cage.transform);
		Scenes.Set(cage, "dressUpWindow", notice);
		Scenes.Set(cage, "dressUpLabel", Scenes.Add<UILabel>("Text", notice.window.transform));
	}

	/// <summary>The wheel game scene: its prize list, from the wheel game's information (MainManager comes from the Title).</summary>
	static void WheelGame()
	{
		PrizeList list = Scenes.Add<PrizeList>("PrizeList");
		Prize prize = Scenes.Add<Prize>("Prize", list.transform);
		prize.itemSprite = Scenes.Add<UISprite>("Item", prize.transform);
		prize.itemSprite.atlas = Scenes.Add<UIAtlas>("Atlas", list.transform);
		prize.numLabel = Scenes.Add<UILabel>("Num", prize.transform);
		Scenes.Set(list, "prize", prize);
	}

	/// <summary>An animal icon of a select window (a template: hidden until copied).</summary>
	static CatIcon Icon(string name, Transform parent)
	{
		CatIcon icon = Scenes.Add<CatIcon>(name, parent);
		icon.catManager = IconCat("Cat", icon.transform);
		icon.iconSprite = icon.catManager.catSprite;
		icon.nameLabel = Scenes.Add<UILabel>("Name", icon.transform);
		icon.lockSprite = Mark("Lock", "lock", icon.transform);
		icon.checkSprite = Mark("Check", "check", icon.transform);
		icon.heartSprite = Mark("Heart", "heart", icon.transform);
		icon.babySprite = Mark("Baby", "baby", icon.transform);
		icon.loveSprite = Mark("Love", "love_max", icon.transform);
		icon.loveMaxLabel = Scenes.Add<UILabel>("LoveMax", icon.transform);
		icon.loveMaxLabel.text = "MAX";
		icon.loveMaxLabel.gameObject.SetActive(false);
		icon.loveMeterSprite = Scenes.Add<UISprite>("LoveMeter", icon.transform);
		icon.gameObject.SetActive(false);
		return icon;
	}

	/// <summary>An animal that is only shown (an icon's figure).</summary>
	static CatManager IconCat(string name, Transform parent)
	{
		CatManager cat = Room(Scenes.Add<CatManager>(name, parent));
		cat.iconFlag = true;
		cat.catSprite = Scenes.Add<UISprite>("Sprite", cat.transform);
		return cat;
	}

	/// <summary>An animal of the room: its manager, training gauge, camera and medicine button are the room's.</summary>
	static T Room<T>(T cat) where T : CatManager
	{
		cat.cageManager = cage;
		cat.trainingLevelManager = training;
		cat.camera = cage.catCamera;
		if (cat.boxCollider == null) cat.boxCollider = cat.gameObject.AddComponent<BoxCollider>();
		typeof(CatManager).GetField("medicineButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cat, medicine);
		return cat;
	}

	static UISprite Mark(string name, string sprite, Transform parent)
	{
		UISprite s = Scenes.Add<UISprite>(name, parent);
		s.spriteName = sprite;
		s.gameObject.SetActive(false);
		return s;
	}
}
