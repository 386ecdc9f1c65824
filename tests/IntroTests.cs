/*
 * Scene-flow tests. IntroPlay loads Logo when its intro flag is set and MainScene otherwise, in
 * both cases after about 2 s. Of two AddUnityAds objects only one survives, and within about 2 s
 * it turns on the load screen and loads MinimalLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests : World
{
	[Fact]
	public void IntroLoadsLogoOrTheMenuAfterTwoSeconds()
	{
		Program.Make("Intro", null, 0, 0, typeof(IntroPlay)).GetComponent<IntroPlay>().intro = true;
		// At 1.9 s no scene has loaded yet. By 2.1 s Logo has, which brackets the two-second
		// delay.
		Engine.Run(1.9f);
		Assert.Equal("", SceneManager.GetActiveScene().name);
		Engine.Run(0.2f);
		Assert.Equal("Logo", SceneManager.GetActiveScene().name);

		Program.Make("Intro", null, 0, 0, typeof(IntroPlay));
		Engine.Run(2.1f);
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void OnlyOneAdsObjectLivesAndItsAdLeadsToTheLevel()
	{
		GameObject loadScreen = Program.Make("LoadScreen", null, 0, 0);
		loadScreen.SetActive(false);
		for (int i = 0; i < 2; i++)
			Program.Make("Ads", null, 0, 0, typeof(AddUnityAds)).GetComponent<AddUnityAds>().loadScreen = loadScreen;
		Step();
		// Only one of the two Ads objects remains after a single step, and that is still true
		// after MinimalLevel loads.
		Assert.Single(Object.FindObjectsOfType<AddUnityAds>());

		Engine.Run(2.1f);
		Assert.True(loadScreen.activeSelf);
		Assert.Equal("MinimalLevel", SceneManager.GetActiveScene().name);
		Assert.Single(Object.FindObjectsOfType<AddUnityAds>());
	}
}
