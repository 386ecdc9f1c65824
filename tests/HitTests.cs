/*
 * Tests for melee hits. Each test builds only the objects it needs, advances the engine with Step
 * or Engine.Run, and then checks health, weapon durability, colliders and UI. Swing turns the
 * owner's weapon collider on through FootSteps.ActiveWeapon and steps once so that physics can
 * register the contact. Several tests move a target out to x = 5 and back to 0.8 between swings,
 * so each swing starts a new contact rather than continuing an old one.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using Xunit;

public class HitTests : World
{
	/// <summary>
	/// Builds a 1x1 solid box with 5 health on the named layer. The layer has to match a real
	/// layer, because the second test relies on hits being filtered by layer.
	/// </summary>
	static CharacterBehavior Target(string layer, float x)
	{
		GameObject target = Program.Make(layer, null, x, 0, typeof(CharacterBehavior));
		target.layer = LayerMask.NameToLayer(layer);
		target.GetComponent<CharacterBehavior>().Health = 5;
		Program.Box(target, 1, 1, false);
		return target.GetComponent<CharacterBehavior>();
	}

	/// <summary>The player holds a knife at its hand, 0.3 right of it.</summary>
	static Props Armed()
	{
		// The two steps let the player and its starting knife settle into the hand before the
		// Props on the ButtonInteract object is read.
		Program.Player(new[] { Program.Weapon("Knife", 1, 1) });
		Step();
		Step();
		return GameObject.FindGameObjectWithTag("ButtonInteract").GetComponent<Props>();
	}

	static void Swing(GameObject owner)
	{
		owner.GetComponent<FootSteps>().ActiveWeapon();
		Step();
	}

	[Fact]
	public void WeaponHitDamagesOnceWearsAndBreaksAtZero()
	{
		Props props = Armed();
		ItemCollide knife = props.currentPropItem.GetComponent<ItemCollide>();
		float durability = knife.durability;
		CharacterBehavior enemy = Target("Enemies", 0.8f);
		// The enemy's box is centred at 0.8 with a half-width of 0.5, so it reaches back to x =
		// 0.3, where the knife sits.
		Swing(props.currentPropItem.GetComponent<MeleeWeapon>().Owner);
		// A single hit takes health from 5 to 4, spawns a HitEffect clone, takes 0.2 off the
		// durability and switches the weapon collider back off.
		Assert.Equal(4, enemy.Health);
		Assert.NotNull(GameObject.Find("HitEffect(Clone)"));
		Assert.Equal(durability - 0.2f, knife.durability, 4);
		Assert.False(knife.GetComponent<BoxCollider2D>().enabled);

		// Health stays at 4 across these two swings while the weapon's isAttacking flag remains
		// set, which is why the next block clears the flag by hand.
		enemy.transform.position = new Vector3(5, 0, 0);
		Swing(knife.GetComponent<MeleeWeapon>().Owner);
		enemy.transform.position = new Vector3(0.8f, 0, 0);
		Swing(knife.GetComponent<MeleeWeapon>().Owner);
		Assert.Equal(4, enemy.Health);

		// At 0.1 durability, one more 0.2 wear breaks the knife. Unity's overloaded == then
		// reports the destroyed knife as null, and the holder's currentProp is cleared.
		knife.durability = 0.1f;
		knife.GetComponent<MeleeWeapon>().isAttacking = false;
		enemy.transform.position = new Vector3(5, 0, 0);
		Swing(knife.GetComponent<MeleeWeapon>().Owner);
		enemy.transform.position = new Vector3(0.8f, 0, 0);
		Swing(knife.GetComponent<MeleeWeapon>().Owner);
		Assert.Equal(3, enemy.Health);
		Assert.True(knife == null);
		Assert.Null(props.currentProp);
	}

	[Fact]
	public void WeaponIgnoresItsOwnerAndLayersOutsideItsMaskAndUnarmedNeverWears()
	{
		Props props = Armed();
		MeleeWeapon knife = props.currentPropItem.GetComponent<MeleeWeapon>();
		CharacterBehavior friend = Target("Props", 0.8f);
		// The owner gets 5 health and moves onto the Enemies layer. If it is still unhurt after
		// the swing, that comes from the weapon skipping its own owner and not from a layer
		// filter.
		knife.Owner.GetComponent<CharacterBehavior>().Health = 5;
		knife.Owner.layer = LayerMask.NameToLayer("Enemies");
		Swing(knife.Owner);
		// The friend sits on the Props layer, which the knife's mask leaves out, so its health
		// stays at 5.
		Assert.Equal(5, friend.Health);
		Assert.Equal(5, knife.Owner.GetComponent<CharacterBehavior>().Health);

		// A weapon named "Unarmed" still deals damage but loses no durability, as the last
		// assertion checks.
		knife.gameObject.name = "Unarmed";
		float durability = knife.GetComponent<ItemCollide>().durability;
		friend.gameObject.layer = LayerMask.NameToLayer("Enemies");
		friend.transform.position = new Vector3(5, 0, 0);
		// Keeping the friend away for one step lets the earlier contact end before it comes back
		// into range.
		Step();
		friend.transform.position = new Vector3(0.8f, 0, 0);
		Swing(knife.Owner);
		Assert.Equal(4, friend.Health);
		Assert.Equal(durability, knife.GetComponent<ItemCollide>().durability);
	}

	[Fact]
	public void ReadyParryBlocksTheEnemysHitStunsItAndFlashesParry()
	{
		GameObject player = Target("Player", 0.3f).gameObject;
		player.tag = "Player";
		// The player sits at 0.3, inside the monster's knife reach, with a parry ready.
		player.AddComponent<CharacterMelee>().canParry = true;
		Text parry = Program.Make("Parry", null, 0, 0, typeof(Text)).GetComponent<Text>();
		// The Parry text starts fully transparent, so its flash can be measured.
		parry.color = new Color(1, 1, 1, 0);
		Program.Make("GameManagers", null, 0, 0, typeof(GameManager));
		GameObject monster = Spawn(Program.Creature("Monster", new[] { Program.Weapon("Knife", 1, 1) }, true, false, false), 0, 0);
		MonsterAI ai = monster.GetComponent<MonsterAI>();
		// The AI is disabled so only the test swings. Its animator is assigned by hand so that the
		// Parry assertions can read it.
		ai.enabled = false;
		ai._animator = monster.GetComponentInChildren<Animator>();
		ai.staminaAmount = 3;
		Step();
		Swing(monster);
		// A parried hit leaves the player's health at 5, costs the player 2 stamina, uses up the
		// parry, drains the monster's stamina to 0 and sets its Parry animator flag.
		Assert.Equal(5, player.GetComponent<CharacterBehavior>().Health);
		Assert.Equal(1, player.GetComponent<CharacterMelee>().staminaAmount);
		Assert.False(player.GetComponent<CharacterMelee>().canParry);
		Assert.Equal(0, ai.staminaAmount);
		Assert.True(ai._animator.GetBool("Parry"));

		// After 0.2 s the monster's Parry flag has cleared, its weapon is gone and the text has
		// faded in. About 5 s later the text has faded out again.
		Engine.Run(0.2f);
		Assert.False(ai._animator.GetBool("Parry"));
		Assert.Null(monster.GetComponent<PropsEnemy>().currentPropItem);
		Assert.True(parry.color.a > 0.5f);
		Engine.Run(5);
		Assert.Equal(0, parry.color.a);
	}

	[Fact]
	public void EnemyWeaponBreakingOnThePlayerLeavesThePlayersWeaponInHand()
	{
		Props props = Armed();
		GameObject knife = props.currentPropItem;
		Program.Make("GameManagers", null, 0, 0, typeof(GameManager));
		GameObject monster = Spawn(Program.Creature("Monster", new[] { Program.Weapon("Knife", 1, 1) }, true, false, false), -0.6f, 0);
		monster.GetComponent<MonsterAI>().enabled = false;
		Step();
		Step();
		PropsEnemy hands = monster.GetComponent<PropsEnemy>();
		// At 0.1 durability the monster's knife breaks on this hit. The player's health going from
		// 10 to 9 shows that the hit still lands.
		hands.currentPropItem.GetComponent<ItemCollide>().durability = 0.1f;
		Swing(monster);
		Assert.Equal(9, knife.GetComponent<MeleeWeapon>().Owner.GetComponent<CharacterBehavior>().Health);
		Assert.Same(knife, props.currentPropItem);
		Assert.Null(hands.currentProp);
	}

	[Fact]
	public void FootstepsPlayOnlyWhileMovingAndAnimationEventsSwitchTheWeapon()
	{
		GameObject walker = Program.Make("Walker", null, 0, 0, typeof(CorgiController), typeof(FootSteps));
		FootSteps steps = walker.GetComponent<FootSteps>();
		steps.footStepsSFX = new[] { Program.clip };
		steps.Weapon = Program.Make("Stick", null, 0, 0);
		Program.Box(steps.Weapon, 1, 1, true).enabled = false;
		// PlaySound makes a TempAudio object only once the controller has horizontal force. At
		// rest it makes none.
		steps.PlaySound();
		Assert.Null(GameObject.Find("TempAudio"));
		walker.GetComponent<CorgiController>().SetHorizontalForce(2);
		steps.PlaySound();
		Assert.NotNull(GameObject.Find("TempAudio"));

		steps.ActiveWeapon();
		Assert.True(steps.Weapon.GetComponent<BoxCollider2D>().enabled);
		// DesactiveWeapon is not public, so it is called through reflection, the way an animation
		// event calls it.
		Call(steps, "DesactiveWeapon");
		Assert.False(steps.Weapon.GetComponent<BoxCollider2D>().enabled);
	}
}
