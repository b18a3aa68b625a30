using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The home screen: MainManager's start-up and the pets in the Cage.</summary>
public class HomeTests
{
	/// <summary>A new player's first start, from the start to the Cage, with the first pet put in the cage.</summary>
	static CatManager StartWithPet()
	{
		TestGame.Start();
		TestGame.Until(() => SaveData.instance.CheckHaveCat(1));
		TestGame.Run("tap Title", "frames 2", "call CageManager ChangeCatAtlas 1 0 1", "frames 1");
		// the news dialog of the Cage is closed first
		TestGame.Until(() => MainManager.instance.informationDialog.openFlag);
		TestGame.Run("tap MainManager/InformationDialog/Window/Close", "frames 1");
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
		TestGame.Run("frames 90");
		Assert.NotEqual(start, cat.transform.localPosition);
		TestGame.Run("call CageManager/Cat1 TouchEventDown", "call CageManager/Cat1 TouchEventUp", "frames 1");
		Assert.Equal(1, SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0).state01);
		Assert.Equal(1, cat.thisStrokeNum);
	}
}
