using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Category = BuyDiamondWindow.Category;

/// <summary>The collection roulette, the collection list, the achievements and the Play Games ids.</summary>
public class CollectionTests
{
	static CollectionRoulette Cage()
	{
		CollectionRoulette.RouletteBonusFlag = false;
		TestGame.Start();
		TestGame.Run("frames 3", "tap Title", "frames 2");
		CollectionRoulette roulette = Object.FindObjectOfType<CollectionRoulette>();
		TestGame.Until(() => CollectionRoulette.RouletteBonusFlag);
		return roulette;
	}

	static void Spin(CollectionRoulette roulette)
	{
		TestGame.Until(() => roulette.rouletteOkFlag);
		TestGame.Run("frames 1");
		Assert.True(roulette.startButtonCollider.enabled);
		TestGame.Run("call CollectionRoulette CatStart", "frames 30");
		Assert.False(roulette.startButtonCollider.enabled);
		TestGame.Until(() => roulette.getItemWindow.openFlag);
	}

	[Fact]
	public void ACoinSpinLandsOnThePrizeTheOddsChoseAndGivesIt()
	{
		CollectionRoulette roulette = Cage();
		Assert.Contains(CollectionRoulette.roulette_list, r => r.gacca_id == 2);	// the server's list
		SaveData.instance.data.coinNum = 500;
		TestGame.Run("call CollectionRoulette OpenCollectionRouletteWindow", "frames 1", "call CollectionRoulette/buyWindow BuyStart", "frames 1");
		Assert.Equal(200, SaveData.instance.data.coinNum);
		Assert.Equal(6, roulette.targetList.Count);
		Spin(roulette);
		Assert.Equal(roulette.prizeNo, roulette.targetNo);
		CollectionRoulette.Category won = roulette.categoryList[roulette.targetNo];
		Category category = won.category[roulette.pieceListNo];
		int num = won.itemNum[roulette.pieceListNo];
		string screen = TestGame.Run("screen");
		Assert.Contains("getItemSprite <" + roulette.getItemSprite.spriteName + ">", screen);
		if (category == Category.Coin) Assert.Equal(200 + num, SaveData.instance.data.coinNum);
		if (category == Category.Collection) Assert.Equal(1, SaveData.instance.collectionNumList[won.itemId[roulette.pieceListNo] - 1]);
		if (category == Category.LifeUp) Assert.Equal(5 + num, SaveData.instance.data.chancePoint);
		if (category == Category.Diamond) Assert.Equal(num, SaveData.instance.data.diamondPoint);
		TestGame.Run("call CollectionRoulette/getItemWindow Close", "frames 30");
		Assert.False(roulette.activeFalseObject.activeSelf);
	}

	[Fact]
	public void ShortOfCoinsTheNotEnoughWindowOpensAndNothingSpins()
	{
		CollectionRoulette roulette = Cage();
		SaveData.instance.data.coinNum = 299;
		TestGame.Run("call CollectionRoulette OpenCollectionRouletteWindow", "frames 1", "call CollectionRoulette/buyWindow BuyStart", "frames 1");
		Assert.Contains("[\"Not enough Coin.\"]", TestGame.Run("screen"));
		Assert.Equal(299, SaveData.instance.data.coinNum);
		Assert.False(roulette.activeFalseObject.activeSelf);
	}

	[Fact]
	public void AnAdOrAShareStartsAFreeSpin()
	{
		CollectionRoulette roulette = Cage();
		TestGame.Run("call CollectionRoulette/loginWindow Open", "frames 1");
		string log = TestGame.Log(() => TestGame.Run("call CollectionRoulette/loginWindow/window/adButton Show", "frames 1"));
		Assert.Contains("played to the end", log);
		Assert.False(roulette.loginWindow.openFlag);
		Assert.True(roulette.activeFalseObject.activeSelf);
		Spin(roulette);
		TestGame.Run("call CollectionRoulette/getItemWindow Close", "frames 30");
		// the share roulette (gacca 2) is set up after the tweet
		TestGame.Run("call CollectionRoulette TwitterSuccsess", "frames 1");
		Assert.Equal(3, roulette.targetList.Count);
		Spin(roulette);
	}

