using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the Cage scene file holds for the collection roulette, the collection list and the achievements: the sprites'
/// atlases, the roulette board with its target template, the collection items, the achievement list with its row template,
/// and the windows that show a reward. Everything left null is filled by SceneFill.
/// </summary>
public static class CollectionScene
{
	static UIAtlas normal;

	public static void Build()
	{
		MainManager main = MainManager.instance ? MainManager.instance : Object.FindObjectOfType<MainManager>();
		CageManager cage = Object.FindObjectOfType<CageManager>();
		main.catAtlasList = Atlases(main);
		cage.unlockManager = Unlock();
		cage.achieveManager = Achieve();
		Roulette(cage);
		Collection();
	}

	/// <summary>The atlases a sprite can be switched to (art is not shipped: an atlas is its name).</summary>
	static CatAtlasList Atlases(MainManager main)
	{
		// MainManager lives on from the first scene that made it: its atlases are given once (the Title's filler gives no animals' atlases)
		if (main.catAtlasList && main.catAtlasList.normalSprite && main.catAtlasList.normalSprite.atlas && main.catAtlasList.catAtlasList.Count > 0)
		{
			normal = main.catAtlasList.normalSprite.atlas;
			return main.catAtlasList;
		}
		CatAtlasList list = main.catAtlasList ? main.catAtlasList : Scenes.Add<CatAtlasList>("catAtlasList", main.transform);
		list.catAtlasList.Clear();
		GameObject assets = new GameObject("atlases");
		assets.transform.parent = list.transform;
		assets.SetActive(false);
		normal = Scenes.Add<UIAtlas>("normal", assets.transform);
		list.normalSprite = Sprite("normalSprite", assets.transform);
		list.shopAtlas = Scenes.Add<UIAtlas>("shop", assets.transform);
		list.itemAtlas = Scenes.Add<UIAtlas>("item", assets.transform);
		list.animetionAtlas = Scenes.Add<UIAtlas>("animetion", assets.transform);
		for (int i = 1; i <= 4; i++) list.catAtlasList.Add(Scenes.Add<UIAtlas>("cat" + i, assets.transform));
		return list;
	}

	static UISprite Sprite(string name, Transform parent)
	{
		UISprite sprite = Scenes.Add<UISprite>(name, parent);
		sprite.atlas = normal;
		return sprite;
	}

	/// <summary>A window that starts closed; its body is the child "window".</summary>
	static MessageWindow Window(string name, Transform parent)
	{
		MessageWindow w = Scenes.Add<MessageWindow>(name, parent);
		w.window = new GameObject("window");
		w.window.transform.parent = w.transform;
		return w;
	}

	static UnlockManager Unlock()
	{
		UnlockManager unlock = Scenes.Add<UnlockManager>("UnlockManager");
		unlock.unlockWindow = Window("unlockWindow", unlock.transform);
		unlock.itemSprite = Sprite("itemSprite", unlock.unlockWindow.window.transform);
		unlock.itemLabel = Scenes.Add<UILabel>("itemLabel", unlock.unlockWindow.window.transform);
		return unlock;
	}

	/// <summary>AchieveManager: its window holds the scrolled panel with the row template; rows stack 95 below it.</summary>
	static AchieveManager Achieve()
	{
		AchieveManager achieve = Scenes.Add<AchieveManager>("AchieveManager");
		achieve.achieveWindow = Window("achieveWindow", achieve.transform);
		UIPanel panel = Scenes.Add<UIPanel>("Panel", achieve.achieveWindow.window.transform);
		Scenes.Set(achieve, "panel", panel);
		AchieveBase row = Scenes.Add<AchieveBase>("AchieveBase", panel.transform);
		row.transform.localPosition = new Vector3(0, 200, 0);
		row.itemSprite = Sprite("itemSprite", row.transform);
		achieve.achieveBase = row;
		achieve.getItemWindow = Window("getItemWindow", achieve.transform);
		achieve.getItemSprite = Sprite("getItemSprite", achieve.getItemWindow.window.transform);
		UILabel badge = Scenes.Add<UILabel>("AchieveBadge", achieve.transform);
		achieve.achieveNumObjectList = new List<GameObject> { badge.gameObject };
		achieve.achieveNumLabelList = new List<UILabel> { badge };
		return achieve;
	}

