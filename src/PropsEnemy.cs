/*
 * Handles weapons for an enemy. Start arms it with a random rank-1 weapon. GetObject attaches an
 * item to hand, aims it at the Player layer and passes its weight to tempPlayer's MonsterAI.
 * ThrowObject releases the item and sets weaponWeight back to 1. Here hand and tempPlayer come
 * from the inspector, and both methods need them.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class PropsEnemy : MonoBehaviour {
	public GameObject currentProp;
	public GameObject currentPropItem;
	public GameObject hand;
	public GameObject tempPlayer;
	public GameObject[] listRank1;

	void Start () {
		GameObject temp = Instantiate (listRank1 [Random.Range (0, listRank1.Length)]) as GameObject;
		GetObject (temp.transform.GetChild (0).gameObject);

	}

	public void GetObject (GameObject prop) {

		// Only items whose CollisionMask is Nothing are taken, so an item already set to hit
		// Enemies or Player by a GetObject call is refused.
		if (prop.GetComponent<MeleeWeapon> ().CollisionMask != LayerMask.GetMask ("Nothing"))
			return;
		// The current weapon is dropped first, so the enemy holds one at a time.
		if (currentPropItem != null) {
			ThrowObject (200);
		}
		currentPropItem = prop;
		currentProp = currentPropItem.GetComponent<ItemCollide> ().itemCapsule;
		currentProp.transform.rotation = Quaternion.identity;
		currentPropItem.transform.rotation = Quaternion.Euler (0, 0, 270);
		currentPropItem.GetComponent<MeleeWeapon> ().CollisionMask = LayerMask.GetMask ("Player");
		// Sorting order -4 draws the held item behind sprites of higher order; the player's held
		// item uses 1.
		currentPropItem.GetComponent<SpriteRenderer> ().sortingOrder = -4;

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
		tempPlayer.GetComponent<MonsterAI>().weaponWeight = currentPropItem.GetComponent<ItemCollide> ().weight;
		currentPropItem.GetComponent<MeleeWeapon> ().Owner = tempPlayer;
	}

	public void ThrowObject (int ThrowForce) {
		if (currentPropItem != null && currentPropItem.name == "Unarmed") {
			Destroy (currentProp);
			return;
		}

		Vector2 side = Vector2.one;
		Vector3 scaleHand = Vector3.one;
		// Throw direction follows tempPlayer's facing. For example, ThrowForce 200 with weight 2,
		// facing right, adds (400, 0) and then (0, 200).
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
			StartCoroutine (currentPropItem.GetComponent<ItemCollide> ().RoutineThrowProp ());
			currentPropItem.GetComponent<Rigidbody2D> ().AddForce ((side) * (ThrowForce * currentPropItem.GetComponent<ItemCollide> ().weight));
			currentPropItem.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 200);
			// Empty hands count as weight 1 for this object's MonsterAI.
			GetComponent<MonsterAI> ().weaponWeight = 1f;
			currentProp.transform.parent = null;
			currentProp.transform.localScale = scaleHand;
			currentProp.transform.rotation = Quaternion.identity;
			currentProp = null;
			currentPropItem = null;
		}
	}
}