	[Fact]
	public void ThePriceAndCurrencyAreTheServersOnceItsListComes()
	{
		CollectionRoulette.RouletteBonusFlag = false;
		TestGame.Start();
		TestGame.Until(() => TestGame.server.Table("gacca").Count > 0);
		TestGame.server.Table("gacca")[0]["weight"] = 500;
		TestGame.server.Table("gacca")[0]["e_cat"] = (int)Category.POINT;
		TestGame.Run("frames 3", "tap Title", "frames 2");
		TestGame.Until(() => CollectionRoulette.RouletteBonusFlag);
		TestGame.Run("frames 1", "call CollectionRoulette OpenCollectionRouletteWindow", "frames 1");
		Assert.Contains("priceLabel [\"x500\"]", TestGame.Run("screen CollectionRoulette"));
		Assert.Equal(500, BuyDiamondButton.itemList[19].itemPrice);
		Assert.Equal(BuyDiamondButton.CurrencyType.POLKADOT, BuyDiamondButton.itemList[19].currency);
	}

	[Fact]
	public void TheShareRouletteTakesNoMissOfTheCoinRoulette()
	{
		CollectionRoulette roulette = Cage();
		SaveData.instance.collectionNumList[6] = SaveData.instance.collectionNumList[7] = 1;	// the share roulette's piece 3 is owned
		TestGame.Run("call CollectionRoulette TwitterSuccsess", "frames 1");
		Assert.Equal(new[] { Category.Coin, Category.LifeUp }, roulette.categoryList.Select(c => c.category[0]));
		Assert.Equal(2, roulette.targetList.Count);
	}

	[Fact]
	public void TheOddsFollowTheWeightsAndThePriceComesFromPieceZero()
	{
		CollectionRoulette roulette = Cage();
		Assert.Equal(300, CollectionRoulette.RoulettePrice);
		Assert.Equal((int)Category.Coin, CollectionRoulette.PayItem);
		TestGame.Run("call CollectionRoulette OpenCollectionRouletteWindow", "frames 1");
		Assert.Equal(BuyDiamondButton.CurrencyType.Coin, BuyDiamondButton.itemList[19].currency);
		Assert.Equal(300, BuyDiamondButton.itemList[19].itemPrice);
		roulette.categoryList = new List<CollectionRoulette.Category> {
			new CollectionRoulette.Category { percentage = 10 }, new CollectionRoulette.Category { percentage = 40 }, new CollectionRoulette.Category { percentage = 50 } };
		MethodInfo start = typeof(CollectionRoulette).GetMethod("CatStart", BindingFlags.Instance | BindingFlags.NonPublic);
		int[] count = new int[3];
		for (int i = 0; i < 2000; i++) { start.Invoke(roulette, null); count[roulette.prizeNo]++; }
		Assert.InRange(count[0], 140, 260);
		Assert.InRange(count[1], 700, 900);
		Assert.InRange(count[2], 880, 1120);
	}

	[Fact]
	public void TheCollectionShowsCountsSilhouettesAndDescriptions()
	{
		Cage();
		SaveData.instance.collectionNumList[0] = 2;
		TestGame.Run("call CollectionManager Open", "frames 1");
		string screen = TestGame.Run("screen");
		Assert.Contains("item1\n        sprite <c_1_1>\n        numLabel [\"2\"]", screen);
		Assert.Contains("item6\n        sprite <c_2_2>\n        numLabel [\"0\"]", screen);
		Assert.Equal(Color.black, Shell.Find("CollectionManager/collectionWindow/window/item6/sprite").GetComponent<UISprite>().color);
		TestGame.Run("call CollectionManager/collectionWindow/window/item6 OpenItemMessageWindow", "frames 1");
		Assert.DoesNotContain("Acorn", TestGame.Run("screen"));
		TestGame.Run("call CollectionManager/collectionWindow/window/item1 OpenItemMessageWindow", "frames 1");
		Assert.Contains("titleLabel [\"Acorn\"]", TestGame.Run("screen"));
	}

