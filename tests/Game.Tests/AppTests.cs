using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using AdSetting = Cross.AdSetting;
using Notice = Cross.Android.Notification;

/// <summary>MainManager's app-wide jobs: language, sound, pause and resume, ads and Tapjoy points.</summary>
public class AppTests
{
	static SaveData.Data Data { get { return SaveData.instance.data; } }

	static void ToCage()
	{
		TestGame.Run("frames 3", "tap Title", "frames 2");
	}

	/// <summary>The Cage again, as a scene change makes it.</summary>
	static void ReloadCage()
	{
		SceneManager2.instance.Load("Cage");
		Engine.EndOfFrame();
		TestGame.Run("frames 1");
	}

	static string Sprite(string path)
	{
		return Shell.Find(path).GetComponent<UISprite>().spriteName;
	}

	static AudioSource Bgm(MainManager.BgmType type)
	{
		return MainManager.instance.bgmList[(int)type];
	}

	/// <summary>Runs the game with a setting of the phone, then takes the setting away.</summary>
	static void WithSetting(string name, string value, Action run)
	{
		Environment.SetEnvironmentVariable(name, value);
		try { run(); }
		finally { Environment.SetEnvironmentVariable(name, null); }
	}

	[Fact]
	public void TheLanguageSwitchesTheTableSpritesAndTheLabelsAndIsKeptAcrossStarts()
	{
		TestGame.Start();
		ToCage();
		Assert.Equal("shop", Sprite("Menu/shop"));
		TestGame.Run("call MainManager AllSpriteTranslationJapanese true", "call MainManager AllSpriteTranslationJapanese false");
		Assert.Equal("shop_jp", Sprite("Menu/shop"));
		TestGame.Restart();
		ToCage();
		Assert.Equal("shop_jp", Sprite("Menu/shop"));
		TestGame.Run("call MainManager OpenTapJoyMessage 5");
		Assert.Equal("どんぐりをゲットしました！", MainManager.instance.tapJoyMessageWindowTitle.text);
		TestGame.Run("call MainManager AllSpriteTranslationEnglish true", "call MainManager AllSpriteTranslationEnglish false", "call MainManager OpenTapJoyMessage 5");
		Assert.Equal("shop", Sprite("Menu/shop"));
		Assert.Equal("You got Nuts!", MainManager.instance.tapJoyMessageWindowTitle.text);
	}

	[Fact]
	public void MusicFollowsTheSceneAndTheVolumesAndMuteAreKeptAcrossStarts()
	{
		TestGame.Start();
		TestGame.Run("frames 3");
		Assert.True(Bgm(MainManager.BgmType.BgmMap).isPlaying);
		TestGame.Run("tap Title", "frames 2", "call MainManager SetBGMVolume 0.5", "call MainManager SetSEVolume 0.25", "call MainManager SetHalfVolumeBGM");
		Assert.False(Bgm(MainManager.BgmType.BgmMap).isPlaying);
		Assert.True(Bgm(MainManager.BgmType.BgmCage).isPlaying);
		Assert.Equal(0.125f, Bgm(MainManager.BgmType.BgmCage).volume);
		TestGame.Run("call MainManager SetNormalVolumeBGM", "call MainManager PlaySound Stroke");
		Assert.Equal(0.5f, Bgm(MainManager.BgmType.BgmCage).volume);
		AudioSource stroke = MainManager.instance.soundList[(int)MainManager.SoundType.Stroke];
		Assert.True(stroke.isPlaying);
		Assert.Equal(0.25f, stroke.volume);
		TestGame.Run("call MainManager StopSound Stroke");
		Assert.False(stroke.isPlaying);
		// the settings' mute switches
		Data.muteFlag = Data.muteSEFlag = true;
		SaveData.instance.Save();
		TestGame.Restart();
		TestGame.Run("frames 3", "call MainManager PlaySound Stroke");
		Assert.False(Bgm(MainManager.BgmType.BgmMap).isPlaying);
		Assert.Equal(0.5f, Bgm(MainManager.BgmType.BgmMap).volume);
		Assert.False(MainManager.instance.soundList[(int)MainManager.SoundType.Stroke].isPlaying);
	}