	/// <summary>CollectionRoulette: the board with its target template, the pointing finger and the cat under the hidden
	/// parent; a bought spin (the buy window's success) starts it, the ad button's result starts it too.</summary>
	static void Roulette(CageManager cage)
	{
		CollectionRoulette roulette = Scenes.Add<CollectionRoulette>("CollectionRoulette");
		Transform t = roulette.transform;
		roulette.activeFalseObject = new GameObject("activeFalseObject");
		roulette.activeFalseObject.transform.parent = t;
		roulette.activeFalseObject.SetActive(false);
		Transform shown = roulette.activeFalseObject.transform;
		roulette.fillterPanelObject = new GameObject("fillterPanelObject");
		roulette.fillterPanelObject.transform.parent = t;
		roulette.fillterPanelObject.SetActive(false);
		roulette.board = new GameObject("board");
		roulette.board.transform.parent = shown;
		RouletteTarget target = Scenes.Add<RouletteTarget>("target", roulette.board.transform);
		target.frameSprite = Sprite("frameSprite", target.transform);
		target.itemObject = new GameObject("itemObject");
		target.itemObject.transform.parent = target.transform;
		target.itemSprite = Sprite("itemSprite", target.itemObject.transform);
		target.itemNum = Scenes.Add<UILabel>("itemNum", target.itemObject.transform);
		roulette.targetBase = target;
		roulette.finger = Sprite("finger", shown);
		roulette.finger.spriteName = "finger";
		roulette.baloon = new GameObject("baloon");
		roulette.baloon.transform.parent = shown;
		roulette.baloonLabel = Scenes.Add<UILabel>("baloonLabel", roulette.baloon.transform);
		roulette.startButtonCollider = Scenes.Add<BoxCollider>("startButton", shown);
		GameObject cat = new GameObject("cat");
		cat.transform.parent = shown;
		roulette.catIconSprite = Scenes.Add<CatManager>("catIcon", cat.transform);
		roulette.catIconSprite.iconFlag = true;
		roulette.catIconSprite.cageManager = cage;
		roulette.catIconSprite.trainingLevelManager = Scenes.Add<TrainingLevelManager>("trainingLevelManager", roulette.catIconSprite.transform);
		roulette.catIconSprite.trainingLevelManager.cageManager = cage;
		roulette.catIconSprite.trainingLevelManager.gameObject.SetActive(false);	// an icon pet is not trained
		roulette.getItemWindow = Window("getItemWindow", t);
		roulette.getItemWindow.closeFinishMethodList.Add(new CallMethod(roulette.gameObject, "EndAnime"));
		roulette.getItemSprite = Sprite("getItemSprite", roulette.getItemWindow.window.transform);
		roulette.getItemNumLabel = Scenes.Add<UILabel>("getItemNumLabel", roulette.getItemWindow.window.transform);
		roulette.getItemWindowfirst = Window("getItemWindowfirst", t);
		roulette.getItemSpritefirst = Sprite("getItemSpritefirst", roulette.getItemWindowfirst.window.transform);
		roulette.tweetButton = Scenes.Add<NormalTweetButton>("tweetButton", roulette.getItemWindowfirst.window.transform);
		roulette.tweetButton.twitterOnly = true;
		roulette.tweetButton.target = roulette.gameObject;
		roulette.tweetButton.methodName = "TwitterSuccsess";
		roulette.loginWindow = Window("loginWindow", t);
		UnityAdsManager ad = Scenes.Add<UnityAdsManager>("adButton", roulette.loginWindow.window.transform);
		ad.target = roulette.gameObject;
		ad.resultMethod = "UnityAdsResult";
		roulette.payItemSprite = Sprite("payItemSprite", t);
		roulette.priceLabel = Scenes.Add<UILabel>("priceLabel", t);
		roulette.coinNum = Scenes.Add<UILabel>("coinNum", t);
		BuyDiamondButton button = Scenes.Add<BuyDiamondButton>("collectionRouletteButton", t);
		button.itemType = BuyDiamondButton.ItemType.CollectionGacha;
		button.buyWindow = Scenes.Add<BuyDiamondWindow>("buyWindow", t);
		button.buyWindow.buySccessMethodList.Add(new CallMethod(roulette.gameObject, "TouchStart"));
		roulette.collectionRouletteButton = button;
	}

	/// <summary>CollectionManager's list: one CollectionItem a kind, in the master's order, sharing the description window.</summary>
	static void Collection()
	{
		CollectionManager collection = Scenes.Add<CollectionManager>("CollectionManager");
		collection.collectionWindow = Window("collectionWindow", collection.transform);
		MessageWindow description = Window("descriptionWindow", collection.transform);
		for (int i = 0; i < CollectionManager.Collection_Type_Num; i++)
		{
			CollectionItem item = Scenes.Add<CollectionItem>("item" + (i + 1), collection.collectionWindow.window.transform);
			item.transform.localPosition = new Vector3(-150 + (i % 4) * 100, 300 - (i / 4) * 100, 0);
			item.sprite = Sprite("sprite", item.transform);
			item.numLabel = Scenes.Add<UILabel>("numLabel", item.transform);
			item.itemMessageWindow = description;
			collection.collectionItemList.Add(item);
		}
	}
}
