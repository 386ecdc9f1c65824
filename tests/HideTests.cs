using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using Xunit;

public class HideTests : World
{
	GameObject player;

	/// <summary>
	/// Builds an armed player, the tagged ButtonUp image, an idle RoomControl and a 1x1 trigger
	/// arrow under the given parent.
	/// </summary>
	ArrowUP Arrow(GameObject parent)
	{
		player = Program.Player(new[] { Program.Weapon("Knife", 1, 1) });
		Program.Make("ButtonUp", null, 0, 0, typeof(Image)).tag = "ButtonUp";
		Program.Make("RoomControl", null, 0, 0, typeof(RoomControl)).GetComponent<RoomControl>().enabled = false;
		GameObject arrow = Program.Make("Arrow", parent, 0, 0, typeof(SpriteRenderer), typeof(ArrowUP));
		Program.Box(arrow, 1, 1, true);
		ArrowUP up = arrow.GetComponent<ArrowUP>();
		up.parentFurn = parent;
		up.hideoutLight = Program.Make("HideoutLight", null, 0, 0);
		up.hideoutLight.SetActive(false);
		Step();
		return up;
	}

	[Fact]
	public void InteractAtOpenFurnitureHidesThePlayerAndAgainBringsThemBack()
	{
		ItemCollide wardrobe = Spawn(Program.Furniture("Wardrobe"), 0, 0).GetComponent<ItemCollide>();
		ArrowUP arrow = Arrow(wardrobe.gameObject);
		// The arrow and the up button show only while the furniture is open.
		arrow.furn = true;
		wardrobe.isOpen = true;
		Step();
		Assert.True(arrow.GetComponent<SpriteRenderer>().enabled);
		Assert.True(GameObject.FindGameObjectWithTag("ButtonUp").GetComponent<Image>().enabled);
		Press("Interact");
		// Hiding deactivates the player, records the hideout, lights it and closes the furniture.
		Step();
		Assert.False(player.activeSelf);
		Assert.Same(wardrobe.gameObject, player.GetComponent<CharacterBehavior>().currentHideout);
		Assert.True(arrow.hideoutLight.activeSelf);
		Assert.False(wardrobe.isOpen);

		// Without input the player stays hidden. A second Interact brings it back, clears the
		// hideout, darkens the light and reopens the furniture.
		Engine.Run(0.5f);
		Assert.False(player.activeSelf);
		Press("Interact");
		Engine.Run(0.5f);
		Assert.True(player.activeSelf);
		Assert.Null(player.GetComponent<CharacterBehavior>().currentHideout);
		Assert.False(arrow.hideoutLight.activeSelf);
		Assert.True(wardrobe.isOpen);
	}

	[Fact]
	public void ClosedFurnitureDoesNotHide()
	{
		ItemCollide wardrobe = Spawn(Program.Furniture("Wardrobe"), 0, 0).GetComponent<ItemCollide>();
		ArrowUP arrow = Arrow(wardrobe.gameObject);
		arrow.furn = true;
		Step();
		Press("Interact");
		Step();
		Assert.True(player.activeSelf);
		// Closed furniture keeps the arrow hidden and ignores Interact.
		Assert.False(arrow.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void ExitDoorShowsTheEndSplashAndHidesThePlayer()
	{
		GameObject exit = Spawn(Program.Exit("ExitDoor"), 0, 0).transform.GetChild(0).gameObject;
		GameObject splash = Program.Make("Splash", null, 0, 0);
		splash.SetActive(false);
		// deathSplash2 serves as the end splash. The Parry object is hidden when the level ends.
		Program.Make("UICamera", null, 0, 0, typeof(GUIManager)).GetComponent<GUIManager>().deathSplash2 = splash;
		GameObject parry = Program.Make("Parry", null, 0, 0);
		exit.GetComponent<ItemCollide>().isOpen = true;
		ArrowUP arrow = Arrow(exit);
		arrow.exitDoor = true;
		Step();
		// Walked past without interacting: a press elsewhere does not end the level.
		player.transform.position = new Vector3(5, 0, 0);
		Step();
		Press("Interact");
		Assert.False(splash.activeSelf);
		Assert.True(player.activeSelf);

		// Back on the door, the same press ends the level.
		player.transform.position = Vector3.zero;
		Step();
		Press("Interact");
		Assert.True(splash.activeSelf);
		Assert.False(parry.activeSelf);
		Assert.False(player.activeSelf);
	}
}