	[Fact]
	public void PauseSavesToTheServerAndSchedulesNoticesAndResumeCountsTheTimeAway()
	{
		TestGame.Start();
		ToCage();
		TestGame.Until(() => !MainManager.instance.LoadUserStatusFirst);
		Data.stageStars.Add(3);
		TestGame.Run("pause");
		Assert.True(Notice.Scheduled.ContainsKey(1));
		TestGame.Until(() => TestGame.server.Table("userLogin").Count == 1);
		WWWForm form = new WWWForm();
		form.AddField("device_id", Global.deviceId);
		WWW status = new WWW(TestGame.server.Url + "/ForestLife_2Web/rest/user/loadUserStatusJewel12d", form);
		TestGame.Until(() => status.isDone);
		Assert.Contains("\"userAchieve\":\"3\"", status.text);
		// two hours away from the game
		Data.chancePoint = 0;
		Data.addChanceTimer = 1800f;
		Data.dustTimer = 3600f;
		Data.trainingStaminaTimer = 0;
		Data.logoutTime = DateTime.Now.AddHours(-2).Ticks;
		TestGame.Run("resume");
		Assert.Empty(Notice.Scheduled);
		Assert.Equal(3, Data.chancePoint);
		Assert.True(Data.dustTimer <= 0);
		Assert.Equal(SaveData.instance.trainingList[0].stamina, SaveData.instance.TrainingStamina);
		Assert.Equal(Data.playTime, MainManager.instance.playTimeTotal);
	}

	[Fact]
	public void SpecialAdsPlayForEachSettingAndTheAdManagersTurnOn()
	{
		TestGame.Start();
		TestGame.Until(() => MainManager.instance);
		Assert.False(MainManager.instance.unityAdsManager.gameObject.activeSelf);
		// the roulette's bonus from the server turns the ad managers on
		TestGame.Until(() => RouletteManager.RouletteBonusFlag);
		TestGame.Run("frames 1");
		Assert.True(MainManager.instance.adColonyManager.gameObject.activeSelf);
		Assert.True(MainManager.instance.chartboostCustom.gameObject.activeSelf);
		ToCage();
		Data.stageStars.AddRange(new[] { 3, 3, 3, 3 });
		foreach (AdSetting ad in Enum.GetValues(typeof(AdSetting)))
			Assert.Contains("AdController.Play: " + ad + " played", TestGame.Log(() => TestGame.Run("call MainManager PlaySpecialAd " + ad, "frames 1")));
	}

	[Fact]
	public void AnInstallFromAnAdCampaignShowsTheReferrerAdOnce()
	{
		WithSetting("GAME_INSTALL_REFERRER", "2", () => {
			TestGame.Start();
			TestGame.Until(() => MainManager.instance && MainManager.instance.adReferrerFlag);
			Assert.True(MainManager.instance.referrerInterstitial.gameObject.activeSelf);
			Assert.True(MainManager.instance.backbuttonAdFlag);
			Assert.Contains("InstallReferrer.LoadType: -1", TestGame.Log(() => { TestGame.Restart(); TestGame.Run("frames 5"); }));
			Assert.False(MainManager.instance.adReferrerFlag);
		});
		// a referrer that is no campaign of the server's
		WithSetting("GAME_INSTALL_REFERRER", "7", () => {
			TestGame.Start();
			// the server has answered when the phone's type is reset
			TestGame.Until(() => Cross.Android.InstallReferrer.LoadType() == -1);
			Assert.False(MainManager.instance.referrerInterstitial.gameObject.activeSelf);
		});
	}

	[Fact]
	public void TheBannerCheckFollowsTheSettingsAndWithoutABannerTheMenuMovesDown()
	{
		TestGame.Start();
		ToCage();
		Assert.True(BannerObject.controller.playing);
		Assert.Equal(-350f, Shell.Find("Menu").transform.localPosition.y);
		DiamondShop.BannerDisp = false;
		ReloadCage();
		Assert.Equal(-450f, Shell.Find("Menu").transform.localPosition.y);
		TestGame.Run("call MainManager SetBannerAdCheck");
		Assert.False(BannerObject.controller.playing);
		DiamondShop.BannerDisp = true;
		TestGame.Run("call MainManager SetBannerAdCheck");
		Assert.True(BannerObject.controller.playing);
	}

