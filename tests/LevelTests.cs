/*
 * Level-generation tests. Some tests load MinimalLevel with a fixed Random seed and check the
 * finished layout: its rooms, furniture, exit, story pieces and music. Others spawn single rooms
 * from a disabled RoomControl to check how doors and scenarios are chosen. The rest count
 * sceneLoaded events to see when RoomControl reloads the level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.CorgiEngine;
using Xunit;

public class LevelTests : World
{
	/// <summary>
	/// Seeds Unity's Random so each run produces the same layout. BuildLevel is hooked to
	/// sceneLoaded so the loaded scene gets its objects. It then gives generation 5 s before
	/// fetching the RoomControl.
	/// </summary>
	static RoomControl Level(int seed)
	{
		Random.InitState(seed);
		SceneManager.sceneLoaded += (scene, mode) => Program.BuildLevel();
		SceneManager.LoadScene("MinimalLevel");
		Engine.Run(5);
		return GameObject.Find("RoomControl").GetComponent<RoomControl>();
	}

	static int Count<T>(System.Func<T, bool> which) where T : Object
	{
		return Object.FindObjectsOfType<T>().Count(which);
	}

	[Fact]
	public void LevelGrowsRoomsThenPlacesExitStoryMonsterAndFadesIn()
	{
		RoomControl control = Level(2);

		Assert.True(control.mapGeneratioDone);
		RandomRoom[] rooms = Object.FindObjectsOfType<RandomRoom>();
		// The room count falls between minRooms + 1 and maxRooms + 3.
		Assert.InRange(rooms.Length, control.minRooms + 1, control.maxRooms + 3);
		foreach (RandomRoom room in rooms)
		{
			var furniture = new List<string>();
			// Each room's RandomObjects holds exactly two furniture children, meaning children
			// with an ItemCollide, and the two must differ.
			foreach (Transform child in room.GetComponentInChildren<RandomObjects>().transform)
				if (child.GetComponent<ItemCollide>() != null)
					furniture.Add(child.name);
			Assert.Equal(2, furniture.Count);
			Assert.NotEqual(furniture[0], furniture[1]);
		}
		ItemCollide exit = Object.FindObjectsOfType<ItemCollide>().Single(i => i.specialIntensEnum == EnumSpecialItens.needKey);
		// The level has exactly one needKey exit, exactly one dialogue that gives its code, one
		// monster, two Page objects moved off the origin and a chest. The load screen has faded to
		// clear and the music is playing.
		Assert.Equal(1, Count<DialogueZone>(z => z.Dialogue.Length > 0 && z.Dialogue[0] == "Door Code: " + exit.keyCode));
		Assert.Equal(1, Count<MonsterAI>(m => m.monster));
		Assert.Equal(2, Count<Transform>(t => t.name.StartsWith("Page") && (Vector2)t.position != Vector2.zero));
		Assert.NotNull(GameObject.Find("Chest(Clone)"));
		Assert.Equal(0, control.loadScreen.color.a);
		Assert.True(control.ASMusic.GetComponent<AudioSource>().isPlaying);

		int familiars = Count<MonsterAI>(m => m.familiar);
		// Each InstatiateFamiliar call adds exactly one familiar.
		control.InstatiateFamiliar();
		Assert.Equal(familiars + 1, Count<MonsterAI>(m => m.familiar));
	}

	[Fact]
	public void CodeLockStandsOnTheFloorOfItsOwnScene()
	{
		Level(3);

		Transform codeLock = GameObject.Find("Code").transform.parent;
		ItemCollide exit = Object.FindObjectsOfType<ItemCollide>().Single(i => i.specialIntensEnum == EnumSpecialItens.needKey);
		Assert.NotEqual(exit.transform.position.y, codeLock.position.y);
		// The lock is the parent of "Code". A room sits 1.5 to its left at the same height: with
		// the lock at (x, y), the room is at (x − 1.5, y). Its height also differs from the
		// exit's.
		Assert.Equal(1, Count<RandomRoom>(r => (Vector2)r.transform.position == new Vector2(codeLock.position.x - 1.5f, codeLock.position.y)));
	}

	RoomControl control;
	GameObject roomPrefab;

	/// <summary>
	/// Builds a disabled RoomControl capped at maxRooms and a room prefab with three scenarios.
	/// Bedroom, Kitchen and Bathroom have indices 0, 1 and 2, and each permits only the index given
	/// in its array: 1, 2 and 0. The same prefab goes into both SetRoomPrefab slots.
	/// </summary>
	void Rooms(int maxRooms)
	{
		control = Program.Make("RoomControl", null, 0, 0, typeof(RoomControl)).GetComponent<RoomControl>();
		control.enabled = false;
		control.maxRooms = maxRooms;
		GameObject[] weapons = { Program.Weapon("Knife", 1, 1) };
		GameObject[] scenarios = { Program.Scenario("Bedroom", new[] { 1 }, weapons), Program.Scenario("Kitchen", new[] { 2 }, weapons), Program.Scenario("Bathroom", new[] { 0 }, weapons) };
		roomPrefab = Program.Room("Room", false, scenarios);
		Program.SetRoomPrefab(roomPrefab, roomPrefab);
	}

	/// <summary>
	/// The entry direction and the previous scenario are set before any Step, so they are already
	/// in place when the room first runs.
	/// </summary>
	RandomRoom Room(entraceType from, int previousScenario, float x)
	{
		RandomRoom room = Spawn(roomPrefab, x, 0).GetComponent<RandomRoom>();
		room.previousRoom = from;
		room.previousScenario = previousScenario;
		return room;
	}

	static bool[] Doors(RandomRoom room)
	{
		return new[] { room.doorLeft.activeSelf, room.doorRight.activeSelf, room.doorUp.activeSelf };
	}

	[Fact]
	public void NewRoomOpensTheDoorItCameThroughAndTakesAPermittedScenario()
	{
		// With maxRooms at 0, each room opens only the door it was entered through. Previous
		// scenario 0 is Bedroom, which permits only 1, so every room takes Kitchen and records 1.
		Rooms(0);
		RandomRoom fromRight = Room(entraceType.right, 0, 0);
		RandomRoom fromLeft = Room(entraceType.left, 0, 20);
		RandomRoom fromUp = Room(entraceType.up, 0, 40);
		Step();
		Step();

		Assert.Equal(new[] { true, false, false }, Doors(fromRight));
		Assert.Equal(new[] { false, true, false }, Doors(fromLeft));
		Assert.Equal(new[] { false, false, true }, Doors(fromUp));
		// The up door's entrance faces down and holds a single DoorLower child.
		Assert.Equal(entraceType.down, fromUp.doorUp.GetComponent<Entrances>().currentEntrance);
		Assert.Equal(1, fromUp.doorUp.transform.childCount);
		Assert.Equal("DoorLower", fromUp.doorUp.transform.GetChild(0).name);
		foreach (RandomRoom room in new[] { fromRight, fromLeft, fromUp })
		{
			Assert.Equal("Kitchen(Clone)", room.GetComponentInChildren<RandomObjects>().name);
			Assert.Equal(1, room.doorUp.GetComponent<Entrances>().currentRoomScenario);
		}
	}

	[Fact]
	public void BathroomOpensNoMoreDoorsWhereOtherScenariosGrow()
	{
		Rooms(100);
		// Previous scenario 1 is Kitchen, which permits Bathroom, and the bathroom opens only its
		// entry door. Previous scenario 2 is Bathroom, which permits Bedroom, and the bedroom
		// opens more doors, each extra door counting one room.
		RandomRoom bathroom = Room(entraceType.right, 1, 0);
		RandomRoom bedroom = Room(entraceType.right, 2, 100);
		Step();

		Assert.Equal(new[] { true, false, false }, Doors(bathroom));
		Assert.True(Doors(bedroom).Count(open => open) > 1);
		Assert.Equal(Doors(bedroom).Count(open => open) - 1, control.currentRooms);
	}

	[Fact]
	public void RoomInTheWaySpawnsNothingAndAPlatformSealsTheDoor()
	{
		Rooms(0);
		// A room already stands at −10, so the main room at the origin spawns nothing there. A
		// room does appear at +10, and currentRooms reaches 3.
		Spawn(roomPrefab, -10, 0);
		GameObject main = Program.Room("MainRoom", true, roomPrefab.GetComponent<RandomRoom>().roomPermissions);
		Program.SetRoomPrefab(main, roomPrefab);
		GameObject platform = Program.Make("Platform", null, 6, 0);
		platform.layer = LayerMask.NameToLayer("Platforms");
		Program.Box(platform, 1, 1, false);
		Step();

		Assert.Equal(1, Count<RandomRoom>(r => (Vector2)r.transform.position == new Vector2(-10, 0)));
		Assert.Equal(1, Count<RandomRoom>(r => (Vector2)r.transform.position == new Vector2(10, 0)));
		Assert.Equal(3, control.currentRooms);
		Entrances right = main.GetComponent<RandomRoom>().doorRight.GetComponent<Entrances>();
		// CheckWall hides the right door and shows its wall.
		right.CheckWall();
		Assert.False(right.gameObject.activeSelf);
		Assert.True(right.wall.activeSelf);
	}

	int loads;

	/// <summary>The level scene loaded once, counting its loads, with a RoomControl in it.</summary>
	void LevelScene()
	{
		// Every load of the scene, including this first one, adds 1 to loads. The RoomControl is
		// added only after the scene is in.
		SceneManager.sceneLoaded += (scene, mode) => loads++;
		SceneManager.LoadScene("MinimalLevel");
		Step();
		control = Program.Make("RoomControl", null, 0, 0, typeof(RoomControl)).GetComponent<RoomControl>();
	}

	[Fact]
	public void TooFewRoomsReloadTheLevelOnceNoSceneRegistersForHalfASecond()
	{
		LevelScene();
		control.minRooms = 4;
		// The scene added at 0.3 s holds off the reload at 0.7 s, which is 0.4 s later. By 1.2 s,
		// after 0.9 s with no new scene and with minRooms still unmet, the level has reloaded
		// once.
		Engine.Run(0.3f);
		control.allScenes.Add(new GameObject("Scene"));
		Engine.Run(0.4f);
		Assert.Equal(1, loads);

		Engine.Run(0.5f);
		Assert.Equal(2, loads);
		Assert.Equal("MinimalLevel", Application.loadedLevelName);
	}

	[Fact]
	public void ExitWithNoRoomLeftWithoutAnUpDoorReloadsTheLevel()
	{
		LevelScene();
		control.enabled = false;
		control.exits = new[] { Program.Exit("ExitDoor") };
		// The only room has its up door active. GenerateExit therefore finds no room without an up
		// door and reloads the level.
		GameObject room = Program.Room("Room", false, new GameObject[0]);
		room.GetComponent<RandomRoom>().enabled = false;
		room.GetComponent<RandomRoom>().doorUp.SetActive(true);
		control.allScenes.Add(Program.Make("Scene", Spawn(room, 0, 0), 0, 0));
		Call(control, "GenerateExit");
		Step();
		Assert.Equal(2, loads);
	}

	[Fact]
	public void LoadScreenStillOpaqueReloadsAfterTenSecondsOrFiveOnTheWeb()
	{
		// Each pass starts from a fresh world with loads reset to 0.
		foreach (int mobile in new[] { 0, 1 })
		{
			Engine.Reset();
			loads = 0;
			LevelScene();
			PlayerPrefs.SetInt("Mobile", mobile);
			control.loadScreen = Program.Make("LoadScreen", null, 0, 0, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
			// Scenes keep registering, so generation never ends and the load screen stays opaque.
			for (int i = 1; i <= 34; i++)
			{
				control.allScenes.Add(new GameObject("Scene"));
				Engine.Run(0.3f);
				if (i == 17)
					Assert.Equal(mobile == 1 ? 2 : 1, loads);
			}
			Assert.Equal(2, loads);
		}
	}
}
