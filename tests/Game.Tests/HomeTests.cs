using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The home screen: MainManager's start-up and the pets in the Cage.</summary>
public class HomeTests
{
	/// <summary>A new player's first start, from the start to the Cage, with the first pet put in the cage.</summary>
	internal static CatManager StartWithPet()
	{
		TestGame.Start();
		// the title's news is closed, then a tap goes to the Cage
		TestGame.Until(() => SaveData.instance.CheckHaveCat(1) && MainManager.instance.informationDialog.openFlag);
		TestGame.Run("tap MainManager/InformationDialog/Window/Close", "tap Title", "frames 2", "call CageManager ChangeCatAtlas 1 0 1", "frames 1");
		return Shell.Find("CageManager/Cat1").GetComponent<CatManager>();
	}

	[Fact]
	public void FirstStartRegistersOpensTheNewsAndGivesTheFirstPet()
	{
		TestGame.Start();
		TestGame.Until(() => SaveData.instance.CheckHaveCat(1));
		Assert.Equal(1, SaveData.instance.data.newUser);
		Assert.True(MainManager.instance.bgmList[(int)MainManager.BgmType.BgmMap].isPlaying);
		Assert.Equal(1f, MainManager.instance.bgmList[0].volume);
		Assert.Equal(1, SaveData.instance.data.loginTotal);
		TestGame.Until(() => MainManager.instance.informationDialog.openFlag);
		Assert.Equal("お知らせ", MainManager.instance.informationDialogTitle.text);
	}

	[Fact]
	public void PetsMoveInsideTheWallsAndAStrokeRaisesLove()
	{
		CatManager cat = StartWithPet();
		Assert.True(cat.gameObject.activeInHierarchy);
		Vector3 start = cat.transform.localPosition;
		// pets choose their motions at random: wait until this one has walked
		for (int i = 0; i < 40 && cat.transform.localPosition == start; i++) TestGame.Run("frames 30");
		Assert.NotEqual(start, cat.transform.localPosition);
		Assert.InRange(cat.transform.localPosition.x, -240f, 240f);
		Assert.InRange(cat.transform.localPosition.y, -400f, 400f);
		TestGame.Run("call CageManager/Cat1 TouchEventDown", "call CageManager/Cat1 TouchEventUp", "frames 1");
		Assert.Equal(1, SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0).state01);
		Assert.Equal(1, cat.thisStrokeNum);
		Assert.Equal(1, SaveData.instance.data.coinNum);
		Assert.Equal(1, SaveData.instance.data.trainingExp);
		// a held press catches the pet
		for (int i = 0; i < 60 && !cat.catchFlag; i++) TestGame.Run("frames 1", "call CageManager/Cat1 TouchEventStationary");
		Assert.True(cat.catchFlag);
	}

	[Fact]
	public void AFilledBowlFeedsAHungryPetAndTheDustAndDustTimerRun()
	{
		CatManager cat = StartWithPet();
		Assert.InRange(SaveData.instance.data.dustNum, 5, 7);
		float dust = SaveData.instance.data.dustTimer = 10f;
		TestGame.Run("call CageManager/NormalCage/Bowl ClickBowl");
		// the pet is set down at the bowl (it would find it by its random walk)
		cat.transform.localPosition = Object.FindObjectOfType<CageManager>().bowl.transform.localPosition;
		Assert.True(Object.FindObjectOfType<CageManager>().bowl.CanEat());
		for (int i = 0; i < 100 && SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0).state02 == 0; i++)
			TestGame.Run("frames 30");
		Assert.Equal(1, SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0).state02);
		Assert.True(SaveData.instance.data.dustTimer < dust);
	}

	[Fact]
	public void APetWithoutATrainingGaugeEatingItsFavouriteFoodEndsTheWish()
	{
		CatManager cat = StartWithPet();
		// a pet of a room without the training gauge, wishing for food
		cat.trainingLevelManager = null;
		SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0).state08 = -(int)SaveData.FeelingType.Food;
		SaveData.instance.LoadFeelingTimeCat();
		TestGame.Run("frames 1", "call CageManager/NormalCage/Bowl ClickBowl");
		cat.transform.localPosition = Object.FindObjectOfType<CageManager>().bowl.transform.localPosition;
		for (int i = 0; i < 100 && SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0).state02 == 0; i++)
			TestGame.Run("frames 30");
		Assert.Equal(SaveData.FeelingType.None, SaveData.instance.GetFeelingType(1, 0));
	}

	[Fact]
	public void TheBackKeyQuitsFromHomeSavingTheLogin()
	{
		StartWithPet();
		TestGame.Run("key Escape", "frames 1");
		Assert.True(Engine.quitRequested);
		TestGame.Until(() => TestGame.server.Table("userLogin").Count == 1);
	}
}
