using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartLoadsTitleAndATapLoadsCage()
	{
		TestGame.Start();
		string screen = TestGame.Run("frames 5", "screen");
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Contains("Logo <title_logo>", screen);
		TestGame.Run("tap Title", "frames 1");
		Assert.Equal("Cage", Application.loadedLevelName);
		Assert.DoesNotContain("Logo", TestGame.Run("screen"));
	}

	[Fact]
	public void SceneManagerFadesOutAndInThenLeavesOnlyTheInitialSceneObject()
	{
		TestGame.Start();
		TestGame.Run("frames 1");
		SceneManager scene = Global.scene;
		Assert.True(scene.load.gameObject.activeSelf);
		TestGame.Run("frames 8");
		float half = scene.load.background.color.a;
		Assert.InRange(half, 0.1f, 0.9f);
		TestGame.Run("frames 40");
		Assert.False(scene.load.gameObject.activeSelf);
		Assert.Equal(SceneManager.Scene.Title, scene.scene);
		Assert.Equal(new[] { "TitleObject" }, scene.sceneObject.Where(o => o.gameObject.activeSelf).Select(o => o.gameObject.name));
	}

	[Fact]
	public void GearOpenTurnsTheGearAndOpensItsPanelThenCloses()
	{
		TestGame.Start();
		TestGame.Run("frames 3", "tap Title", "frames 2");
		GameObject panel = Shell.Find("GearSetting/Panel");
		Assert.False(panel.activeSelf);
		TestGame.Run("call GearSetting Open", "frames 15");
		Assert.True(panel.activeSelf);
		Assert.Equal(180f, Shell.Find("GearSetting/Gear").transform.localEulerAngles.z, 3);
		Assert.Equal(-120f, panel.transform.localPosition.y, 3);
		TestGame.Run("call GearSetting Open", "frames 15");
		Assert.False(panel.activeSelf);
	}
}
