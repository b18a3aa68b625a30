using System.Collections.Generic;
using System.Linq;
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
		Engine.RegisterScene("StageSelect000", StageSelect);
		Engine.RegisterScene("CreateStage", CreateStage);
		Engine.RegisterScene("Stage", Stage);
		Engine.RegisterScene("Race", Race);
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
	}

	static void Cage()
	{
		Main();
		CageManager cage = Add<CageManager>("CageManager");
		// the name inputs start hidden: the tutorial and the status window open them
		cage.nameInputWindow = Hidden<NameInputWindow>("NameInputWindow", cage.transform);
		cage.catStatusWindow = Add<CatStatusWindow>("CatStatusWindow", cage.transform);
		cage.catStatusWindow.catNameInputWindow = Hidden<NameInputWindow>("CatNameInputWindow", cage.catStatusWindow.transform);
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
	}

	/// <summary>MainManager, in every scene that the game runs in (it keeps the first one), with its music and sounds.</summary>
	static MainManager Main()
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
		return main;
	}

	/// <summary>A MessageWindow whose body (window) holds its text.</summary>
	public static MessageWindow Window(string name, Transform parent)
	{
		MessageWindow w = Add<MessageWindow>(name, parent);
		w.window = new GameObject("Window");
		w.window.transform.parent = w.transform;
		w.textMesh = Add<UILabel>("Text", w.window.transform);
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

	/// <summary>
	/// Stage select: the stage map's icons (named by stage number, as the dog finds them), the dog, the ready window,
	/// the players' stages and the create-stage button, wired to open the editor.
	/// </summary>
	static void StageSelect()
	{
		Main();
		StageSelectManager select = Add<StageSelectManager>("StageSelectManager");
		select.readyWindow = Window("ReadyWindow", select.transform);
		UIButtonOn(Add<UISprite>("Play", select.readyWindow.window.transform), Wire(SceneManager2.instance, "Load", "Stage"));
		StageMapManager map = Add<StageMapManager>("StageMap");
		for (int i = 1; i <= 3; i++)
		{
			UISprite icon = Add<UISprite>(i.ToString("000"), map.transform);
			icon.spriteName = "stage_icon";
			icon.transform.localPosition = new Vector3(0.4f * i, 0.2f * i, 0);
			UIButtonOn(icon, Wire(select, "OpenReadyWindow", icon.gameObject, null));
		}
		Add<Dog>("Dog");
		UserStageManager users = Add<UserStageManager>("UserStageManager");
		users.stageBase = Add<UserStage>("UserStage", users.transform);
		users.stageBase.transform.localPosition = new Vector3(-120, -200, 0);
		users.stageBase.stageSelectManager = select;

		CreateStageButton create = Add<CreateStageButton>("CreateStageButton");
		create.sprite = Add<UISprite>("Button", create.transform);
		create.sprite.spriteName = "create_stage";
		create.colider = create.gameObject.AddComponent<BoxCollider>();
		create.lockObj = Add<UISprite>("Lock", create.transform).gameObject;
		create.lockObj.GetComponent<UISprite>().spriteName = "lock";
		create.finger = Add<UISprite>("Finger", create.transform).gameObject;
		create.finger.GetComponent<UISprite>().spriteName = "finger";
		create.finger.SetActive(false);
		UIButtonOn(create, Wire(create, "Click"), Wire(SceneManager2.instance, "Load", "CreateStage"));
	}

	/// <summary>The stage editor: the grid of CreateBlock cells, the palette of block kinds (one a mode), the goal counters and the windows.</summary>
	static void CreateStage()
	{
		Main();
		CreateStageModeManager mode = Add<CreateStageModeManager>("CreateStageModeManager");
		mode.blockManager = Add<CreateBlockManager>("CreateBlockManager");
		mode.blockManager.blockBase = Add<CreateBlock>("BlockBase", mode.blockManager.transform);
		mode.blockManager.blockBase.gameObject.AddComponent<BoxCollider>();
		foreach (string goal in new[] { "clearPanelNum", "clearBlockNum", "clearFlowerNum" })
		{
			UISprite icon = Add<UISprite>(goal, mode.transform);
			Set(mode, goal, icon.gameObject);
			Set(mode, goal + "Label", Add<UILabel>("Label", icon.transform));
		}
		mode.errorWindow = Window("ErrorWindow", mode.transform);
		mode.errorLabel = mode.errorWindow.textMesh;
		mode.tryMessageWindow = Window("TryMessageWindow", mode.transform);
		UIButtonOn(Add<UISprite>("Try", mode.tryMessageWindow.window.transform), Wire(SceneManager2.instance, "Load", "Stage"));
		foreach (string input in new[] { "inputRestTouch", "inputColor" })
		{
			MessageWindow window = Window(input + "Window", mode.transform);
			Set(mode, input + "Window", window);
			Set(mode, input == "inputColor" ? "inputBlockNumLabel" : "inputRestTouchLabel", Add<UIInput>("Input", window.window.transform));
		}
		GameObject palette = new GameObject("Palette");
		for (int m = 0; m < CreateBlock.ModeString.Length; m++)
		{
			Palette p = Add<Palette>("Mode" + m, palette.transform);
			p.mode = m;
			p.gameObject.AddComponent<UISprite>().spriteName = CreateBlock.SpriteName[m];
			p.check = Add<UISprite>("Check", p.transform);
			p.check.spriteName = "check";
		}
	}

	/// <summary>
	/// The puzzle stage: GameManager with the block field, score, time gauge, score-locked door, result and menu
	/// (whose closing resumes the stage), the missions shown at the start, then the count-down that starts the stage.
	/// </summary>
	static void Stage()
	{
		Main();
		GameManager game = Add<GameManager>("GameManager");
		StageModeManager mode = Add<StageModeManager>("StageModeManager");
		BlockManager blocks = game.blockManager = Add<BlockManager>("BlockManager");
		blocks.blockBase = Add<UISprite>("BlockBase", blocks.transform);
		blocks.blockBase.gameObject.AddComponent<BoxCollider>();
		Add<UISprite>("Plate", blocks.blockBase.transform);
		blocks.stageModeManager = mode;
		game.timeGauge = mode.timeGauge = blocks.timeGauge = Add<TimeGauge>("TimeGauge");
		game.score = blocks.score = Add<Score>("Score");
		game.resultWindow = blocks.resultWindow = Add<ResultWindow>("ResultWindow");
		blocks.resultWindow.stars = new[] { 1, 2, 3 }.Select(i => Add<UISprite>("Star" + i, blocks.resultWindow.transform)).ToArray();
		blocks.playStatus = Add<Cross.WebService.StagePlayStatusPuzzle>("StagePlayStatus");
		LockDoor door = Add<LockDoor>("LockDoor", blocks.transform);
		door.gameObject.AddComponent<UISprite>().spriteName = "door";
		door.lockValue = 300;
		blocks.lockDoors.Add(door);
		game.menuWindow = Window("MenuWindow", game.transform);
		game.menuWindow.closeFinishMethodList.Add(new CallMethod(game.gameObject, "StopFinish"));
		game.effect = Add<Effect>("Effect");
		game.effect.effectLevel = new List<Effect.EffectLevel> {
			new Effect.EffectLevel { combo = 2, spriteName = "combo_good" },
			new Effect.EffectLevel { combo = 3, spriteName = "combo_great" },
			new Effect.EffectLevel { combo = 5, spriteName = "combo_excellent" } };
		MissionWindow mission = mode.missionWindow = Add<MissionWindow>("MissionWindow");
		mission.window = Window("Message", mission.transform);
		mission.blockManager = blocks;
		mission.stageModeManager = mode;
		CountDown count = Add<CountDown>("CountDown");
		count.numberStart = 3;
		count.frontObject = mission.window.window;
		count.sendObjects = new List<CountDown.SendObject> {
			new CountDown.SendObject { sendObject = game.gameObject, methodName = "StopFinish" },
			new CountDown.SendObject { sendObject = count.gameObject, methodName = "End" } };
	}

	/// <summary>The race: the player and three rivals (RootHumSter) on their lanes, each lane with a hurdle and food; the player's tap point.</summary>
	static void Race()
	{
		Main();
		RaceModeManager race = Add<RaceModeManager>("RaceModeManager");
		TapPoint tap = Add<TapPoint>("TapPoint");
		for (int i = 0; i < 4; i++)
		{
			Transform lane = new GameObject("Lane" + i).transform;
			lane.localPosition = new Vector3(0, -120 * i, 0);
			RootHumSter racer = Add<RootHumSter>(i == 0 ? "Player" : "Rival" + i, lane);
			racer.cpuFlag = i > 0;
			racer.gluttonous = 250;
			racer.tapPoint = tap;
			racer.run = new GameObject("run");
			racer.run.transform.parent = racer.transform;
			racer.runspeed = racer.gameObject.AddComponent<RunSpeed>();
			racer.runspeed.run = racer.run;
			foreach (string pose in new[] { "hurdle", "eat", "giveUp", "sweat", "none", "stroke", "jump", "hukidashi2_2" })
			{
				GameObject g = new GameObject(pose);
				g.transform.parent = racer.transform;
				g.SetActive(false);
				Set(racer, pose, g);
			}
			racer.hukidashi = Window("hukidashi", racer.transform);
			racer.rankWindow = Window("rankWindow", racer.transform);
			racer.rankSprite = Add<UISprite>("rankSprite", racer.rankWindow.window.transform);
			racer.hurdleobj = Add<UISprite>("Hurdle", lane).gameObject;
			racer.hurdleobj.transform.localPosition = new Vector3(1000, 0, 0);
			racer.food = Add<UISprite>("Food", lane);
			racer.foodobj = racer.food.gameObject;
			racer.foodobj.transform.localPosition = new Vector3(1800, 0, 0);
			for (DressUp.Type type = DressUp.Type.head; type < DressUp.Type.Max; type++)
			{
				DressUp dress = Add<DressUp>(type.ToString(), racer.transform);
				dress.type = type;
				dress.gameObject.AddComponent<UISprite>().spriteName = type.ToString();
			}
			Set(racer, "dressSet", true);
			race.racers.Add(racer);
		}
		tap.player = race.racers[0];
	}

	/// <summary>An NGUI button on the widget's object: a collider and what its click calls.</summary>
	static void UIButtonOn(Component widget, params EventDelegate[] onClick)
	{
		if (widget.GetComponent<Collider>() == null) widget.gameObject.AddComponent<BoxCollider>();
		widget.gameObject.AddComponent<UIButton>().onClick.AddRange(onClick);
	}

	/// <summary>A method wired to a button in the scene, with its arguments.</summary>
	static EventDelegate Wire(MonoBehaviour target, string method, params object[] args)
	{
		EventDelegate del = new EventDelegate(target, method);
		for (int i = 0; i < args.Length; i++) del.parameters[i].value = args[i];
		return del;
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
