using UnityEngine;
using MoreMountains.CorgiEngine;
using Xunit;

public class DoorTests : World
{
	/// <summary>
	/// A 1x1 trigger door at x, facing the given side, with a sound to play on use.
	/// </summary>
	static Entrances Door(entraceType side, float x)
	{
		GameObject door = Program.Make("Door", null, x, 0, typeof(Entrances));
		Program.Box(door, 1, 1, true);
		Entrances entrance = door.GetComponent<Entrances>();
		entrance.currentEntrance = side;
		entrance.entranceSFX = Program.clip;
		return entrance;
	}

	static GameObject Mover(string tag, float x)
	{
		GameObject mover = Program.Make(tag, null, x, 0, typeof(CharacterBehavior), typeof(MonsterAI));
		mover.tag = tag;
		mover.GetComponent<MonsterAI>().enabled = false;
		Program.Box(mover, 1, 1, false);
		return mover;
	}

	[Fact]
	public void DoorsMovePlayerAndEnemiesAndRecordTheDoor()
	{
		// The player at -4.2 overlaps the left door at -4.5. One step moves it 5 left (-4.2 - 5 =
		// -9.2) and records door index 0.
		Door(entraceType.left, -4.5f);
		Door(entraceType.up, 20);
		Door(entraceType.right, 40);
		Door(entraceType.down, 60);
		GameObject player = Mover("Player", -4.2f);
		// The enemy at 40.2 overlaps the right door at 40 and ends 5 further right, at 45.2.
		GameObject enemy = Mover("Enemy", 40.2f);
		MonsterAI ai = enemy.GetComponent<MonsterAI>();
		Step();
		Assert.Equal(new Vector2(-9.2f, 0), (Vector2)player.transform.position);
		Assert.Equal(0, player.GetComponent<CharacterBehavior>().currentLastDoor);
		Assert.Equal(new Vector2(45.2f, 0), (Vector2)enemy.transform.position);
		Assert.Equal(0, ai.lastDoor);
		Assert.NotNull(GameObject.Find("TempAudio"));

		player.transform.position = new Vector3(20, 0, 0);
		Step();
		Step();
		// Touching a vertical door alone moves nobody. The up door needs Interact, then lifts the
		// player 5 and records index 2.
		Assert.Equal(new Vector2(20, 0), (Vector2)player.transform.position);
		Press("Interact");
		Assert.Equal(new Vector2(20, 5), (Vector2)player.transform.position);
		Assert.Equal(2, player.GetComponent<CharacterBehavior>().currentLastDoor);

		enemy.transform.position = new Vector3(60, 0, 0);
		Step();
		Step();
		Assert.Equal(new Vector2(60, 0), (Vector2)enemy.transform.position);
		// enterUp drives the enemy through the down door, 5 lower, and is cleared afterwards.
		ai.enterUp = true;
		Step();
		Assert.Equal(new Vector2(60, -5), (Vector2)enemy.transform.position);
		Assert.Equal(2, ai.lastDoor);
		Assert.False(ai.enterUp);
	}

	[Fact]
	public void VerticalDoorForgetsAPlayerWhoLeft()
	{
		Door(entraceType.up, 0);
		GameObject player = Mover("Player", 0);
		Step();
		Step();
		// Walking 3 away before pressing leaves the up door with no player to move.
		player.transform.position = new Vector3(3, 0, 0);
		Step();
		Press("Interact");
		Assert.Equal(new Vector2(3, 0), (Vector2)player.transform.position);
	}
}
