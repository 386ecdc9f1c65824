/*
 * Weapon-handling tests. The player's Props component on the ButtonInteract object tracks the
 * weapon within reach and the weapon in hand. Use swaps the two, throwing the old one. Holding
 * Melee charges a throw. The WeaponBar scales with the held weapon's durability and shrinks to 0
 * when no throwable weapon is held.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using Xunit;

public class WeaponTests : World
{
	GameObject player;
	Props props;
	WeaponBar bar;

	void Armed(params GameObject[] weapons)
	{
		player = Program.Player(weapons);
		// The Body child gives GetComponentInChildren an Animator, so the Charging flag can be
		// read.
		Program.Make("Body", player, 0, 0, typeof(Animator));
		props = GameObject.FindGameObjectWithTag("ButtonInteract").GetComponent<Props>();
		bar = new GameObject("Bar", typeof(RectTransform), typeof(WeaponBar)).GetComponent<WeaponBar>();
		bar.ForegroundSprite = Program.Make("Fill", bar.gameObject, 0, 0).transform;
		bar.textNotWeapon = Program.Make("NotWeapon", bar.gameObject, 0, 0);
		Step();
		Step();
	}

	[Fact]
	public void UsePicksUpTheWeaponInReachAndAChargedMeleeThrowsIt()
	{
		Armed(Program.Weapon("Knife", 1, 1));
		GameObject knife = props.currentPropItem;
		Assert.Equal("Hand", props.currentProp.transform.parent.tag);
		// The fill's x scale equals the knife's durability, while the bar itself sits at 0.01.
		Assert.Equal(knife.GetComponent<ItemCollide>().durability, bar.ForegroundSprite.localScale.x);
		Assert.Equal(0.01f, bar.transform.localScale.x);

		GameObject axe = Spawn(Program.Weapon("Axe", 2, 2), 0.5f, 0).transform.GetChild(0).gameObject;
		// An axe at 0.5 becomes props.prop, and the ButtonInteract object moves to (0.5, 0.5). Use
		// takes the axe and throws the knife loose at (200, 200).
		Step();
		Assert.Same(axe, props.prop);
		Assert.Equal(new Vector2(0.5f, 0.5f), (Vector2)props.transform.position);
		Press("Use");
		Assert.Same(axe, props.currentPropItem);
		Assert.Null(knife.transform.parent.parent);
		Assert.Equal(new Vector2(200, 200), knife.GetComponent<Rigidbody2D>().velocity);

		Press("Melee");
		// Holding Melee for 0.3 s charges: movement speed drops to 0.65 and Charging is set.
		// Release throws the axe at (1000, 200), restores the speed to 1.3 and empties the hand,
		// and the bar drops to 0 one step later.
		Engine.Run(0.3f);
		Assert.Equal(0.65f, player.GetComponent<CharacterBehavior>().DefaultBehaviorParameters.MovementSpeed);
		Assert.True(player.GetComponentInChildren<Animator>().GetBool("Charging"));
		Release("Melee");
		Assert.Null(props.currentProp);
		Assert.Equal(new Vector2(1000, 200), axe.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(1.3f, player.GetComponent<CharacterBehavior>().DefaultBehaviorParameters.MovementSpeed);
		Step();
		Assert.Equal(0, bar.transform.localScale.x);
	}

	[Fact]
	public void QuickMeleeTapDoesNotThrow()
	{
		Armed(Program.Weapon("Knife", 1, 1));
		Press("Melee");
		Release("Melee");
		// A tap without charging keeps the weapon in hand, and 0.6 s later movement speed is 0.
		Engine.Run(0.6f);
		Assert.NotNull(props.currentProp);
		Assert.Equal(0, player.GetComponent<CharacterBehavior>().DefaultBehaviorParameters.MovementSpeed);
	}

	[Fact]
	public void UnarmedIsNeverThrownAndHidesTheBar()
	{
		Armed(Program.Weapon("Unarmed", 0, 1));
		Assert.Equal("Unarmed", props.currentPropItem.name);
		// Holding Unarmed keeps the bar at 0. Picking up a knife destroys the Unarmed prop, which
		// Unity's == then reports as null.
		Assert.Equal(0, bar.transform.localScale.x);

		GameObject unarmed = props.currentProp;
		Spawn(Program.Weapon("Knife", 1, 1), 0.5f, 0);
		Step();
		Press("Use");
		Step();
		Assert.True(unarmed == null);
		Assert.Equal("Knife", props.currentPropItem.name);
	}
}
