// The start: does the engine's part for the level scene "MinimalLevel". It builds the scene from
// code in its plainest working form, as the scene file would hold it (sprites and clips are blank
// placeholders, prefabs sit under an inactive holder), runs it on the engine stand-in and prints
// what the game's scripts made of it. Usage: dotnet run --project example [seed]
using Type = System.Type;
using Console = System.Console;
using CultureInfo = System.Globalization.CultureInfo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MoreMountains.CorgiEngine;

public static class Program
{
	/// <summary>The inactive holder of the prefabs.</summary>
	public static GameObject prefabs;
	/// <summary>
	/// 22050 samples at 44100 Hz make every sound that uses this clip 0.5 s long.
	/// </summary>
	public static readonly AudioClip clip = AudioClip.Create("sfx", 22050, 1, 44100, false);

	static void Main(string[] args)
	{
		// The first argument seeds Random, and the default is 1. It is parsed with the invariant
		// culture so that a seed reads the same in every locale, and a non-number throws.
		Random.InitState(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 1);
		// RoomControl reloads the level when too few rooms came out, so it is built at each load.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			// Other scenes build nothing here.
			if (scene.name == "MinimalLevel")
				BuildLevel();
		};
		SceneManager.LoadScene("MinimalLevel");
		float seconds = 0;
		// Steps 0.02 s at a time until generation is done. Control() is null until the level has
		// been built, and seconds counts the simulated time this took.
		while (Control() == null || !Control().mapGeneratioDone)
		{
			Engine.Step(0.02f);
			seconds += 0.02f;
		}
		Engine.Run(0.1f);
		PrintLevel();
		// This fills out about 14 simulated seconds in all. If generation took 3.3 s, (int)3.3 = 3
		// and seconds 1 to 11 run. Nothing runs once generation took 14 s or more.
		for (int second = 1; second <= 14 - (int)seconds; second++)
		{
			Engine.Run(1);
			foreach (MonsterAI monster in Object.FindObjectsOfType<MonsterAI>())
				if (monster.monster)
					Console.WriteLine("second " + second + ": monster at " + monster.transform.position);
		}
		Console.WriteLine("load screen alpha " + Control().loadScreen.color.a + ", music playing: " + Control().ASMusic.GetComponent<AudioSource>().isPlaying);
	}

	static RoomControl Control()
	{
		GameObject found = GameObject.Find("RoomControl");
		return found == null ? null : found.GetComponent<RoomControl>();
	}

	/// <summary>
	/// Only components on active objects are found, so the templates under the inactive Prefabs
	/// holder are never listed.
	/// </summary>
	static void PrintLevel()
	{
		foreach (RandomRoom room in Object.FindObjectsOfType<RandomRoom>())
			Console.WriteLine("room at " + room.transform.position + ": " + room.GetComponentInChildren<RoomPermissions>().name);
		foreach (ItemCollide item in Object.FindObjectsOfType<ItemCollide>())
		{
			if (item.furn && item.canKeepItem)
				Console.WriteLine("furniture " + item.name + " at " + item.transform.position + " holds " + (item.itemInside == null ? "nothing" : item.itemInside.name));
			if (item.specialIntensEnum == EnumSpecialItens.needKey)
				Console.WriteLine("exit " + item.transform.parent.name + " at " + item.transform.position + ", code " + item.keyCode);
			if (item.name == "Code")
				Console.WriteLine("code lock at " + item.transform.position);
			if (item.MSEnum == MainScreenEnum.tronphy)
				Console.WriteLine("trophy at " + item.transform.position);
		}
		foreach (DialogueZone zone in Object.FindObjectsOfType<DialogueZone>())
			if (zone.Dialogue.Length > 0 && zone.Dialogue[0].StartsWith("Door Code"))
				Console.WriteLine("helper at " + zone.transform.position + " says " + zone.Dialogue[0]);
		foreach (MonsterAI creature in Object.FindObjectsOfType<MonsterAI>())
			Console.WriteLine((creature.monster ? "monster" : creature.animal ? "animal" : "familiar") + " at " + creature.transform.position);
		foreach (StoryGenerator story in Object.FindObjectsOfType<StoryGenerator>())
			foreach (Transform piece in story.transform)
				Console.WriteLine("story piece " + piece.name + " at " + piece.position);
		// A copy is named after its template plus "(Clone)". This takes the first active chest and
		// throws if none was placed or its item holds nothing.
		GameObject chest = GameObject.Find("Chest(Clone)");
		Console.WriteLine("chest at " + chest.transform.position + " holds " + chest.GetComponentInChildren<ItemCollide>().itemInside.name);
		Console.WriteLine("load screen alpha " + Control().loadScreen.color.a);
	}

	public static GameObject Make(string name, GameObject parent, float x, float y, params Type[] components)
	{
		var go = new GameObject(name, components);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	public static ItemCollide Item(GameObject go, string layer)
	{
		go.layer = LayerMask.NameToLayer(layer);
		go.AddComponent<SpriteRenderer>();
		Box(go, 1, 1, true);
		var item = go.AddComponent<ItemCollide>();
		item.attackSFX = clip;
		return item;
	}

	public static void BuildLevel()
	{
		// A new holder is made at each load, since the level is rebuilt each time. It is inactive,
		// so Find and FindObjectsOfType skip the templates under it.
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		GameObject[] weapons = { Weapon("Knife", 1, 1), Weapon("Axe", 2, 2) };

		Player(weapons);
		Make("GameManagers", null, 0, 0, typeof(GameManager));
		Make("MainCamera", null, 0, 0).tag = "MainCamera";
		Make("BugKey", null, 0, 0, typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
		Make("Trophy", null, 0, 0, typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);

		// The name must match the one Control() looks up.
		var control = Make("RoomControl", null, 0, 0, typeof(RoomControl)).GetComponent<RoomControl>();
		control.minRooms = 4;
		control.maxRooms = 10;
		control.loadScreen = Make("LoadScreen", null, 0, 0, typeof(Image)).GetComponent<Image>();
		// The load screen starts opaque black, and both reports print its alpha.
		control.loadScreen.color = new Color(0, 0, 0, 1);
		control.loadScreenText = Make("LoadScreenText", null, 0, 0, typeof(Text)).GetComponent<Text>();
		control.ASMusic = Make("ASMusic", null, 0, 0, typeof(AudioSource), typeof(MusicGenerator));
		// 441000 samples at 44100 Hz make each theme 10 s long.
		control.ASMusic.GetComponent<MusicGenerator>().musics = new[] { AudioClip.Create("Theme1", 441000, 1, 44100, false), AudioClip.Create("Theme2", 441000, 1, 44100, false) };
		control.ASMusic.SetActive(false);

		GameObject[] scenarios = { Scenario("Bedroom", new[] { 0, 1, 2 }, weapons), Scenario("Kitchen", new[] { 0, 1, 2 }, weapons), Scenario("Bathroom", new[] { 0, 1 }, weapons) };
		// The two room templates point at each other, and the main room at roomA, so every copied
		// room has a template on each door. Instantiate redirects only references inside the
		// copied tree, so these keep pointing at the templates.
		GameObject roomA = Room("Room", false, scenarios);
		GameObject roomB = Room("Room", false, scenarios);
		SetRoomPrefab(roomA, roomB);
		SetRoomPrefab(roomB, roomA);
		SetRoomPrefab(Room("MainRoom", true, scenarios), roomA);

		GameObject key = Make("Key", prefabs, 0, 0);
		ItemCollide keyItem = Item(key, "Default");
		keyItem.furn = true;
		keyItem.specialIntensEnum = EnumSpecialItens.key;
		keyItem.keyCode = "100";
		control.exits = new[] { Exit("ExitDoor"), Exit("CodeDoor") };
		// Listed in the same order as exits: the key with ExitDoor, the code lock with CodeDoor.
		control.exitKey = new[] { key, CodeLock() };

		GameObject chest = Make("Chest", prefabs, 0, 0);
		// The chest's item sits on a child 0.3 above the chest, on the Furn layer.
		ItemCollide chestItem = Item(Make("ChestBox", chest, 0, 0.3f), "Furn");
		chestItem.furn = true;
		GameObject medkit = Make("Medkit", prefabs, 0, 0);
		ItemCollide medkitItem = Item(medkit, "Default");
		medkitItem.furn = true;
		medkitItem.specialIntensEnum = EnumSpecialItens.medkit;
		GameObject helper = Make("Helper", prefabs, 0, 0);
		Make("HelperTalk", helper, 0, 0, typeof(DialogueZone)).GetComponent<DialogueZone>().Dialogue = new[] { "..." };
		control.stuff = new[] { chest, medkit, helper };
		control.rareProps = new[] { Weapon("GoldenAxe", 3, 2) };
		ItemCollide skull = Item(Make("Skull", prefabs, 0, 0), "Default");
		skull.furn = true;
		skull.MSEnum = MainScreenEnum.tronphy;
		skull.tronphyName = "Skull";
		control.trophy = new[] { skull.gameObject };
		ItemCollide note = Item(Make("Note", prefabs, 0, 0), "Default");
		note.furn = true;
		control.storyFills = new[] { note.gameObject };

		// Creature takes its flags in the order monster, familiar, animal, so each of these three
		// creatures sets exactly one.
		control.monsters = new[] { Creature("Monster", weapons, true, false, false) };
		control.animals = new[] { Creature("Rat", weapons, false, false, true) };
		control.familiars = new[] { Creature("Cat", weapons, false, true, false) };
		GameObject story = Make("Story", prefabs, 0, 0, typeof(StoryGenerator));
		Make("Page1", story, 0, 0);
		Make("Page2", story, 0, 0);
		control.storyBegins = new[] { story };
	}

	/// <summary>The player at (0,0) and the interact button, whose Props hands it one of the weapons.</summary>
	public static GameObject Player(GameObject[] weapons)
	{
		var player = Make("Player", null, 0, 0, typeof(CharacterBehavior), typeof(CharacterMelee), typeof(CorgiController), typeof(FootSteps));
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		player.GetComponent<CharacterBehavior>().Health = 10;
		Box(player, 1, 1, false);
		Make("Hand", player, 0.3f, 0).tag = "Hand";
		// The interact button is a separate root object, not a child of the player.
		var button = Make("ButtonInteract", null, 0, 0, typeof(SpriteRenderer), typeof(Props));
		button.tag = "ButtonInteract";
		button.GetComponent<Props>().listRank1 = weapons;
		button.GetComponent<Props>().searchSprites = new[] { Make("Search", button, 0, 0) };
		return player;
	}

	public static GameObject Weapon(string name, int rank, float weight)
	{
		// The returned capsule is the outer object. The item that carries rank and weight is a
		// child with the same name.
		GameObject capsule = Make(name, prefabs, 0, 0, typeof(SpriteRenderer));
		ItemCollide item = Item(Make(name, capsule, 0, 0), "Prop");
		item.rank = rank;
		item.weight = weight;
		item.itemCapsule = capsule;
		item.gameObject.AddComponent<Rigidbody2D>();
		MeleeWeapon melee = item.gameObject.AddComponent<MeleeWeapon>();
		melee.CollisionMask = LayerMask.GetMask("Nothing");
		melee.Damage = 1;
		// Each weapon gets its own hit-effect template under the holder.
		melee.HitEffect = Make("HitEffect", prefabs, 0, 0);
		return capsule;
	}

	public static GameObject Scenario(string name, int[] permissions, GameObject[] props)
	{
		GameObject scenario = Make(name, prefabs, 0, 0, typeof(RoomPermissions), typeof(RandomObjects));
		scenario.GetComponent<RoomPermissions>().permissions = permissions;
		RandomObjects objects = scenario.GetComponent<RandomObjects>();
		objects.roomName = name;
		// Each scenario gets its own two furniture templates named after it, such as
		// BedroomWardrobe and BedroomDrawer.
		objects.furnList = new[] { Furniture(name + "Wardrobe"), Furniture(name + "Drawer") };
		objects.wallList = new[] { Make(name + "Picture", prefabs, 0, 0, typeof(SpriteRenderer)) };
		objects.propList = props;
		objects.chanceList = new[] { 0.6f, 0.3f };
		objects.chanceToItemSpawn = 0.5f;
		objects.roomLight = Make("Lamp", prefabs, 0, 0, typeof(Animator));
		objects.roomLight.GetComponent<Animator>().enabled = false;
		return scenario;
	}

	public static GameObject Furniture(string name)
	{
		ItemCollide item = Item(Make(name, prefabs, 0, 0), "Furn");
		item.furn = true;
		item.canKeepItem = true;
		return item.gameObject;
	}

	public static GameObject Room(string name, bool main, GameObject[] scenarios)
	{
		// Only the main room is made at the scene root. The others are templates under the
		// inactive holder.
		GameObject room = Make(name, main ? null : prefabs, 0, 0, typeof(RandomRoom));
		room.layer = LayerMask.NameToLayer("Room");
		Box(room, 8, 4, true);
		RandomRoom random = room.GetComponent<RandomRoom>();
		random.mainRoom = main;
		random.roomPermissions = scenarios;
		// The room's box is 8 wide, so its sides lie at x = ±4. The side doors' 1-wide boxes
		// centred at ±4.5 span 4 to 5 on each side, just outside the room.
		random.doorLeft = Door(room, entraceType.left, -4.5f, main);
		random.doorRight = Door(room, entraceType.right, 4.5f, main);
		random.doorUp = Door(room, entraceType.up, 0, main);
		return room;
	}

	public static GameObject Door(GameObject room, entraceType side, float x, bool active)
	{
		GameObject door = Make("Door" + side, room, x, 0, typeof(Entrances));
		Box(door, 1, 1, true);
		Entrances entrance = door.GetComponent<Entrances>();
		entrance.currentEntrance = side;
		entrance.roomDad = room;
		entrance.entranceSFX = clip;
		Make("DoorUpper", door, 0, 0.5f, typeof(DoorSwitch)).GetComponent<DoorSwitch>().doorUp = true;
		Make("DoorLower", door, 0, -0.5f, typeof(DoorSwitch));
		// The wall is a child of the room, not of the door, so it stays active while the door is
		// switched off.
		entrance.wall = Make("Wall" + side, room, x, 0.5f, typeof(WallSwitch), typeof(SpriteRenderer));
		entrance.wall.GetComponent<WallSwitch>().roomEntrance = door;
		// Doors start switched on only in the main room.
		door.SetActive(active);
		return door;
	}

	public static void SetRoomPrefab(GameObject room, GameObject prefab)
	{
		RandomRoom random = room.GetComponent<RandomRoom>();
		foreach (GameObject door in new[] { random.doorLeft, random.doorRight, random.doorUp })
			door.GetComponent<Entrances>().roomPrefab = prefab;
	}

	public static GameObject Exit(string name)
	{
		GameObject exit = Make(name, prefabs, 0, 0);
		ItemCollide door = Item(Make("Door", exit, 0, 0), "Default");
		door.furn = true;
		door.specialIntensEnum = EnumSpecialItens.needKey;
		Make("ExitArrow", door.gameObject, 0, 0).SetActive(false);
		door.dialogues = Make("Dialogues", door.gameObject, 0, 0, typeof(DialogueZone));
		Box(door.dialogues, 1, 1, true);
		return exit;
	}

	public static GameObject CodeLock()
	{
		GameObject codeLock = Make("CodeLock", prefabs, 0, 0);
		// Code gets ItemCollide straight from Make, without the layer, sprite or 1×1 trigger that
		// Item adds.
		GameObject code = Make("Code", codeLock, 0, 0, typeof(ItemCollide));
		for (int i = 0; i < 2; i++)
		{
			// Two wheels sit at x 0 and 0.5, each with a Digit text 0.5 above it.
			ItemCollide wheel = Item(Make("Wheel" + i, code, i * 0.5f, 0), "Default");
			wheel.furn = true;
			wheel.specialIntensEnum = EnumSpecialItens.furnKey;
			wheel.specialEffect = Make("Digit", wheel.gameObject, 0, 0.5f, typeof(Text));
		}
		return codeLock;
	}

	public static GameObject Creature(string name, GameObject[] weapons, bool monster, bool familiar, bool animal)
	{
		GameObject creature = Make(name, prefabs, 0, 0, typeof(CorgiController), typeof(CharacterBehavior), typeof(FootSteps), typeof(MonsterAI), typeof(PropsEnemy));
		creature.tag = "Enemy";
		creature.layer = LayerMask.NameToLayer("Enemies");
		Box(creature, 1, 1, false);
		MonsterAI ai = creature.GetComponent<MonsterAI>();
		ai.monster = monster;
		ai.familiar = familiar;
		ai.animal = animal;
		ai.Speed = 2;
		ai.maxStamina = 4;
		ai.doors = new GameObject[3];
		ai.sweat = Make("Sweat", creature, 0, 1);
		ai.sweat.SetActive(false);
		ai.seeClip = new[] { clip };
		Make("Body", creature, 0, 0, typeof(Animator));
		PropsEnemy hands = creature.GetComponent<PropsEnemy>();
		hands.listRank1 = weapons;
		hands.hand = Make("Hand", creature, 0.3f, 0);
		hands.tempPlayer = creature;
		return creature;
	}
}
