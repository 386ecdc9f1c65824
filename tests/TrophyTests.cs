/*
 * Trophy tests. Using a trophy item with kind none collects it: its sprite hides, its name is
 * saved as a pref set to 1, and the Trophy banner flashes. In the trophy room, items with kind
 * tronphy show white when their pref is set and black when it is not, and interacting with one
 * loads MainScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class TrophyTests : World
{
	/// <summary>
	/// Builds a furniture ItemCollide in the tronphy menu role with the given kind and name, plus a
	/// label child.
	/// </summary>
	static ItemCollide Trophy(string name, EnumSpecialItens kind, float x)
	{
		ItemCollide trophy = Program.Item(Program.Make(name, null, x, 0), "Default");
		trophy.furn = true;
		trophy.MSEnum = MainScreenEnum.tronphy;
		trophy.specialIntensEnum = kind;
		trophy.tronphyName = name;
		Program.Make("Label", trophy.gameObject, 0, 1);
		return trophy;
	}

	[Fact]
	public void TrophyIsCollectedOnceAndTheTrophyRoomShowsItWhite()
	{
		Program.Player(new[] { Program.Weapon("Knife", 1, 1) });
		Image banner = Program.Make("Trophy", null, 0, 0, typeof(Image)).GetComponent<Image>();
		banner.color = new Color(1, 1, 1, 0);
		ItemCollide skull = Trophy("Skull", EnumSpecialItens.none, 0.2f);
		Step();
		Step();
		Press("Use");
		// Use hides the sprite, saves the pref "Skull" as 1 and shows the banner at full alpha.
		// One step later the collider is gone, and after 3.1 s the banner has faded out.
		Assert.False(skull.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Skull"));
		Assert.Equal(1, banner.color.a);
		Step();
		Assert.Null(skull.GetComponent<BoxCollider2D>());
		Engine.Run(3.1f);
		Assert.Equal(0, banner.color.a);

		ItemCollide earned = Trophy("Skull", EnumSpecialItens.tronphy, 10);
		ItemCollide locked = Trophy("Bat", EnumSpecialItens.tronphy, 20);
		Step();
		// Skull's pref is already 1, so its sprite red is 255. Bat has no pref, so its red is 0.
		Assert.Equal(255, earned.GetComponent<SpriteRenderer>().color.r);
		Assert.Equal(0, locked.GetComponent<SpriteRenderer>().color.r);
		earned.FurnInteract();
		Step();
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
	}
}
