/*
 * Handles the player's held weapon. Start equips a random rank-1 weapon. Update keeps this
 * object's indicator sprite over the pickup candidate in prop and, on Use, equips it or works
 * furniture. UpdateThrow turns a held Melee press into a charged throw. Before taking a new
 * weapon, GetObject drops the current one through ThrowObject(200).
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using System.Collections;

public class Props : MonoBehaviour {
	[Header ("Set Rank 1 Weapons")]
	public GameObject[] listRank1;
	[Header ("Set the search Sprites")]
	public GameObject[] searchSprites;
	/// <summary>
	/// The pickup candidate under the indicator; apart from Start, this script only clears it,
	/// after equipping it or inside a dialogue zone.
	/// </summary>
	[HideInInspector]
	public GameObject prop;
	/// <summary>
	/// The capsule parented to the hand while a weapon is held; null means nothing is held, which
	/// disables UpdateThrow and the throw in ThrowObject.
	/// </summary>
	[HideInInspector]
	public GameObject currentProp;
	[HideInInspector]
	public GameObject currentPropItem;
	GameObject hand;
	GameObject tempPlayer;
	ItemCollide itemSettings;
	[HideInInspector]
	public bool dialogueZone;
	bool isThrowing;
	bool isMeleeTouched;
	/// <summary>
	/// Melee presses counted during the current hold window; charging and the release throw act
	/// only when it is exactly 1.
	/// </summary>
	int currentTouch;
	bool isHold;
	bool usedButton;
	bool usedButtonHold;

	void Start () {
		// The weapon's first child is the item itself; GetObject fetches the capsule back through
		// ItemCollide.itemCapsule.
		GameObject temp = Instantiate (listRank1 [Random.Range (0, listRank1.Length)]) as GameObject;
		prop = temp.transform.GetChild (0).gameObject;
		GetObject ();
	}

	void Update () {
		UpdateThrow ();

		if (dialogueZone) {
			prop = null;
			GetComponent<SpriteRenderer> ().enabled = false;
		} else {
			if (prop != null) {
				GetComponent<SpriteRenderer> ().enabled = true;
				itemSettings = prop.GetComponent<ItemCollide> ();

				if (prop.GetComponent<ItemCollide> ().specialIntensEnum == EnumSpecialItens.tronphy) {
					GetComponent<SpriteRenderer> ().enabled = false;
				}
			} else {
				GetComponent<SpriteRenderer> ().enabled = false;
				itemSettings = null;
			}
		}
		if (prop != null) {
			transform.position = new Vector2 (prop.transform.position.x, prop.transform.position.y + 0.5f);

			if (UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown ("Use")) {
                if (itemSettings.furn) {
                    itemSettings.FurnInteract();
                } else {
                    // Hides the search sprite for the item's 50-unit search band before equipping;
                    // for example, searchBar 120 gives index 2.
                    searchSprites[Mathf.FloorToInt(itemSettings.searchBar / 50)].SetActive(false);
			        GetObject (); 
                }
				
			}
		}
	}

	void GetObject () {
		tempPlayer = GameObject.FindGameObjectWithTag ("Player");
		if (tempPlayer.GetComponent<CharacterMelee> ().isAttacking)
			return;
		ThrowObject (200);
		currentPropItem = prop;
		currentProp = currentPropItem.GetComponent<ItemCollide> ().itemCapsule;
		currentProp.transform.rotation = Quaternion.identity;
		currentPropItem.transform.rotation = Quaternion.Euler (0, 0, 270);
		currentPropItem.GetComponent<MeleeWeapon> ().CollisionMask = LayerMask.GetMask ("Enemies");
		currentPropItem.GetComponent<SpriteRenderer> ().sortingOrder = 1;
		hand = GameObject.FindGameObjectWithTag ("Hand");
		if (tempPlayer.transform.localScale.x == 1) { 
			currentProp.transform.localScale = Vector3.one;

		}
		if (tempPlayer.transform.localScale.x == -1) {
			currentProp.transform.localScale = new Vector3 (-1, 1, 1);
		}
		currentPropItem.transform.localPosition =  currentPropItem.GetComponent<ItemCollide> ().standardPosition;
		currentPropItem.GetComponent<ItemCollide> ().isGetIt = true;
		prop = null;
		currentPropItem.GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeAll;
		currentPropItem.GetComponent<BoxCollider2D> ().enabled = false;
		currentProp.transform.position = hand.transform.position;
		currentProp.transform.parent = hand.transform;
		hand.GetComponentInParent<FootSteps> ().Weapon = currentPropItem;
		currentPropItem.GetComponent<MeleeWeapon> ().Owner = tempPlayer;
	}

	public void ThrowObject (int ThrowForce) {
		// An item named Unarmed is never thrown; its capsule is destroyed instead.
		if (currentPropItem != null && currentPropItem.name == "Unarmed") {
			Destroy (currentProp);
			return;
		}

		tempPlayer = GameObject.FindGameObjectWithTag ("Player");
		// side starts at Vector2.one, so a player scale other than exactly 1 or -1 throws up and
		// to the right.
		Vector2 side = Vector2.one;
		Vector3 scaleHand = Vector3.one;
		if (tempPlayer.transform.localScale.x == 1) { 
			side = Vector2.right;
		}
		if (tempPlayer.transform.localScale.x == -1) {
			side = Vector2.left;
			scaleHand = new Vector3 (-1, 1, 1);
		}
		if (currentProp != null) {
			hand.GetComponentInParent<FootSteps> ().Weapon = null;
			currentPropItem.GetComponent<BoxCollider2D> ().enabled = true;
			currentPropItem.GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
			currentPropItem.GetComponent<ItemCollide> ().isGetIt = false;
			currentPropItem.GetComponent<SpriteRenderer> ().sortingOrder = -1;
			// Horizontal force scales with weight, then a fixed 200 upward is added. For example,
			// ThrowForce 500 with weight 1.5, facing left, gives (-750, 0) plus (0, 200).
			currentPropItem.GetComponent<Rigidbody2D> ().AddForce ((side) * (ThrowForce * currentPropItem.GetComponent<ItemCollide> ().weight));
			currentPropItem.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 200);
			StartCoroutine (currentPropItem.GetComponent<ItemCollide> ().RoutineThrowProp ());
			currentProp.transform.parent = null;
			currentProp.transform.localScale = scaleHand;
			currentProp.transform.rotation = Quaternion.identity;
			currentProp = null;
			currentPropItem = null;
		}
	}

	void UpdateThrow() {

			// A Melee press opens a hold window of 0.5 / weight seconds; presses inside the window
			// only raise currentTouch.
			if (currentProp != null) {

				if (UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown ("Melee")) {
					isHold = true;
					currentTouch++;
					if (!isMeleeTouched) {
						StartCoroutine (RoutineHoldButton ());
					}
				}

				// If the button is still held when a window with several presses ends, the count
				// goes back to 1 and a fresh window opens, so the charge waits another window.
				if (!isMeleeTouched && isHold && currentTouch > 1) {
					currentTouch = 1;
					StartCoroutine (RoutineHoldButton ());
				}


				// Held past the window with a single press: start the charge animation and slow
				// the player to 0.65.
				if (!isMeleeTouched && currentTouch == 1 && isHold && !tempPlayer.GetComponent<CharacterMelee>().isAttacking) {
					tempPlayer.GetComponentInChildren<Animator> ().SetBool ("Charging", true);
					tempPlayer.GetComponent<CharacterBehavior> ().DefaultBehaviorParameters.MovementSpeed = 0.65f;


				}

				if (UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp ("Melee")) {
					// Releasing after the window throws hard (500) and restores speed 1.3.
					// Releasing inside it throws nothing, and RoutineHoldButton later clears the
					// count.
					if (!isMeleeTouched && currentTouch == 1) {
						tempPlayer.GetComponentInChildren<Animator> ().SetBool ("Charging", false);
						tempPlayer.GetComponent<CharacterBehavior> ().DefaultBehaviorParameters.MovementSpeed = 1.3f;
						currentTouch = 0;
						ThrowObject (500);


					}

					isHold = false;
				}
			}		
	}

	/// <summary>
	/// Shows only the search sprite for the current 50-unit band, and none when searchBar is 0 or
	/// below, or 300 or more.
	/// </summary>
	void ActiveSearch () {
		

		foreach (GameObject searchSprite in searchSprites) {
			searchSprite.SetActive (false);
		}

		if (itemSettings.searchBar < 300 && itemSettings.searchBar > 0) {
			searchSprites[Mathf.FloorToInt(itemSettings.searchBar / 50)].SetActive (true);
		}
	}

	IEnumerator RoutineHoldButton () {
		isMeleeTouched = true;
		// Heavier items shorten the window; for example, weight 2 gives 0.25 seconds.
		yield return new WaitForSeconds (0.5f / currentPropItem.GetComponent<ItemCollide> ().weight);
		isMeleeTouched = false;

		if (!isHold) {
			currentTouch = 0;
		}
	}

	IEnumerator RoutineHoldUseButton() {
		yield return new WaitForSeconds (0.05f);
		if (usedButtonHold) {
			usedButton = true;
		}
	}

}
