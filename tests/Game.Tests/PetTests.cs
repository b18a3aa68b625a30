/*
 * Builds cages through the Cage helper, which starts a game, inserts one Cat row per tuple into
 * ORMAccess and reloads the user's cats before the title tap, so the Cage scene opens with these
 * rows. Row reads a cat row back by number and identity, and InCage lists the numbers of active
 * pets in sorted order, so assertions do not depend on order. Tests then drive windows with call,
 * tap and type commands and check SaveData, the ORM rows, the text the screen command prints and
 * the rows the test server received.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Category = ORMAccess.CategoryType;
using UseFlag = ORMAccess.UseFlagType;

/// <summary>The pets: choosing, mixing, status and names, skills, dress-up, training and the wheel.</summary>
public class PetTests
{
	/// <summary>
	/// Prefix for the cat icon paths, followed by a name such as CatIcon1_0.
	/// </summary>
	const string Icons = "CageManager/CatSelectWindow/Window/Window/Icons/";

	/// <summary>A new game in the Cage, the player owning these animals: kind, strokes, meals, size (%), use flag.</summary>
	internal static CageManager Cage(params (int no, int stroke, int eat, int scale, UseFlag flag)[] cats)
	{
		TestGame.Start();
		TestGame.Run("frames 3");
		NameInputWindow.AlreadyNameInputFlag = true;
		// Each tuple becomes a Cat row with identity 0: strokes and meals first, the size as the
		// sixth argument and the use flag last.
		foreach (var c in cats)
			SaveData.instance.oRMAccess.InsertDataItem(Category.Cat, c.no, c.stroke, c.eat, 0, c.scale, 0, 0, 0, 0, 0, 0, c.flag);
		// Runs after all inserts and before the title tap, so the Cage scene loaded by the tap
		// starts from these rows.
		SaveData.instance.LoadUserCat();
		TestGame.Run("tap Title", "frames 3");
		return Object.FindObjectOfType<CageManager>();
	}

	static Tbl_User_Item Row(int no, int identity = 0)
	{
		// Identity defaults to 0, the identity Cage gives every row.
		return SaveData.instance.oRMAccess.GetDataItemOne(Category.Cat, no, identity);
	}

	static int[] InCage(CageManager cage)
	{
		// Only active pets count, and sorting makes the array comparable to a fixed list.
		return cage.catList.Where(c => c.gameObject.activeSelf).Select(c => c.catNo).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void ChoosingPetsPutsThemInTheCageUntilItIsFullThenMoreRoomIsBoughtWithDiamonds()
	{
		CageManager cage = Cage((1, 0, 0, 0, UseFlag.Get), (2, 0, 0, 0, UseFlag.Get), (3, 0, 0, 0, UseFlag.Get), (4, 0, 0, 0, UseFlag.Get));
		TestGame.Run("call CageManager OpenCatSelectWindow", "frames 1");
		// Three taps fill the cage; row 2 is now marked Cage1.
		TestGame.Run("tap " + Icons + "CatIcon1_0", "tap " + Icons + "CatIcon2_0", "tap " + Icons + "CatIcon3_0", "frames 1");
		Assert.Equal(new[] { 1, 2, 3 }, InCage(cage));
		Assert.Equal((int)UseFlag.Cage1, Row(2).use_flag);

		// A fourth pet is refused while the cage holds three, and the screen offers more room for
		// 35 diamonds.
		TestGame.Run("tap " + Icons + "CatIcon4_0", "frames 1");
		Assert.Equal(new[] { 1, 2, 3 }, InCage(cage));
		Assert.Contains("diamondText [\"x35\"]", TestGame.Run("screen"));
		// A new player cannot pay, so capacity stays 3.
		TestGame.Run("call CageManager/CatSelectWindow/button/buyWindow BuyStart");
		Assert.Equal(3, SaveData.instance.data.catCapacityCurrent);
		SaveData.instance.data.diamondPoint = 40;
		// With 40 diamonds the purchase leaves 40 - 35 = 5 and capacity 4, so the next tap on pet
		// 4 succeeds.
		TestGame.Run("call CageManager/CatSelectWindow/button/buyWindow BuyStart", "tap " + Icons + "CatIcon4_0", "frames 1");
		Assert.Equal(4, SaveData.instance.data.catCapacityCurrent);
		Assert.Equal(5, SaveData.instance.data.diamondPoint);
		Assert.Equal(new[] { 1, 2, 3, 4 }, InCage(cage));

		// Tapping a pet already in the cage takes it out and sets its row back to Get.
		TestGame.Run("tap " + Icons + "CatIcon1_0", "frames 1");
		Assert.Equal(new[] { 2, 3, 4 }, InCage(cage));
		Assert.Equal((int)UseFlag.Get, Row(1).use_flag);
	}

	[Fact]
	public void MixingTwoGrownPetsWithFullLoveAddsABabyAndFreesTheParents()
	{
		CageManager cage = Cage((1, 100, 10, 0, UseFlag.Cage1), (2, 110, 12, 0, UseFlag.Get));
		SaveData.instance.data.level = CatSelectWindow.MixOkLevel;
		// A born chance of 100 makes the baby certain, and the screen shows it as 100%.
		cage.catSelectWindow.couplingCheckWindow.bornPercent = 100;
		TestGame.Run("call CageManager/CatSelectWindow OpenCoupling", "frames 1", "tap " + Icons + "CatIcon1_0", "tap " + Icons + "CatIcon2_0", "frames 1");
		TestGame.Run("call CageManager/CatSelectWindow OpenCouplingDes");
		Assert.Contains("Baby chance 100%", TestGame.Run("screen"));
		// Starting the mix takes both parents out of the cage, marks row 1 Coupling and puts the
		// mix wait, SaveData.CouplingTime, into row 2's state05.
		TestGame.Run("call CageManager/CatSelectWindow StartCoupling", "frames 4");
		Assert.Equal((int)UseFlag.Coupling, Row(1).use_flag);
		Assert.Equal(SaveData.CouplingTime, Row(2).state05);
		Assert.Empty(InCage(cage));
		// The mix also records a userAction row with action_category "100".
		TestGame.Until(() => TestGame.server.Table("userAction").Any(r => (string)r["action_category"] == "100"));

		// the wait is bought off with diamonds
		SaveData.instance.data.diamondPoint = 10;
		const string mix = "CageManager/CatSelectWindow/CouplingCheckWindow/Window/Window/";
		TestGame.Run("call " + mix + "ShorteningButton OpenBuyWindow", "call " + mix + "ShorteningButton/BuyWindow BuyStart", "frames 1");
		// Closing and reopening the coupling window shows the finished mix.
		TestGame.Run("call CageManager/CatSelectWindow/CouplingCheckWindow/Window Close", "frames 3", "call CageManager/CatSelectWindow OpenCoupling", "frames 1");
		Assert.Contains("The mix is over!", TestGame.Run("screen"));
		// Finishing returns the parents to Get, clears the wait to 0 and adds the baby.
		TestGame.Run("call CageManager/CatSelectWindow FinishCoupling", "frames 1");
		Assert.Contains("baby was born!", TestGame.Run("screen"));
		Assert.Equal((int)UseFlag.Get, Row(1).use_flag);
		Assert.Equal(0, Row(2).state05);
		// Both parents were inserted with size 0, so the only row with a positive state04 is the
		// baby.
		Tbl_User_Item baby = SaveData.instance.tbl_user_catList.Single(c => c.state04 > 0);
		Assert.InRange(baby.state04, 50, 100);
		// The baby's kind comes from this set of numbers.
		Assert.Contains(baby.item_id, new[] { 1, 2, 28, 29, 30, 31 });
	}

	[Fact]
	public void OnlyGrownPetsWithFullLoveThatAreNotMixingCanBePaired()
	{
		CageManager cage = Cage((1, 100, 10, 60, UseFlag.Get), (2, 109, 12, 0, UseFlag.Get), (3, 120, 14, 0, UseFlag.Coupling), (4, 130, 16, 100, UseFlag.Get));
		SaveData.instance.data.level = CatSelectWindow.MixOkLevel;
		CatIcon[] icons = cage.catSelectWindow.catIconList.Take(4).ToArray();
		// Only the fourth pet qualifies: the first has size 60, the second 109 strokes, the third
		// is already mixing.
		Assert.Equal(new[] { false, false, false, true }, icons.Select(i => i.CheckCoupling()).ToArray());
		TestGame.Run("call CageManager/CatSelectWindow OpenCoupling", "frames 1", "tap " + Icons + "CatIcon1_0", "tap " + Icons + "CatIcon2_0");
		// Tapping pets that fail the check leaves slot 0 empty and shows the refusal message.
		Assert.Null(cage.catSelectWindow.couplingCatList[0]);
		Assert.Contains("Only grown animals with full love can mix.", TestGame.Run("screen"));
		TestGame.Run("tap " + Icons + "CatIcon4_0");
		// A pet that passes the check fills slot 0.
		Assert.Same(icons[3], cage.catSelectWindow.couplingCatList[0]);
	}

	[Fact]
	public void StatusShowsThePetAndARenameIsSavedAndSentWhileEmptyOrIllegalNamesAreRefused()
	{
		Cage((1, 5, 3, 0, UseFlag.Cage1));
		TestGame.Run("call CageManager OpenCatStatusWindow 1 0 1", "frames 1");
		string screen = TestGame.Run("screen");
		// Cat 1 with 5 strokes and 3 meals; without a name the window asks for one.
		Assert.Contains("Breed [\"Osu\"]", screen);
		Assert.Contains("Stroke [\"5\"]", screen);
		Assert.Contains("Eat [\"3\"]", screen);
		Assert.Contains("Skill [\"Get a hammer at the start of a stage.", screen);
		Assert.Contains("NoName [\"Input Name!\"]", screen);

		TestGame.Run("call CageManager/CatStatusWindow OpenCatNameInputWindow");
		UIInput input = Shell.Find("CageManager/CatStatusWindow/CatNameInputWindow/Input").GetComponent<UIInput>();
		// The empty name and "Ta_ma" are both refused: the row's name stays empty and the input
		// stays open.
		foreach (string refused in new[] { "", "Ta_ma" })
		{
			TestGame.Run("type CageManager/CatStatusWindow/CatNameInputWindow/Input " + refused, "call CageManager/CatStatusWindow/CatNameInputWindow Decide");
			Assert.Equal("", Row(1).name);
			Assert.True(input.gameObject.activeInHierarchy);
		}
		// After "Ta_ma" was typed the input holds "Tama", so the next Decide is accepted.
		Assert.Equal("Tama", input.value);
		// Forty frames let the name window close.
		TestGame.Run("call CageManager/CatStatusWindow/CatNameInputWindow Decide", "frames 40");
		Assert.Equal("Tama", Row(1).name);
		Assert.False(input.gameObject.activeInHierarchy);
		Assert.Contains("Name [\"Tama\"]", TestGame.Run("screen"));
		// The server gets the name and the counts joined by underscores, "Tama_5_3_0_…", which is
		// why an underscore cannot appear in a name.
		TestGame.Until(() => TestGame.server.Table("updateCatStatus3").Any(r => ((string)r["cat_state"]).StartsWith("Tama_5_3_0_")));
	}

	[Fact]
	public void IllegalCharactersAreTheServersSeparators()
	{
		string name = "A&B_C";
		// Both "&" and "_" are dropped, and the string passed by ref is changed as well as
		// returned.
		Assert.Equal("ABC", UIInputCheckIllegal.CheckIllegalReflect(ref name));
		Assert.Equal("ABC", name);
	}

	[Fact]
	public void TheSkillGoesToThePetWithFullLoveAndIsUnlockedForItsCoins()
	{
		// Pet 1 has full love; pet 2 has none.
		CageManager cage = Cage((1, 100, 10, 0, UseFlag.Cage1), (2, 0, 0, 0, UseFlag.Cage1));
		// Ten cleared stages are added before the Cage is reloaded.
		for (int i = 0; i < 10; i++) SaveData.instance.data.stageStars.Add(1);
		SceneManager2.instance.Load("Cage");
		TestGame.Run("frames 2");
		Assert.Equal(1, CatSkillSelectWindow.UseCat.item_id);
		TestGame.Run("call CatSkill Open", "frames 1");
		// Only pet 1 is offered for the skill.
		Assert.Equal(new[] { "CatIcon1_0" }, Object.FindObjectOfType<CatSkillSelectWindow>().catIconList.Select(i => i.name).ToArray());
		TestGame.Run("tap CatSkill/Window/Window/CatIcon1_0", "frames 1");
		Assert.Contains("Coin [\"x100\"]", TestGame.Run("screen"));

		// Sixty coins are below the price of 100: the shortage message shows and state07 stays 0.
		SaveData.instance.data.coinNum = 60;
		TestGame.Run("call CatSkill Unlock", "frames 1");
		Assert.Contains("Text [\"どんぐりが足りないよ\"]", TestGame.Run("screen"));
		Assert.Equal(0, Row(1).state07);
		// With 160 coins the unlock costs 100, leaving 60, and sets state07 to 1.
		SaveData.instance.data.coinNum = 160;
		TestGame.Run("call CatSkill Unlock", "frames 1");
		Assert.Equal(60, SaveData.instance.data.coinNum);
		Assert.Equal(1, Row(1).state07);
		Assert.False(Shell.Find("CatSkill/SkillButton/Baloon").activeSelf);
	}

	[Fact]
	public void DressUpPutsTheChosenItemsOnTheHamster()
	{
		TestGame.Start();
		TestGame.Run("frames 3");
		// DressUpScene is static, so it is set back to false at the end of the test.
		CageManager.DressUpScene = true;
		// Grants head item 2 and face item 1 before the Cage opens.
		BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.DressUpGacha, (int)DressUp.Type.head, 2);
		BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.DressUpGacha, (int)DressUp.Type.face, 1);
		TestGame.Run("tap Title", "frames 3", "call CageManager/DressUpWindow Open", "frames 1");
		TestGame.Run("tap CageManager/DressUpWindow/Window/Window/Items/DressUpItem2", "frames 1");
		Assert.Contains("head <ham_head_2>", TestGame.Run("screen"));
		TestGame.Run("call CageManager/DressUpWindow ChangeTab 2", "frames 1", "tap CageManager/DressUpWindow/Window/Window/Items/DressUpItem1", "frames 1");
		Assert.Contains("face <ham_face_1>", TestGame.Run("screen"));
		// Choosing a face leaves the worn head at 2.
		Assert.Equal(2, SaveData.instance.GetUseDress(DressUp.Type.head));
		// Tapping the worn face again takes it off.
		TestGame.Run("tap CageManager/DressUpWindow/Window/Window/Items/DressUpItem1", "frames 1");
		Assert.DoesNotContain("face <", TestGame.Run("screen"));
		TestGame.Until(() => TestGame.server.Table("updateUserDress").Any(r => (string)r["h"] == "0_-1"));
		CageManager.DressUpScene = false;
	}

	[Fact]
	public void TheDressUpTutorialFingerStepsToTheFirstItemAndEndsWhenItIsWorn()
	{
		TestGame.Start();
		TestGame.Run("frames 3");
		CageManager.CatTutorialFlag = true;
		SaveData.instance.data.trainingExp = 30;
		TestGame.Run("tap Title", "frames 3");
		Transform finger = Shell.Find("CageManager/DressFinger").transform;
		// The tutorial finger's starting position.
		Assert.Equal(new Vector3(-120, -210, 0), finger.localPosition);
		TestGame.Run("call CageManager SetDressFinger 1");
		Assert.Equal(new Vector3(100, -140, 0), finger.localPosition);
		// Once head item 3 is owned, step 1 moves the tutorial flag to 2.
		BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.DressUpGacha, (int)DressUp.Type.head, 3);
		TestGame.Run("call CageManager SetDressFinger 1");
		Assert.Equal(2, CageManager.DressUpTutorialFlag);
		TestGame.Run("call CageManager SetDressFinger 5");
		Assert.Equal(new Vector3(110, -5, 0), finger.localPosition);
		// With the dress-up window open, step 6 moves the finger under the Items list.
		TestGame.Run("call CageManager/DressUpWindow Open", "frames 1", "call CageManager SetDressFinger 6");
		Assert.Equal("Items", finger.parent.name);
		// Wearing item 3 ends the tutorial, setting the flag to -1, and moves the finger to its
		// final place.
		TestGame.Run("tap CageManager/DressUpWindow/Window/Window/Items/DressUpItem3", "frames 1");
		Assert.Equal(-1, CageManager.DressUpTutorialFlag);
		Assert.Equal(new Vector3(207, 160, 0), finger.localPosition);
	}

	[Fact]
	public void StrokesFillTheTrainingMeterAndTheLevelRisesAtItsThresholdWhileStaminaRunsDown()
	{
		// the first pet in the cage (the title's news closed first)
		HomeTests.StartWithPet();
		// From 8, two strokes give 10, the threshold of level 2.
		SaveData.instance.data.trainingExp = 8;
		for (int i = 0; i < 2; i++) TestGame.Run("call CageManager/Cat1 TouchEventDown", "frames 90");
		Assert.Equal(10, SaveData.instance.data.trainingExp);
		Assert.Equal(2, TrainingLevelManager.ChangeLevelNum());
		// One coin per stroke accounts for 2 of the 102, and the other 100 come with the rise to
		// level 2.
		Assert.Equal(102, SaveData.instance.data.coinNum);
		string screen = TestGame.Run("screen");
		Assert.Contains("Level [\"Level 2\"]", screen);
		Assert.Contains("nowLevel [\"2\"]", screen);
		// Stamina is 5 after the rise and drops to 4 with the next stroke.
		Assert.Equal(5, SaveData.instance.TrainingStamina);

		TestGame.Run("call TrainingLevelManager CloseTrainingLevelUpWindow", "call CageManager/Cat1 TouchEventDown", "frames 90");
		Assert.Equal(4, SaveData.instance.TrainingStamina);
		// After a third stroke exp is 11, and level 2 runs from 10 to 30, so the meter is (11 -
		// 10) / (30 - 10) = 0.05.
		Assert.Equal(0.05f, Object.FindObjectOfType<TrainingLevelMeter>().meterSprite.fillAmount, 3);
	}

	[Fact]
	public void AFreeStrokeWithNoStaminaLeftStillTrains()
	{
		HomeTests.StartWithPet();
		int exp = SaveData.instance.data.trainingExp;
		// A zero stamina timer means no stamina, but the free-stroke timer still lets the stroke
		// train.
		SaveData.instance.data.trainingStaminaTimer = 0;
		SaveData.instance.data.strokeFreeTimer = 600;
		TestGame.Run("call CageManager/Cat1 TouchEventDown", "frames 90");
		Assert.Equal(exp + 1, SaveData.instance.data.trainingExp);
		Assert.Equal(0, SaveData.instance.TrainingStamina);
	}

	[Fact]
	public void ThePlaygroundUnlockPointsTheFingerAtThePlayground()
	{
		Cage();
		// Exp 30 is level 3 by the thresholds tested below.
		SaveData.instance.data.trainingExp = 30;
		TestGame.Run("call TrainingLevelManager OpenUnlockWindow", "frames 1");
		Assert.Contains("Unlock playground!", TestGame.Run("screen TrainingLevelManager/unlockWindow"));
		Assert.True(Shell.Find("TrainingLevelManager/playgroundFinger").activeInHierarchy);
	}

	[Fact]
	public void TheTrainingLevelIsTheFirstThresholdNotYetReachedAndStopsAtTheLast()
	{
		TestGame.Start();
		// Each exp is set in turn and read back as a level: 9 gives 1, 10 gives 2, 30 gives 3, and
		// 549 and above stay at 10.
		int[] levels = new[] { 0, 9, 10, 29, 30, 549, 550, 9999 }.Select(exp => { SaveData.instance.data.trainingExp = exp; return TrainingLevelManager.ChangeLevelNum(); }).ToArray();
		Assert.Equal(new[] { 1, 1, 2, 2, 3, 10, 10, 10 }, levels);
	}

	[Fact]
	public void StaminaComesBackOnItsTimerAndWhenBoughtWithCoins()
	{
		Cage();
		// One unit short of StaminaTime still reads as 0 stamina; 31 frames later it reads 1.
		SaveData.instance.data.trainingStaminaTimer = SaveData.StaminaTime - 1;
		Assert.Equal(0, SaveData.instance.TrainingStamina);
		TestGame.Run("frames 31");
		Assert.Equal(1, SaveData.instance.TrainingStamina);

		SaveData.instance.data.trainingStaminaTimer = 0;
		SaveData.instance.data.coinNum = 100;
		// The recovery costs all 100 coins and fills stamina to 5.
		TestGame.Run("call TrainingLevelManager OpenRecoveryWindow", "call TrainingLevelManager/RecoveryButton/BuyWindow BuyStart", "frames 1");
		Assert.Equal(0, SaveData.instance.data.coinNum);
		Assert.Equal(5, SaveData.instance.TrainingStamina);

		// eleven minutes away from the game count too
		SaveData.instance.data.trainingStaminaTimer = 0;
		// Moving logoutTime back 11 minutes while paused counts as time away, giving 2 points from
		// an empty timer.
		TestGame.Run("call MainManager ApplicationPause true");
		SaveData.instance.data.logoutTime -= System.TimeSpan.FromMinutes(11).Ticks;
		TestGame.Run("call MainManager ApplicationPause false");
		Assert.Equal(2, SaveData.instance.TrainingStamina);
	}

	[Fact]
	public void APetOnTheWheelTurnsItsFramesAndTheWheelGameListsItsPrizes()
	{
		Cage((1, 0, 0, 0, UseFlag.Cage1));
		// Wheel number 2 in cage 1, with state05 set to Use.
		SaveData.instance.oRMAccess.InsertDataItem(Category.Wheel, 2, 0, 0, 0, 0, (int)ORMAccess.State05Type.Use, 0, 0, 0, 0, 0, UseFlag.Cage1);
		TestGame.Run("call SceneManager2 Load Cage", "frames 2");
		CageManager cage = Object.FindObjectOfType<CageManager>();
		cage.catList[0].SetWheel(cage.wheel, false);
		UISprite sprite = cage.wheel.itemSprite;
		// Samples the wheel sprite over 20 frames and keeps the distinct names, which must be the
		// three frames of wheel 2.
		var frames = Enumerable.Range(0, 20).Select(_ => { TestGame.Run("frames 1"); return sprite.spriteName; }).Distinct().ToArray();
		Assert.Equal(new[] { "wheel_2_1", "wheel_2_2", "wheel_2_3" }, frames.OrderBy(f => f).ToArray());
		Assert.True(cage.catList[0].wheelFlag);

		TestGame.Run("call SceneManager2 Load WheelGame", "frames 2");
		string screen = TestGame.Run("screen");
		Assert.Contains("Prize1\n    Item <coin>\n    Num [\"x100\"]", screen);
		Assert.Contains("Prize4\n    Item <sword>", screen);
		// The prize list leaves out Prize3 and has no bare "Prize" entry.
		Assert.DoesNotContain("Prize3", screen);
		Assert.DoesNotContain("  Prize\n", screen);
	}
}
