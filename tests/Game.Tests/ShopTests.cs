/*
 * Drives the Cage scene's shops, lives and reward windows through TestGame command strings. It
 * then checks the save data, the scene objects and the rows the test server records. Most tests
 * enter through ToCage, which starts a fresh game and taps past the title, then set balances
 * directly through the Data shortcut, so every amount asserted follows from that set value. Open
 * tells whether a window is up by whether its Body child is active. The GetItem theories skip the
 * Cage and call BuyDiamondWindow.GetItem directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Category = BuyDiamondWindow.Category;
using Currency = BuyDiamondButton.CurrencyType;

/// <summary>The shops, coins, diamonds, hearts and rewards of the Cage scene.</summary>
public class ShopTests
{
	static SaveData.Data Data { get { return SaveData.instance.data; } }

	static void ToCage()
	{
		TestGame.Start();
		TestGame.Run("frames 3", "tap Title", "frames 2");
	}

	static bool Open(string window)
	{
		return Shell.Find(window + "/Body").activeSelf;
	}

	[Fact]
	public void FurnitureShopBuysTheItemPutsItInTheCageAndPostsThePurchase()
	{
		ToCage();
		// The bowl takes all 100 coins: the balance ends at 0 and the posted row reads usage 100,
		// before 100, after 0.
		Data.coinNum = 100;
		TestGame.Run("call FurnitureShop Open", "frames 1", "tap FurnitureShop/Body/Tabs/Bowl", "frames 1",
			"tap FurnitureShop/Body/Items/shop_icon_bowl_1", "frames 1", "tap ShopBuyWindow/Body/Yes", "frames 1");
		Assert.Equal(0, Data.coinNum);
		// A bought item is placed in the cage at once, with use_flag Cage1 and its sprite on the
		// cage's bowl.
		Assert.Equal((int)ORMAccess.UseFlagType.Cage1, SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Bowl, 1, 0).use_flag);
		Assert.Equal("bowl_1", Shell.Find("CageManager/NormalCage/Bowl/itemSprite").GetComponent<UISprite>().spriteName);
		Assert.True(Open("FurnitureShop/Success"));
		Assert.True(Shell.Find("FurnitureShop/Body/Items/shop_icon_bowl_1/useObject").activeSelf);
		// The purchase row reaches the server asynchronously, so the test waits for a row and
		// reads the last one. Server rows hold strings, which is why the expected values are
		// strings.
		TestGame.Until(() => TestGame.server.Table("userItems").Count > 0);
		Dictionary<string, object> row = TestGame.server.Table("userItems").Last();
		Assert.Equal(new object[] { "43", "1", "100", "100", "0" }, new[] { "item_category", "item_id", "coin_usage", "coin_before", "coin_after" }.Select(k => row[k]));
	}

	[Fact]
	public void FurnitureShortOfCoinsOpensTheNotEnoughWindowAndTakesNothing()
	{
		ToCage();
		// 99 coins is not enough for bed 1, so the balance must stay 99 and no bed may be added.
		Data.coinNum = 99;
		TestGame.Run("call FurnitureShop Open", "frames 1", "tap FurnitureShop/Body/Items/shop_icon_bed_1", "frames 1", "tap ShopBuyWindow/Body/Yes", "frames 1");
		Assert.True(Open("NotEnough"));
		Assert.Equal("Not enough Coin.", Shell.Find("NotEnough/Body/Text").GetComponent<UILabel>().text);
		Assert.Equal(99, Data.coinNum);
		Assert.Empty(SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Bed));
	}

	[Fact]
	public void CoinShopExchangesDiamondsForCoinsAndWhenShortOpensTheCheckWindow()
	{
		ToCage();
		// 12 diamonds buy the first coin pack exactly: diamonds end at 0 and coins at 1000. The
		// second tap of the same pack then finds no diamonds and opens NotEnough, leaving the
		// coins unchanged.
		Data.diamondPoint = 12;
		TestGame.Run("call CoinShop Open", "frames 1", "tap CoinShop/Body/CoinShopItem_1", "frames 1");
		Assert.Equal(0, Data.diamondPoint);
		Assert.Equal(1000, Data.coinNum);
		Assert.True(Open("CoinShop/Success"));
		TestGame.Run("tap CoinShop/Body/CoinShopItem_1", "frames 1");
		Assert.True(Open("NotEnough"));
		Assert.Equal(1000, Data.coinNum);
		TestGame.Until(() => TestGame.server.Table("userItems").Count > 0);
		// user_state03 of the last userItems row carries the coin total after the exchange.
		Assert.Equal("1000", TestGame.server.Table("userItems").Last()["user_state03"]);
	}

	[Fact]
	public void DiamondsForMoneyGoToTheStoreWhichAnswersUnpaid()
	{
		ToCage();
		TestGame.Run("call DiamondShop Open", "frames 1", "call DiamondShop/Body/Diamond OpenBuyWindow", "frames 1");
		Assert.Equal("x120", Shell.Find("DiamondBuyWindow/Body/Price").GetComponent<UILabel>().text);
		// The store answers unpaid here, so no diamonds are added and the buy window stays open.
		string log = TestGame.Log(() => TestGame.Run("tap DiamondBuyWindow/Body/Yes", "frames 1"));
		Assert.Contains("BillingControllerCustom.OnClickExecuteOnCode: unpaid", log);
		Assert.Equal(0, Data.diamondPoint);
		Assert.True(Open("DiamondBuyWindow"));
	}

	[Fact]
	public void HeartsShowTheLivesRefillOverTimeAndAreBoughtWithDiamonds()
	{
		ToCage();
		// With 3 lives, hearts up to heart_3 show. The refill timer is set to 1 second, which runs
		// out within the 30 frames below, adding the fourth life and its heart.
		Data.chancePoint = 3;
		Data.addChanceTimer = 1f;
		TestGame.Run("frames 1");
		Assert.True(Shell.Find("Hearts/heart_3").activeSelf);
		Assert.False(Shell.Find("Hearts/heart_4").activeSelf);
		TestGame.Run("frames 30");
		Assert.Equal(4, Data.chancePoint);
		Assert.True(Shell.Find("Hearts/heart_4").activeSelf);
		// 10 diamonds buy one life purchase: lives go from 4 to 9, so it adds 5 lives, and
		// diamonds go from 10 to 0.
		Data.diamondPoint = 10;
		TestGame.Run("call Hearts/LifeButton OpenBuyWindow", "frames 1", "tap BuyWindow/Body/Yes", "frames 1");
		Assert.Equal(9, Data.chancePoint);
		Assert.Equal(0, Data.diamondPoint);
	}

	[Fact]
	public void WithNoLifeLeftNoLifeWindowOpensAndOffersLives()
	{
		ToCage();
		Data.chancePoint = 0;
		// Reloading Cage with zero lives sets up the no-life check. The ad list is then filled in
		// by hand rather than waiting for the server.
		SceneManager2.instance.Load("Cage");
		Engine.EndOfFrame();
		// the ad status from the server says the no-life window shows every time
		MainManager.instance.adList = new MainManager.AdList { adList = new[] { new MainManager.AdList.Ad { id = 22, percentage = 100 } } };
		TestGame.Run("frames 1");
		Assert.True(Open("NoLifeWindow"));
		Assert.Equal("No Life!!", Shell.Find("NoLifeWindow/Body/Title").GetComponent<UILabel>().text);
		TestGame.Run("call NoLifeWindow Life", "frames 1");
		Assert.True(Open("BuyWindow"));
		Assert.Equal("Life", Shell.Find("BuyWindow/Body/Title").GetComponent<UILabel>().text);
		Assert.False(Shell.Find("NoLifeWindow/Body/AdIcon").activeSelf);
	}

	[Fact]
	public void RewardBoxAsksTheServerThenGivesItsDiamondsAndCountsTheReward()
	{
		ToCage();
		// GetReword asks the server first and the diamonds come only with its answer, hence the
		// wait until there are 3 diamonds.
		TestGame.Run("call RewardWindow Open", "frames 1", "call RewardWindow/Body/RewardBox GetReword");
		TestGame.Until(() => Data.diamondPoint == 3);
		TestGame.Run("frames 1");
		Assert.True(Open("RewardMessage"));
		Assert.Equal("Thankyou Install", Shell.Find("RewardMessage/Body/Heading").GetComponent<UILabel>().text);
		Assert.False(Open("RewardWindow"));
		// The single claim raises RewardCount in PlayerPrefs to 1 and leaves exactly one reward
		// row on the server.
		Assert.Equal(1, PlayerPrefs.GetInt("RewardCount"));
		Assert.Equal("com.example.otherapp", TestGame.server.Table("reward").Single()["package_name"]);
	}

	[Fact]
	public void GiftIndexGivesItsPresentTellsTheServerAndGreysOut()
	{
		ToCage();
		TestGame.Run("call GiftBox Open", "frames 1", "tap GiftBox/Body/GiftIndex/GetButton", "frames 1");
		// Once claimed, the GiftIndex is flagged as taken, its icon turns half grey and its
		// GetButton is gone, so looking the button up throws.
		GiftIndex gift = Object.FindObjectOfType<GiftIndex>();
		Assert.True(gift.getFlag);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), gift.icon.color);
		Assert.Throws<System.ArgumentException>(() => Shell.Find("GiftBox/Body/GiftIndex/GetButton"));
		TestGame.Until(() => TestGame.server.Table("present").Count > 0);
		Assert.Equal("1", TestGame.server.Table("present").Single()["present_id"]);
		// The present's 5 diamonds arrive after the server has recorded present 1.
		TestGame.Until(() => Data.diamondPoint == 5);
	}

	[Fact]
	public void APresentTheServerAlreadyGaveIsNotGivenAgain()
	{
		ToCage();
		// A present row for this device, added before the tap, makes the server treat present 1 as
		// already given.
		TestGame.server.Table("present").Add(new Dictionary<string, object> { { "device_id", Global.deviceId }, { "present_id", "1" } });
		TestGame.Run("call GiftBox Open", "frames 1", "tap GiftBox/Body/GiftIndex/GetButton");
		// Nothing should change, so there is no condition to wait on. Fifty frames with short
		// sleeps give the request time to come back before the balance is checked.
		for (int i = 0; i < 50; i++) { TestGame.Run("frames 1"); System.Threading.Thread.Sleep(10); }
		Assert.Equal(0, Data.diamondPoint);
	}

	[Theory]
	[InlineData(Currency.Diamond, 10, true)]
	[InlineData(Currency.Diamond, 9, false)]
	[InlineData(Currency.Coin, 10, true)]
	[InlineData(Currency.Coin, 9, false)]
	public void APriceEqualToTheBalanceIsEnoughAndOneMoreIsNot(Currency currency, int balance, bool enough)
	{
		ToCage();
		// Both balances get the same value, so one row serves either currency. With price 10, a
		// balance of 10 is enough (10 >= 10) and 9 is not. With the first argument true, a
		// shortfall also opens NotEnough.
		Data.diamondPoint = Data.coinNum = balance;
		// BuyWindow's Yes button carries a BuyDiamondWindow, used here only to call CheckCurrency.
		BuyDiamondWindow buy = Shell.Find("BuyWindow/Body/Yes").GetComponent<BuyDiamondWindow>();
		Assert.Equal(enough, buy.CheckCurrency(true, currency, 10));
		Assert.Equal(!enough, Open("NotEnough"));
	}

	[Theory]
	[InlineData(Category.ContinueTicket, "continuePoint")]
	[InlineData(Category.EventContinueTicket, "eventContinueTicket")]
	[InlineData(Category.LifeUp, "chancePoint")]
	[InlineData(Category.Hammer, "hammerPoint")]
	[InlineData(Category.Rainbow, "rainbowPoint")]
	[InlineData(Category.Bomb, "bombPoint")]
	[InlineData(Category.Cross, "crossPoint")]
	[InlineData(Category.MovePlus, "movePlus")]
	[InlineData(Category.Shuffle, "shuffleNum")]
	[InlineData(Category.Diamond, "diamondPoint")]
	[InlineData(Category.Coin, "coinNum")]
	[InlineData(Category.WheelGameReStartOne, "wheelGameReStartOne")]
	[InlineData(Category.WheelGameSlow, "wheelGameSlow")]
	[InlineData(Category.DressCapacity, "dressCapacity")]
	[InlineData(Category.LifeLimitPlus, "addChance")]
	public void GetItemAddsToItsCounterAndAnswersTheNewTotal(Category category, string field)
	{
		// No Cage is needed: three frames after the start are enough for SaveData to exist before
		// GetItem is called.
		TestGame.Start();
		TestGame.Run("frames 3");
		// The counter is read by name through reflection, so each row must name a public int field
		// of SaveData.Data. For example, Diamond with amount 2 turns a diamondPoint of 7 into 9,
		// and GetItem returns 9.
		System.Reflection.FieldInfo f = typeof(SaveData.Data).GetField(field);
		int before = (int)f.GetValue(Data);
		int total = BuyDiamondWindow.GetItem(category, 0, 2);
		Assert.Equal(before + 2, (int)f.GetValue(Data));
		Assert.Equal(before + 2, total);
	}

	[Fact]
	public void GetItemGivesFurnitureToBeCollectedAndFreePlayFillsTheLives()
	{
		TestGame.Start();
		TestGame.Run("frames 3");
		// Furniture given by GetItem is not placed: swing 4 gets use_flag Waiting, to be collected
		// later.
		BuyDiamondWindow.GetItem(Category.Swing, 4, 1, 0, false);
		Assert.Equal((int)ORMAccess.UseFlagType.Waiting, SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Swing, 4, 0).use_flag);
		Data.chancePoint = 2;
		// For StageFree the amount is the free-play time: it fills lives from 2 to 5 and sets
		// stageFreeTimer to 1800.
		BuyDiamondWindow.GetItem(Category.StageFree, 0, 1800);
		Assert.Equal(5, Data.chancePoint);
		Assert.Equal(1800f, Data.stageFreeTimer);
	}

	[Fact]
	public void ALifeComesBackWhenItsTimerRunsOutAndNoneAboveTheLimit()
	{
		ToCage();
		Data.chancePoint = 4;
		// A timer of 1/30 second runs out within two frames. At 4 lives the refill brings 5 and
		// resets the timer to 1800.
		Data.addChanceTimer = 1 / 30f;
		TestGame.Run("frames 2");
		Assert.Equal(5, Data.chancePoint);
		Assert.Equal(1800f, Data.addChanceTimer);
		// Running out again at 5 lives still resets the timer to 1800, but lives stay at 5, the
		// limit.
		Data.addChanceTimer = 1 / 30f;
		TestGame.Run("frames 2");
		Assert.Equal(5, Data.chancePoint);
		Assert.Equal(1800f, Data.addChanceTimer);
	}
}