	[Fact]
	public void TapjoyPointsOpenThePointsMessageOnceAndOkClosesIt()
	{
		WithSetting("GAME_TAPJOY_POINTS", "30", () => {
			TestGame.Start();
			ToCage();
			TestGame.Run("pause", "resume", "frames 1");
			Assert.True(MainManager.instance.tapJoyMessageObject.activeSelf);
			Assert.Equal("x30", MainManager.instance.tapJoyMessageWindow.text);
			TestGame.Run("tap MainManager/TapJoyMessage/Window/OK", "frames 1");
			Assert.False(MainManager.instance.tapJoyMessageObject.activeSelf);
			Assert.False(MainManager.instance.tapJoyMessageWindow.openFlag);
			TestGame.Run("pause", "resume", "frames 1");
			Assert.False(MainManager.instance.tapJoyMessageObject.activeSelf);
		});
	}

	// ---- the rules ----

	[Fact]
	public void NoticesComeWhenLifeAndLoveRefillAndTheBabyIsBornAndAfterThreeAndSevenDays()
	{
		TestGame.Start();
		// the first pet, to have a baby
		TestGame.Until(() => SaveData.instance.CheckHaveCat(1));
		ToCage();
		Data.chancePoint = 3;
		Data.addChanceTimer = 600f;
		Data.trainingStaminaTimer = SaveData.StaminaTime * 2;
		SaveData.instance.oRMAccess.UpdateRestTime(ORMAccess.CategoryType.Cat, 1, 0, 900, ORMAccess.UseFlagType.Coupling);
		SaveData.instance.LoadCouplingCat();
		TestGame.Run("pause");
		// one life in 600 s, the last one 1800 s later
		Assert.Equal(2400000L, Notice.Scheduled[0].time);
		Assert.Equal(259200000L, Notice.Scheduled[1].time);
		Assert.Equal(604800000L, Notice.Scheduled[2].time);
		Assert.Equal(900000L, Notice.Scheduled[3].time);
		Assert.Equal((SaveData.instance.trainingList[0].stamina - 2) * SaveData.StaminaTime * 1000L, Notice.Scheduled[4].time);
		Assert.Equal("Life was all recovered.", Notice.Scheduled[0].text);
		TestGame.Run("resume");
		// all full, and the lonely and baby notices switched off
		Data.chancePoint = 5;
		Data.trainingStaminaTimer = SaveData.StaminaTime * SaveData.instance.trainingList[0].stamina;
		Data.pushNotificationFlag = Data.babyNotificationFlag = false;
		TestGame.Run("pause");
		Assert.Empty(Notice.Scheduled);
	}

	[Fact]
	public void SpecialAdsStartAtTheSettingsStageAndPayersAndAdUsersGetTheirOwnAds()
	{
		TestGame.Start();
		ToCage();
		Func<AdSetting, string> play = ad => TestGame.Log(() => TestGame.Run("call MainManager PlaySpecialAd " + ad, "frames 1"));
		// AdDispStage is 5: from four cleared stages
		Data.stageStars.AddRange(new[] { 3, 3, 3 });
		Assert.DoesNotContain("AdController.Play", play(AdSetting.ScreenSwitchingInterstitical));
		Data.stageStars.Add(1);
		Assert.Contains("AdController.Play: ScreenSwitchingInterstitical", play(AdSetting.ScreenSwitchingInterstitical));
		Data.isPurchase = 1;
		Assert.Contains("AdController.Play: PurchaseScreenSwitchingInterstitical", play(AdSetting.ScreenSwitchingInterstitical));
		Assert.Contains("AdController.Play: PurchasePlaygroundSwitchingInterstitical", play(AdSetting.PlaygroundSwitchingInterstitical));
		Assert.Contains("AdController.Play: RewardInterstitial", play(AdSetting.RewardInterstitial));
		Data.isPurchase = 0;
		DiamondShop.AdUserCheck = true;
		Assert.Contains("AdController.Play: RewardInterstitial", play(AdSetting.PlaygroundSwitchingInterstitical));
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(100, true)]
	public void TheServersAdOddsDecideTheNoLifeWindowAtTheirBounds(int percentage, bool opens)
	{
		TestGame.Start();
		TestGame.server.Table("adStatus").Find(r => (int)r["id"] == 22)["percentage"] = percentage;
		ToCage();
		TestGame.Until(() => MainManager.instance.GetAdFlag(22) != null);
		Data.chancePoint = 0;
		ReloadCage();
		Assert.Equal(opens, Shell.Find("NoLifeWindow/Body").activeSelf);
	}
}