	[Fact]
	public void StrokesStageClearsAndPlayTimeShowInTheListAndARewardIsGivenOnce()
	{
		Cage();
		CatManager.StrokeNum = 10;
		SaveData.instance.data.stageClearTotal = 20;
		SaveData.instance.data.playTime = 3 * 3600 - 1;
		SceneManager2.instance.Load("Cage");
		TestGame.Run("frames 2", "call AchieveManager Open", "frames 1");
		AchieveManager achieve = Object.FindObjectOfType<AchieveManager>();
		string screen = TestGame.Run("screen");
		Assert.Contains("conditionLabel [\"Please stroke the animals\"]\n          conditionNumLabel [\"10/10\"]", screen);
		Assert.Contains("conditionLabel [\"Stage clear\"]\n          conditionNumLabel [\"20/50\"]", screen);
		Assert.Contains("conditionLabel [\"Play time\"]\n          conditionNumLabel [\"2/3\"]", screen);
		Assert.Contains("AchieveBadge [\"1\"]", screen);
		AchieveBase row = achieve.achieveFrameList[0];
		Assert.True(row.getButton.activeSelf);
		TestGame.Run("call AchieveManager/achieveWindow/window/Panel/Achieve1 GetItem", "frames 1");
		TestGame.Run("call AchieveManager/achieveWindow/window/Panel/Achieve1 GetItem", "frames 1");
		Assert.Equal(1, SaveData.instance.data.diamondPoint);
		Assert.Equal(1, SaveData.instance.data.strokeAchieveId);
		Assert.True(achieve.getItemWindow.openFlag);
		screen = TestGame.Run("screen");
		Assert.Contains("conditionNumLabel [\"10/30\"]", screen);
		Assert.Contains("clearLabel", screen);
		Assert.DoesNotContain("AchieveBadge", screen);
	}

	[Fact]
	public void StrokingToAThresholdTellsThePlayer()
	{
		CatManager pet = HomeTests.StartWithPet();
		CatManager.StrokeNum = 8;
		for (int i = 0; i < 2; i++)
		{
			pet.ChangeMotion(CatManager.MotionType.None);
			TestGame.Run("call CageManager/Cat1 SetStroke", "frames 1");
		}
		Assert.Equal(10, CatManager.StrokeNum);
		Assert.Contains("unlockWindow\n    window\n      itemSprite <diamond>\n      itemLabel [\"x1\"]", TestGame.Run("screen"));
	}

	[Fact]
	public void AchievementThresholdsRiseInOrderAndOnlyAnExactCountReachesOne()
	{
		for (AchieveManager.AchieveType type = 0; type < AchieveManager.AchieveType.Max; type++)
		{
			List<AchieveManager.Achieve> list = AchieveManager.GetAchieveList(type);
			for (int i = 0; i < list.Count; i++)
			{
				Assert.Equal(i, list[i].id);
				Assert.Equal(type, list[i].achieveType);
				if (i > 0) Assert.True(list[i - 1].conditionNum < list[i].conditionNum);
			}
		}
		Assert.Null(AchieveManager.GetAchieveList(AchieveManager.AchieveType.Max));
		Assert.Equal(1, AchieveManager.CheckAchieve(AchieveManager.AchieveType.Stroke, 30).id);
		Assert.Null(AchieveManager.CheckAchieve(AchieveManager.AchieveType.Stroke, 31));
		Assert.Null(AchieveManager.CheckAchieve(AchieveManager.AchieveType.Stroke, 9));
	}

	[Fact]
	public void PlayGamesIdsComeFromTheTabSeparatedText()
	{
		Cross.GooglePlayGamesAchievementId ids = new Cross.GooglePlayGamesAchievementId();
		Assert.Equal(string.Empty, ids.GetId(GooglePlayGamesAchievementIdName.Stroke_10));
		typeof(Cross.GooglePlayGamesAchievementId).GetField("excel", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(ids, Resources.Load<TextAsset>("GooglePlayGamesAchievementId"));
		typeof(Cross.GooglePlayGamesAchievementId).GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ids, null);
		Assert.Equal("achievement_stroke_100", ids.GetId(GooglePlayGamesAchievementIdName.Stroke_100));
		Assert.Equal(1000, ids.GetValue(GooglePlayGamesAchievementIdName.Eat_1000));
		Assert.Equal(string.Empty, ids.GetId((GooglePlayGamesAchievementIdName)99));
		string log = TestGame.Log(() => Cross.GooglePlayGamesInitialize.CheckAchieveStroke());
		Assert.Contains("signed in False", log);
	}
}
