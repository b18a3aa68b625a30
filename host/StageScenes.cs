using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Scenes;

/// <summary>The stage scenes: stage select, the stage editor, the puzzle stage and the race.</summary>
public static class StageScenes
{
	/// <summary>
	/// Stage select: the stage map's icons (named by stage number, as the dog finds them), the stage unlock button, the dog,
	/// the ready window (its Play spends a life), the hearts with their buy button, the players' stages and the create-stage
	/// button, wired to open the editor.
	/// </summary>
	public static void StageSelect()
	{
		Main();
		StageSelectManager select = Add<StageSelectManager>("StageSelectManager");
		select.readyWindow = Window("ReadyWindow", select.transform);
		UISprite play = Add<UISprite>("Play", select.readyWindow.window.transform);
		UIButtonOn(play, Wire(select, "Play", play.gameObject));
		select.heart = Add<Heart>("Hearts");
		select.heart.heartBase = Add<UISprite>("Heart", select.heart.transform);
		select.heart.heartBase.spriteName = "life";
		select.lifeButton = Add<BuyDiamondButton>("LifeButton", select.heart.transform);
		StageMapManager map = Add<StageMapManager>("StageMap");
		// one icon a stage of Resources/StageData
		for (int i = 1; i <= 9; i++)
		{
			UISprite icon = Add<UISprite>(i.ToString("000"), map.transform);
			icon.spriteName = "stage_icon";
			icon.transform.localPosition = new Vector3(0.4f * i, 0.2f * i, 0);
			UIButtonOn(icon, Wire(select, "OpenReadyWindow", icon.gameObject, null));
		}
		// ステージ解放: ダイヤで買うと次のステージが開く
		BuyDiamondButton unlock = Add<BuyDiamondButton>("StageUnlockButton");
		unlock.itemType = BuyDiamondButton.ItemType.StageUnlock;
		BuyCheckWindow check = Add<BuyCheckWindow>("NotEnough");
		check.messageWindow = Window("Window", check.transform);
		unlock.buyWindow = ShopScene.BuyWindow("StageUnlockWindow", check);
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
		EventScene.Build();
	}

	/// <summary>The stage editor: the grid of CreateBlock cells, the palette of block kinds (one a mode), the goal counters and the windows.</summary>
	public static void CreateStage()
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
	public static void Stage()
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
		blocks.resultWindow.shareButton = Add<StageShareButton>("StageShareButton", blocks.resultWindow.transform);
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
	public static void Race()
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
			// the poses and marks: only running, the player's mark and the tap hint show at the start
			foreach (string pose in new[] { "run", "playerMark", "hukidashi2", "hurdle", "eat", "giveUp", "sweat", "none", "stroke", "jump", "hukidashi2_2" })
			{
				UISprite sprite = Add<UISprite>(pose, racer.transform);
				sprite.spriteName = "race_" + pose;
				sprite.gameObject.SetActive(pose == "run" || pose == "playerMark" || pose == "hukidashi2");
				Set(racer, pose, sprite.gameObject);
			}
			racer.runspeed = racer.gameObject.AddComponent<RunSpeed>();
			racer.runspeed.run = racer.run;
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
}
