/*
 * Sets Mobile to 0, then to 1 if no object tagged ButtonUp exists at start. When none is found, it
 * looks again two seconds later.
 */
using UnityEngine;

public class CheckMobile : MonoBehaviour {
	public GameObject tempArrowUp;

	void Start () {
		PlayerPrefs.SetInt ("Mobile", 0);
		tempArrowUp = GameObject.FindGameObjectWithTag ("ButtonUp");
		InvokeCheckMobile ();
		if (tempArrowUp == null) {
			Invoke ("InvokeCheckMobile", 2f);
		}
	}

	void InvokeCheckMobile () {
		tempArrowUp = GameObject.FindGameObjectWithTag ("ButtonUp");
		if (tempArrowUp == null) {
			PlayerPrefs.SetInt ("Mobile", 1);
		}
	}
}
