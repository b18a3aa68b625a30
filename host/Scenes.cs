using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One builder a scene name: what the scene file holds, made from the real classes. References that a builder
/// leaves null are filled as a scene file would (SceneFill), after the builder and before Awake.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Start", Start);
		Engine.RegisterScene("Title", Title);
		Engine.RegisterScene("Cage", Cage);
		Engine.RegisterScene("StageSelect000", StageScenes.StageSelect);
		Engine.RegisterScene("CreateStage", StageScenes.CreateStage);
		Engine.RegisterScene("Stage", StageScenes.Stage);
		Engine.RegisterScene("Race", StageScenes.Race);
		PetScene.Register();
	}

	/// <summary>The first scene: StartManager, the scene loader, and SceneManager with its fade, shared by all scenes.</summary>
	static void Start()
	{
		Add<StartManager>("StartManager");
		Add<SceneManager2>("SceneManager2");
		Add<SaveData>("SaveData");
		MatInit mat = Add<MatInit>("MatInit");
		Set(mat, "advertiserId", "advertiser");
		Set(mat, "conversionKey", "conversion");
		SceneManager scene = Add<SceneManager>("SceneManager");
		Object.DontDestroyOnLoad(scene);
		List<SceneManager.SceneObject> objects = new List<SceneManager.SceneObject>();
		foreach (SceneManager.Scene s in new[] { SceneManager.Scene.Title, SceneManager.Scene.Main, SceneManager.Scene.Game, SceneManager.Scene.Ranking })
		{
			GameObject g = new GameObject(s + "Object");
			g.transform.parent = scene.transform;
			objects.Add(new SceneManager.SceneObject(g, s));
		}
		scene.sceneObject = objects.ToArray();
		scene.load = Add<LoadManager>("LoadManager", scene.transform);
		scene.load.scene = scene;
		scene.load.background = Add<UISprite>("Background", scene.load.transform);
		scene.load.background.spriteName = "black";
		scene.load.gameObject.SetActive(false);
	}

	static void Title()
	{
		Main();
		TitleManager title = Add<TitleManager>("Title");
		Add<UISprite>("Logo", title.transform).spriteName = "title_logo";
		Add<TitleAdOpner>("TitleAdOpner").adController = Add<Cross.Android.Ad.AdController>("TitleAd");
		VisitScene.SendHome();
	}

	static void Cage()
	{
		Main();
		CageManager cage = Add<CageManager>("CageManager");
		// the name inputs start hidden: the tutorial and the status window open them
		cage.nameInputWindow = Hidden<NameInputWindow>("NameInputWindow", cage.transform);
		cage.catStatusWindow = Add<CatStatusWindow>("CatStatusWindow", cage.transform);
		cage.catStatusWindow.catNameInputWindow = Hidden<NameInputWindow>("CatNameInputWindow", cage.catStatusWindow.transform);
		// the pet that CreateCat copies: its picture and the box it is touched and collides by
		cage.catBase = Add<CatManager>("CatBase", cage.transform);
		cage.catBase.catSprite = Add<UISprite>("Sprite", cage.catBase.transform);
		cage.catBase.catSprite.SetDimensions(120, 120);
		cage.catBase.boxCollider = cage.catBase.gameObject.AddComponent<BoxCollider>();
		cage.catBase.boxCollider.size = new Vector3(120, 120, 1);
		PetScene.Build(cage);
		GearSetting gear = Add<GearSetting>("GearSetting");
		UISprite gearSprite = Add<UISprite>("Gear", gear.transform);
		gearSprite.spriteName = "gear";
		gearSprite.transform.localEulerAngles = new Vector3(0, 0, -180);
		Set(gear, "gearSprite", gearSprite);
		Set(gear, "gearTime", 0.3f);
		GameObject fillter = new GameObject("Fillter");
		fillter.transform.parent = gear.transform;
		fillter.SetActive(false);
		Set(gear, "fillter", fillter);
		GearSetting.GearComponent panel = new GearSetting.GearComponent();
		panel.target = new GameObject("Panel");
		panel.target.transform.parent = gear.transform;
		panel.target.transform.localPosition = new Vector3(0, -120, 0);
		panel.sprite = Add<UISprite>("Frame", panel.target.transform);
		panel.sprite.spriteName = "gear_panel";
		panel.posCurve = AnimationCurve.Linear(0, 0, 1, 1);
		panel.sclXCurve = AnimationCurve.Linear(0, 0, 1, 0);
		panel.sclYCurve = AnimationCurve.Linear(0, 0, 1, 0);
		Set(gear, "gearComponentList", new List<GearSetting.GearComponent> { panel });
		PossessionItem hearts = Add<PossessionItem>("PossessionItem");
		hearts.itemType = BuyDiamondButton.ItemType.Heart;
		hearts.itemSprite = Add<UISprite>("Icon", hearts.transform);
		hearts.possessionLabel = Add<UILabel>("Count", hearts.transform);
		ShopScene.Build();
		FriendsScene.Build();
		CollectionScene.Build();
		VisitScene.Build();
		AppScene.Cage();
	}

	/// <summary>MainManager, in every scene that the game runs in (it keeps the first one), with its music and sounds.</summary>
	public static MainManager Main()
	{
		MainManager main = Add<MainManager>("MainManager");
		foreach (MainManager.BgmType bgm in System.Enum.GetValues(typeof(MainManager.BgmType)))
			main.bgmList.Add(Add<AudioSource>(bgm.ToString(), main.transform));
		for (MainManager.SoundType se = 0; se < MainManager.SoundType.Max; se++)
			main.soundList.Add(Add<AudioSource>(se.ToString(), main.transform));
		// お知らせダイアログ: OK (or the version check's OK), No, and for news a close button and "hide for days"
		MessageWindow dialog = Window("InformationDialog", main.transform);
		Transform window = dialog.window.transform;
		main.informationDialog = dialog;
		main.informationDialogTitle = Add<UILabel>("Title", window);
		main.positiveMessage = Button("OK", window, main.gameObject, "InformationDialogPositive", dialog.gameObject, "Close");
		main.positiveMessageVerCheck = main.positiveMessage.gameObject.AddComponent<TouchMessage>();
		main.positiveMessageVerCheck.sendObjects = main.positiveMessage.sendObjects;
		main.informationDialogPositiveObject = main.positiveMessage.gameObject;
		main.informationDialogPositiveLabel = Add<UILabel>("Label", main.informationDialogPositiveObject.transform);
		main.informationDialogNegativeObject = Button("No", window, main.gameObject, "InformationDialogNegative", dialog.gameObject, "Close").gameObject;
		main.informationDialogNegativeLabel = Add<UILabel>("Label", main.informationDialogNegativeObject.transform);
		main.informationDialogCloseObject = Button("Close", window, main.gameObject, "InformationDialogNegative", dialog.gameObject, "Close").gameObject;
		GameObject check = Button("HideCheck", window, main.gameObject, "CheckNewsLater").gameObject;
		Set(main, "informationCheckObject", check);
		Set(main, "informationCheckSprite", Add<UISprite>("Check", check.transform));
		Set(main, "informationCheckLabel", Add<UILabel>("Label", check.transform));
		AppScene.Build(main);
		return main;
	}

	/// <summary>A MessageWindow whose body (window) holds its text, and its title when it shows one.</summary>
	public static MessageWindow Window(string name, Transform parent, bool title = false)
	{
		MessageWindow w = Add<MessageWindow>(name, parent);
		w.window = new GameObject("Window");
		w.window.transform.parent = w.transform;
		w.textMesh = Add<UILabel>("Text", w.window.transform);
		if (title) w.titleLabel = Add<UILabel>("Title", w.window.transform);
		return w;
	}

	/// <summary>A button (collider with TouchMessage): a tap sends each (object, method) pair its message.</summary>
	public static TouchMessage Button(string name, Transform parent, params object[] targets)
	{
		TouchMessage button = Add<TouchMessage>(name, parent);
		button.sendObjects = new List<CountDown.SendObject>();
		for (int i = 0; i + 1 < targets.Length; i += 2)
			button.sendObjects.Add(new CountDown.SendObject { sendObject = (GameObject)targets[i], methodName = (string)targets[i + 1] });
		return button;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return g.AddComponent<T>();
	}

	/// <summary>An object that the scene holds inactive.</summary>
	public static T Hidden<T>(string name, Transform parent) where T : Component
	{
		T c = Add<T>(name, parent);
		c.gameObject.SetActive(false);
		return c;
	}

	/// <summary>A serialized field that the scene file sets, private ones too.</summary>
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
