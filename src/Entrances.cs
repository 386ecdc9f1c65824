/*
 * Runs one doorway of a room, with its side held in currentEntrance. Left and right doors move a
 * touching player or enemy distanceX sideways at once. Up and down doors store a target in
 * OnTriggerStay2D, which Update applies when the player presses Interact, and they move flagged
 * enemies directly. CreateRoom, then CheckWall, either spawn the neighbouring room or close the
 * doorway with wall.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

public class Entrances : MonoBehaviour {

	RaycastHit2D hit;
	RaycastHit2D hit2;
	Vector2 checkRay;
	int rayLong;
	public GameObject roomDad;
	public GameObject roomPrefab;
	public GameObject wall;
	public AudioClip entranceSFX;


	Vector2 rayOrigin;
	[HideInInspector]
	public entraceType currentEntrance;
	[HideInInspector]
	public int currentRoomScenario;
	bool interactiveButton;
	bool interacted;
	GameObject player;
	Vector2 tempNewPositionRoom;
	/// <summary>
	/// True while the player stands in an up or down doorway; Update reads input only then.
	/// </summary>
	bool verticalReady;
	Vector2 verticalPosition;
	GameObject character;
	/// <summary>
	/// Shift applied by side doors. With the default 5, a player at x 3 entering a left door lands
	/// at x -2.
	/// </summary>
	public float distanceX = 5;
	public float distanceY = 5;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		if (wall != null) {
			wall.SetActive (false);
		}
	}
	void Update () {
		if (verticalReady) {
			interactiveButton = UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown ("Interact");
			if (!interactiveButton)
				return;
			// Pressing Interact more than 1 unit away cancels the pending move instead of using a
			// stale target.
			if (Vector2.Distance (transform.position, character.transform.position) > 1) {
				verticalReady = false;
				verticalPosition = Vector2.zero;
				return;
			}
			if (interactiveButton) {
				PersistentSingleton<SoundManager>.Instance.PlaySound (entranceSFX, transform.position);
				character.transform.position = verticalPosition;
				// 2 marks a vertical door, next to 0 for left and 1 for right, which
				// OnTriggerEnter2D sets.
				character.GetComponent<CharacterBehavior> ().currentLastDoor = 2;
			}
		}
	}
	void OnTriggerEnter2D (Collider2D col) {
		if (col.transform.tag == "Player") {
			// Side doors act on first contact, moving the collider distanceX past the doorway at
			// once.
			if (currentEntrance == entraceType.left) {
				PersistentSingleton<SoundManager>.Instance.PlaySound (entranceSFX, transform.position);
				col.transform.position = new Vector2 (col.transform.position.x - distanceX, col.transform.position.y);
				col.gameObject.GetComponent<CharacterBehavior> ().currentLastDoor = 0;
			}
			if( currentEntrance == entraceType.right) {
				PersistentSingleton<SoundManager>.Instance.PlaySound (entranceSFX, transform.position);
				col.transform.position = new Vector2 (col.transform.position.x + distanceX, col.transform.position.y);
				col.gameObject.GetComponent<CharacterBehavior> ().currentLastDoor = 1;
			}
		}
		if (col.transform.tag == "Enemy") {
			if (currentEntrance == entraceType.left) {
				col.transform.position = new Vector2 (col.transform.position.x - distanceX, col.transform.position.y);
				// Enemies get the opposite code from the player: 1 after a left door, 0 after a
				// right one.
				col.gameObject.GetComponent<MonsterAI> ().lastDoor = 1;
				PersistentSingleton<SoundManager>.Instance.PlaySound (entranceSFX, transform.position);
			}
			if( currentEntrance == entraceType.right) {
				col.transform.position = new Vector2 (col.transform.position.x + distanceX, col.transform.position.y);
				col.gameObject.GetComponent<MonsterAI> ().lastDoor = 0;
				PersistentSingleton<SoundManager>.Instance.PlaySound (entranceSFX, transform.position);
			}
			// Any enemy entering any doorway has its room-search and chase flags cleared, so its
			// room checking starts again.
			col.gameObject.GetComponent<MonsterAI> ().getMap = false;
			col.gameObject.GetComponent<MonsterAI> ().roomChecked = false;
			col.gameObject.GetComponent<MonsterAI> ().startCheckRoom = false;
			col.gameObject.GetComponent<MonsterAI> ().sortFurn = false;
			col.gameObject.GetComponent<MonsterAI> ().followPlayer = false;
		}
	}

	void OnTriggerStay2D (Collider2D col) {
		if (col.transform.tag == "Player") {
			// Using Stay rather than Enter keeps the target refreshed on each physics step the
			// player remains inside; the move itself waits for Interact in Update.
			if (currentEntrance == entraceType.up) {
				character = col.gameObject;
				verticalPosition = new Vector2 (transform.position.x, transform.position.y + distanceY);
				verticalReady = true;
			}
			if (currentEntrance == entraceType.down) {
				character = col.gameObject;
				verticalPosition = new Vector2 (transform.position.x, transform.position.y - distanceY);
				verticalReady = true;
			}
		}
		// Enemies pass vertical doors only when enterUp is set; clearing it keeps the next Stay
		// call from moving them again.
		if (col.transform.tag == "Enemy" && col.gameObject.GetComponent<MonsterAI> ().enterUp == true) {
			if (currentEntrance == entraceType.up) {
				col.transform.position = new Vector2 (transform.position.x, transform.position.y + distanceY);
				col.gameObject.GetComponent<MonsterAI> ().lastDoor = 2;
				col.gameObject.GetComponent<MonsterAI> ().followPlayer = false;
			}
			if (currentEntrance == entraceType.down) {
				col.transform.position = new Vector2 (transform.position.x, transform.position.y - distanceY);
				col.gameObject.GetComponent<MonsterAI> ().lastDoor = 2;
				col.gameObject.GetComponent<MonsterAI> ().followPlayer = false;
			}
			PersistentSingleton<SoundManager>.Instance.PlaySound (entranceSFX, transform.position);
			col.gameObject.GetComponent<MonsterAI> ().enterUp = false;
			col.gameObject.GetComponent<MonsterAI> ().getMap = false;
			col.gameObject.GetComponent<MonsterAI> ().roomChecked = false;
			col.gameObject.GetComponent<MonsterAI> ().startCheckRoom = false;
			col.gameObject.GetComponent<MonsterAI> ().sortFurn = false;
		}
	}

	void OnTriggerExit2D (Collider2D col) {
		if (col.transform.tag == "Player") {
			// Leaving a vertical doorway disarms the move, so pressing Interact elsewhere does
			// nothing.
			if(currentEntrance == entraceType.up || currentEntrance == entraceType.down) {
				verticalPosition = Vector2.zero;
				verticalReady = false;
			}
		}
	}

	IEnumerator RoutineInteracted() {
		interacted = true;
		interactiveButton = false;
		yield return new WaitForSeconds (1);
		interacted = false;
	}

	/// <summary>
	/// New rooms go 10 units beside roomDad for side doors, or 5 above or below the doorway for
	/// vertical ones. For example, roomDad at x 20 with a right door gives x 30 at the doorway's
	/// height.
	/// </summary>
	public void CreateRoom() {
		if (currentEntrance == entraceType.left) {
			tempNewPositionRoom = new Vector2 ((roomDad.transform.position.x - 10), transform.position.y);
			checkRay = Vector2.left;
			rayOrigin = transform.position;
		}
		if( currentEntrance == entraceType.right) {
			tempNewPositionRoom = new Vector2 ((roomDad.transform.position.x + 10), transform.position.y);
			checkRay = Vector2.right;
			rayOrigin = transform.position;
		}
		if( currentEntrance == entraceType.up) {
			tempNewPositionRoom = new Vector2 ((roomDad.transform.position.x), transform.position.y + 5);
			checkRay = Vector2.up;
			rayOrigin = new Vector2 (transform.position.x, transform.position.y + 5);
		}
		if( currentEntrance == entraceType.down) {
			tempNewPositionRoom = new Vector2 ((roomDad.transform.position.x), transform.position.y - 5);
			checkRay = Vector2.down;
			rayOrigin = new Vector2 (transform.position.x, transform.position.y - 5);
		}
		// Casts 5 units outward on the Room layer only. A hit means a room already sits there, so
		// the doorway is walled instead of spawning another room.
		hit = CorgiTools.CorgiRayCast (rayOrigin, checkRay, 5, 1 << LayerMask.NameToLayer ("Room"), true, Color.blue, true);

		if (hit) {
			wall.SetActive (true);
		} else {
			// RandomRoom gets the entrance side and scenario to match its side.
			var newRoom = Instantiate (roomPrefab, tempNewPositionRoom, Quaternion.identity) as GameObject;
			newRoom.GetComponent<RandomRoom> ().previousRoom = currentEntrance;
			newRoom.GetComponent<RandomRoom> ().previousScenario = currentRoomScenario;
			}
	}

	public void CheckWall() {
		// Reuses rayOrigin and checkRay from the last CreateRoom call, so it must run after that
		// call. A Platforms hit within 4 units shows the wall and hides this doorway.
		hit2 = CorgiTools.CorgiRayCast (rayOrigin, checkRay, 4, 1 << LayerMask.NameToLayer ("Platforms"), true, Color.blue, true);
		if (hit2) {
			wall.SetActive (true);
			gameObject.SetActive (false);
		}
	}
}
