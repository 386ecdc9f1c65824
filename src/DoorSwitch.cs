/*
 * Keeps the door only when it matches its parent's entrance: upper doors are removed for down
 * entrances, and lower doors for up entrances.
 */
using UnityEngine;

public class DoorSwitch : MonoBehaviour {
	[Header("Set if is a uppder door")]
	public bool doorUp;
	void Start () {
		if (doorUp && GetComponentInParent<Entrances> ().currentEntrance == entraceType.down) {
			Destroy (gameObject);
		}
		if (!doorUp && GetComponentInParent<Entrances> ().currentEntrance == entraceType.up) {
			Destroy (gameObject);
		}
	}
}
