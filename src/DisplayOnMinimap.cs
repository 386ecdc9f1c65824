/*
 * Hides this object's sprite on the Background layer at sorting order 20 and moves the object onto
 * the Map layer. The sprite shows again once the Player enters its trigger.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class DisplayOnMinimap : MonoBehaviour {
	private SpriteRenderer objectSprite;
	// Use this for initialization
	void Start () {
		SpriteRenderer tempSpriteRend = GetComponent<SpriteRenderer> ();
		tempSpriteRend.sortingLayerName = "Background";
		tempSpriteRend.sortingOrder = 20;
		tempSpriteRend.enabled = false;
		// OnTriggerEnter2D only fires for a trigger collider; the RequireComponent attribute
		// guarantees the BoxCollider2D exists.
		GetComponent<BoxCollider2D> ().isTrigger = true;
		gameObject.layer = LayerMask.NameToLayer ("Map");

	}
	void OnTriggerEnter2D (Collider2D col) {
		if (col.transform.tag == "Player") {
			GetComponent<SpriteRenderer> ().enabled = true;
		}
	}
}
