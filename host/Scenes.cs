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
		Engine.RegisterScene("StageSelect000", StageSelect);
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
		MainManager main = Add<MainManager>("MainManager");
		main.catAtlasList = Add<CatAtlasList>("CatAtlasList", main.transform);
		(main.catAtlasList.normalSprite = Add<UISprite>("NormalSprite", main.catAtlasList.transform)).atlas = Add<UIAtlas>("NormalAtlas", main.catAtlasList.transform);
		TitleManager title = Add<TitleManager>("Title");
		Add<UISprite>("Logo", title.transform).spriteName = "title_logo";
		Add<TitleAdOpner>("TitleAdOpner").adController = Add<Cross.Android.Ad.AdController>("TitleAd");
	}

	static void Cage()
	{
		Add<MainManager>("MainManager");
		PetScene.Build(Add<CageManager>("CageManager"));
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
	}

	static void StageSelect()
	{
		CreateStageButton create = Add<CreateStageButton>("CreateStageButton");
		create.sprite = Add<UISprite>("Button", create.transform);
		create.sprite.spriteName = "create_stage";
		create.colider = create.gameObject.AddComponent<BoxCollider>();
		create.lockObj = Add<UISprite>("Lock", create.transform).gameObject;
		create.lockObj.GetComponent<UISprite>().spriteName = "lock";
		create.finger = Add<UISprite>("Finger", create.transform).gameObject;
		create.finger.GetComponent<UISprite>().spriteName = "finger";
		create.finger.SetActive(false);
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return g.AddComponent<T>();
	}

	/// <summary>A serialized field that the scene file sets, private ones too.</summary>
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
