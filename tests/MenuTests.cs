/*
 * Main-menu tests. Item builds one furniture ItemCollide per menu kind, and FurnInteract runs its
 * action. Which scene loads depends on the Mobile and Tutorial prefs, read after the roughly 2.5 s
 * load wait. The radio and camera items toggle settings, save them as prefs, and newly started
 * MusicGenerator and CameraPrefs components apply them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MenuTests : World
{
	/// <summary>
	/// Gives the item a label child, an AudioSource effect and an inactive dialogue object, then
	/// steps once so the item starts.
	/// </summary>
	static ItemCollide Item(MainScreenEnum kind)
	{
		ItemCollide item = Program.Item(Program.Make(kind.ToString(), null, 0, 0), "Default");
		item.furn = true;
		item.MSEnum = kind;
		Program.Make("Label", item.gameObject, 0, 1);
		item.specialEffect = Program.Make("Effect", null, 0, 0, typeof(AudioSource));
		item.dialogues = Program.Make("Dialogue", null, 0, 0);
		item.dialogues.SetActive(false);
		Step();
		return item;
	}

	/// <summary>The scene that using the item loads, 2.5 s on.</summary>
	static string Loads(MainScreenEnum kind, int mobile)
	{
		ItemCollide item = Item(kind);
		PlayerPrefs.SetInt("Mobile", mobile);
		item.FurnInteract();
		Engine.Run(2.5f);
		return SceneManager.GetActiveScene().name;
	}

	[Fact]
	public void MenuItemsStartTheTutorialOnceThenTheGameAndOpenTheTrophyRoom()
	{
		Program.Player(new[] { Program.Weapon("Knife", 1, 1) });
		ItemCollide pc = Item(MainScreenEnum.PCMainScreen);
		// At 0.2 the PC is within the player's reach. The first Use loads Tutorial and sets the
		// Tutorial pref to 1.
		pc.transform.position = new Vector3(0.2f, 0, 0);
		Step();
		Press("Use");
		Step();
		Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));

		// With Tutorial at 1, the PC leads to Ads when Mobile is 0 and to WebMinimalLevel when it
		// is 1. With Tutorial back at 0 and Mobile at 1, the PC goes to WebTutorial again.
		Assert.Equal("Ads", Loads(MainScreenEnum.PCMainScreen, 0));
		Assert.Equal("WebMinimalLevel", Loads(MainScreenEnum.PCMainScreen, 1));
		Assert.Equal("Tronphy", Loads(MainScreenEnum.TronphyMainScreen, 0));
		Assert.Equal("MainScene", Loads(MainScreenEnum.TronphyTronphiesScreen, 0));
		Assert.Equal("WebTutorial", Loads(MainScreenEnum.PosterMainScreen, 1));
		PlayerPrefs.SetInt("Tutorial", 0);
		Assert.Equal("WebTutorial", Loads(MainScreenEnum.PCMainScreen, 1));

		bool quit = false;
		// The bed quits the application, which the test sees through Application.quitting.
		Application.quitting += () => quit = true;
		Item(MainScreenEnum.bedMainScreen).FurnInteract();
		Assert.True(quit);
	}

	[Fact]
	public void RadioAndCameraToggleAndSaveTheirSettingsWhichApplyAtStart()
	{
		GameObject camera = Program.Make("Camera", null, 0, 0, typeof(VignetteAndChromaticAberration), typeof(NoiseAndScratches), typeof(BloomOptimized));
		camera.tag = "MainCamera";
		ItemCollide radio = Item(MainScreenEnum.radioMainScreen);
		ItemCollide lens = Item(MainScreenEnum.cameraMainScreen);
		// The first interaction mutes the radio and turns camera effects off, saving 1 for each.
		// The new music and camera components then start muted and without effects. The second
		// interaction switches back and saves 0.
		radio.FurnInteract();
		lens.FurnInteract();
		Assert.True(radio.specialEffect.GetComponent<AudioSource>().mute);
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.False(camera.GetComponent<BloomOptimized>().enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("CamEffect"));

		GameObject music = Program.Make("Music", null, 0, 0, typeof(AudioSource), typeof(MusicGenerator));
		music.GetComponent<MusicGenerator>().musics = new[] { Program.clip };
		GameObject newCamera = Program.Make("NewCamera", null, 0, 0, typeof(VignetteAndChromaticAberration), typeof(NoiseAndScratches), typeof(BloomOptimized), typeof(CameraPrefs));
		Step();
		Assert.True(music.GetComponent<AudioSource>().mute);
		Assert.True(music.GetComponent<AudioSource>().isPlaying);
		Assert.False(newCamera.GetComponent<NoiseAndScratches>().enabled);

		radio.FurnInteract();
		lens.FurnInteract();
		Assert.False(radio.specialEffect.GetComponent<AudioSource>().mute);
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.True(camera.GetComponent<VignetteAndChromaticAberration>().enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("CamEffect"));
	}
}
