using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using Xunit;

public class FurnitureTests : World
{
	GameObject player;

	void Scene()
	{
		player = Program.Player(new[] { Program.Weapon("Knife", 1, 1) });
		Program.Make("RoomControl", null, 0, 0, typeof(RoomControl)).GetComponent<RoomControl>().enabled = false;
	}

	/// <summary>
	/// A furniture item of the given special kind, placed at x.
	/// </summary>
	static ItemCollide Special(string name, EnumSpecialItens kind, float x)
	{
		ItemCollide item = Program.Item(Program.Make(name, null, x, 0), "Default");
		item.furn = true;
		item.specialIntensEnum = kind;
		return item;
	}

	[Fact]
	public void FurnitureOpensClosesAndDropsWhatItHoldsOnceAndAMedkitHeals()
	{
		Scene();
		ItemCollide wardrobe = Spawn(Program.Furniture("Wardrobe"), 0, 0).GetComponent<ItemCollide>();
		wardrobe.spriteOpen = new Sprite();
		wardrobe.itemInside = Special("Medkit", EnumSpecialItens.medkit, 0).gameObject;
		// Parenting under the prefabs root means what appears on opening is a clone,
		// "Medkit(Clone)", not this object.
		wardrobe.itemInside.transform.parent = Program.prefabs.transform;
		// A tenth of a second lets the player overlap the wardrobe before Use is pressed.
		Engine.Run(0.1f);
		Press("Use");
		Assert.True(wardrobe.isOpen);
		Assert.Same(wardrobe.spriteOpen, wardrobe.GetComponent<SpriteRenderer>().sprite);
		GameObject medkit = GameObject.Find("Medkit(Clone)");
		Assert.NotNull(medkit);
		// While freshly open the wardrobe is solid; 0.3 s later its box is a trigger again.
		Assert.False(wardrobe.GetComponent<BoxCollider2D>().isTrigger);

		Step();
		Press("Use");
		Step();
		// The medkit is used up and health reads 12, where a bandage in the next test leaves 11.
		Assert.Equal(12, player.GetComponent<CharacterBehavior>().Health);
		Assert.True(medkit == null);

		Engine.Run(0.3f);
		Assert.True(wardrobe.GetComponent<BoxCollider2D>().isTrigger);
		Press("Use");
		Assert.False(wardrobe.isOpen);
		Press("Use");
		Assert.True(wardrobe.isOpen);
		Step();
		// Reopening does not drop a second medkit.
		Assert.Null(GameObject.Find("Medkit(Clone)"));
	}

	[Fact]
	public void BandageHealsOneAndLighterFollowsThePlayersFacingWhileHeld()
	{
		Scene();
		Special("Bandage", EnumSpecialItens.bandage, 5);
		ItemCollide lighter = Special("Lighter", EnumSpecialItens.lighter, 9);
		lighter.specialEffect = Program.Make("Flame", null, 0, 0);
		Step();
		GameObject.Find("Bandage").GetComponent<ItemCollide>().FurnInteract();
		Assert.Equal(11, player.GetComponent<CharacterBehavior>().Health);

		Step();
		Assert.False(lighter.specialEffect.activeSelf);
		lighter.isGetIt = true;
		Step();
		Assert.True(lighter.specialEffect.activeSelf);
		// The flame turns to 70 degrees about y while the player faces right, and to 270 once its
		// x scale is -1.
		Assert.Equal(Quaternion.Euler(0, 70, 0), lighter.specialEffect.transform.rotation);
		player.transform.localScale = new Vector3(-1, 1, 1);
		Step();
		Assert.Equal(Quaternion.Euler(0, 270, 0), lighter.specialEffect.transform.rotation);
	}

	static ItemCollide Door(GameObject exit)
	{
		ItemCollide door = Spawn(exit, 20, 0).GetComponentInChildren<ItemCollide>();
		// With the dialogue marked activable, a failed attempt on the door switches its collider
		// back on.
		door.dialogues.GetComponent<DialogueZone>()._activable = true;
		return door;
	}

	[Fact]
	public void LockedDoorOpensOnlyWithTheKeyAndUsesItUp()
	{
		Scene();
		Image icon = Program.Make("BugKey", null, 0, 0, typeof(Image)).GetComponent<Image>();
		// The key icon starts transparent; taking the key sets its alpha to 255, and opening the
		// door sets it back to 0.
		icon.color = new Color(1, 1, 1, 0);
		ItemCollide door = Door(Program.Exit("ExitDoor"));
		door.keyCode = "100";
		ItemCollide key = Special("Key", EnumSpecialItens.key, 10);
		key.keyCode = "100";
		Step();
		Step();
		// The collider is switched off first, so the next assertion shows the failed attempt
		// without a key turned it on.
		door.dialogues.GetComponent<BoxCollider2D>().enabled = false;
		door.FurnInteract();
		Assert.False(door.isOpen);
		Assert.True(door.dialogues.GetComponent<BoxCollider2D>().enabled);

		key.FurnInteract();
		Assert.Equal(255, icon.color.a);
		door.FurnInteract();
		Assert.True(door.isOpen);
		Assert.True(door.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(door.dialogues.activeSelf);
		Assert.Equal(0, icon.color.a);
		// Unity destroys objects at the end of the frame, so the spent key is checked only after a
		// step.
		Step();
		Assert.True(key == null);
	}

	[Fact]
	public void CodeLockOpensOnlyOnItsCodeAndDigitWheelsWrap()
	{
		Scene();
		ItemCollide door = Door(Program.Exit("CodeDoor"));
		GameObject code = Spawn(Program.CodeLock(), 30, 0).transform.GetChild(0).gameObject;
		door.specialEffect = code;
		door.keyCode = "12";
		ItemCollide first = code.transform.GetChild(0).GetComponent<ItemCollide>();
		ItemCollide second = code.transform.GetChild(1).GetComponent<ItemCollide>();
		// A wheel set to "3" is reset to "0" on start.
		first.keyCode = "3";
		Step();
		Assert.Equal("0", first.keyCode);

		first.FurnInteract();
		second.FurnInteract();
		door.dialogues.GetComponent<BoxCollider2D>().enabled = false;
		door.FurnInteract();
		Assert.False(door.isOpen);
		// The lock's code joins the wheel digits in order: one press on each gives "11", which
		// does not match "12".
		Assert.Equal("11", code.GetComponent<ItemCollide>().keyCode);
		Assert.True(door.dialogues.GetComponent<BoxCollider2D>().enabled);

		second.FurnInteract();
		Assert.Equal("2", second.specialEffect.GetComponent<Text>().text);
		door.FurnInteract();
		Assert.True(door.isOpen);
		Assert.False(door.dialogues.activeSelf);

		// From 1, four presses wrap back to 0, so a wheel counts 0 to 4.
		for (int i = 0; i < 4; i++)
			first.FurnInteract();
		Assert.Equal("0", first.keyCode);
	}
}
