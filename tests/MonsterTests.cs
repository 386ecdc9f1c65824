/*
 * Monster AI tests, all in a room at the origin whose only open door is the right one, next to a
 * room at x = 10. Each test lets the AI run and checks its public flags: door discovery, walking,
 * seeing and following the player, stamina, picking weapons up, and tracking the player into a
 * hideout. The player is a 1x1 box on the Player layer.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using Xunit;

public class MonsterTests : World
{
	/// <summary>A room at (0,0) with its right door open and a room beside it, as the level leaves them.</summary>
	static MonsterAI Monster(params GameObject[] weapons)
	{
		Program.Make("GameManagers", null, 0, 0, typeof(GameManager));
		GameObject room = Program.Room("Room", false, new GameObject[0]);
		room.GetComponent<RandomRoom>().enabled = false;
		room.GetComponent<RandomRoom>().doorRight.SetActive(true);
		Spawn(room, 0, 0);
		Spawn(room, 10, 0);
		return Spawn(Program.Creature("Monster", weapons, true, false, false), 0, 0).GetComponent<MonsterAI>();
	}

	static GameObject Player(float x)
	{
		GameObject player = Program.Make("Player", null, x, 0, typeof(CharacterBehavior));
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		Program.Box(player, 1, 1, false);
		return player;
	}

	[Fact]
	public void MonsterChecksItsRoomThenWalksToADoorAndThroughIt()
	{
		MonsterAI monster = Monster(Program.Weapon("Knife", 1, 1));
		Step();
		Step();
		// After two steps the map has been read. doors[0] is null because the left door is
		// inactive, and doors[1] is the right door.
		Assert.True(monster.getMap);
		Assert.Null(monster.doors[0]);
		Assert.Equal("Doorright", monster.doors[1].name);
		Assert.True(monster.roomChecked);

		// Within 1 s the monster has walked past x = 1 with its Speed animator value above 0. By 3
		// s it has passed x = 6, which is beyond the right door's room.
		Engine.Run(1);
		Assert.True(monster.transform.position.x > 1);
		Assert.True(monster.GetComponentInChildren<Animator>().GetFloat("Speed") > 0);
		Engine.Run(2);
		Assert.True(monster.transform.position.x > 6);
		Assert.Equal(0, monster.lastDoor);
	}

	[Fact]
	public void ArmedMonsterStopsAndSwingsWhileStaminaLastsAndRecoversAPointEachFiveSeconds()
	{
		MonsterAI monster = Monster(Program.Weapon("Knife", 1, 1));
		GameObject player = Player(0.8f);
		// At 0.8 the player is seen and followed within 0.6 s, and stamina has dropped below its
		// starting 4.
		Engine.Run(0.6f);
		Assert.True(monster.seePlayer);
		Assert.True(monster.followPlayer);
		Assert.True(monster.staminaAmount < 4);

		// By 3.6 s stamina is 0 and sweat shows. With the player gone, stamina is back above 0
		// after 5.1 s and the sweat hides. Each further 5 s adds exactly 1.
		Engine.Run(3);
		Assert.Equal(0, monster.staminaAmount);
		Assert.True(monster.sweat.activeSelf);
		player.SetActive(false);
		Engine.Run(5.1f);
		int stamina = monster.staminaAmount;
		Assert.True(stamina > 0);
		Assert.False(monster.sweat.activeSelf);
		Engine.Run(5);
		Assert.Equal(stamina + 1, monster.staminaAmount);
	}

	[Fact]
	public void UnarmedMonsterTurnsAwayFromThePlayer()
	{
		// An unarmed monster with the player at 3 neither sees nor follows the player, and its
		// stamina stays at 4.
		MonsterAI monster = Monster(Program.Weapon("Unarmed", 0, 1));
		Player(3);
		Engine.Run(0.5f);
		Assert.False(monster.seePlayer);
		Assert.False(monster.followPlayer);
		Assert.Equal(4, monster.staminaAmount);
	}

	[Fact]
	public void MonsterTakesOnlyAWeaponOfHigherRank()
	{
		MonsterAI monster = Monster(Program.Weapon("Axe", 2, 1));
		// The weapon item is the spawned object's first child. The Axe has rank 2. The Knife, rank
		// 1, is moved to 2.5, close by, and the Sword, rank 3, stays at −3.
		GameObject knife = Spawn(Program.Weapon("Knife", 1, 1), -3, 0).transform.GetChild(0).gameObject;
		GameObject sword = Spawn(Program.Weapon("Sword", 3, 1), -3, 0).transform.GetChild(0).gameObject;
		knife.transform.position = new Vector3(2.5f, 0, 0);
		Engine.Run(2);
		// Within 2 s the monster holds the sword. The closer knife stays unparented, with an empty
		// collision mask.
		Assert.Same(sword, monster.GetComponent<PropsEnemy>().currentPropItem);
		Assert.Null(knife.transform.parent.parent);
		Assert.Equal(LayerMask.GetMask("Nothing"), knife.GetComponent<MeleeWeapon>().CollisionMask.value);
	}

	[Fact]
	public void MonsterWalkingToAWeaponStopsForThePlayerWithoutAnError()
	{
		MonsterAI monster = Monster(Program.Weapon("Axe", 2, 1));
		Spawn(Program.Weapon("Sword", 3, 1), -6, 0);
		Step();
		Step();
		Assert.True(monster.seeWeapon);
		// Console.Error is swapped for a StringWriter while the player appears and is restored in
		// finally even if the step throws, so the test can assert that nothing was written.
		var log = new System.IO.StringWriter();
		System.IO.TextWriter error = System.Console.Error;
		System.Console.SetError(log);
		try
		{
			Player(monster.transform.position.x + 0.8f);
			Step();
		}
		finally
		{
			System.Console.SetError(error);
		}
		Assert.True(monster.seePlayer);
		Assert.Equal("", log.ToString());
	}

	[Fact]
	public void MonsterFollowsThePlayerToTheHideoutAndOpensIt()
	{
		MonsterAI monster = Monster(Program.Weapon("Knife", 1, 1));
		// The disabled RoomControl and the disabled Props on ButtonInteract exist only for the AI
		// to find.
		Program.Make("RoomControl", null, 0, 0, typeof(RoomControl)).GetComponent<RoomControl>().enabled = false;
		GameObject button = Program.Make("ButtonInteract", null, 0, 0, typeof(Props));
		button.tag = "ButtonInteract";
		button.GetComponent<Props>().enabled = false;
		ItemCollide wardrobe = Spawn(Program.Furniture("Wardrobe"), 3, 0).GetComponent<ItemCollide>();
		GameObject player = Player(3);
		Engine.Run(0.2f);
		Assert.True(monster.followPlayer);
		// The player hides in the wardrobe, marked as its currentHideout, and is deactivated.
		// Within 3 s the monster takes the wardrobe as its hideout and opens it.
		player.GetComponent<CharacterBehavior>().currentHideout = wardrobe.gameObject;
		player.SetActive(false);
		Engine.Run(3);
		Assert.Same(wardrobe.gameObject, monster.hideout);
		Assert.True(wardrobe.isOpen);
	}
}
