/*
 * Walks both arrays in step: once Disapper[i] is inactive, Apper[i] is switched on and the next
 * pair is watched. After the last pair, the component removes itself.
 */
using UnityEngine;

public class AppersWhen : MonoBehaviour {
	public GameObject[] Disapper;
	public GameObject[] Apper;
	int currentCycle;
	bool endCycle;

	void Start () {
		currentCycle = 0;
	}

	void Update () {
		if (!endCycle) {
			if (!Disapper [currentCycle].activeSelf) {
				Apper [currentCycle].SetActive (true);

				if (currentCycle < Disapper.Length - 1) {
					currentCycle++;
				} else {
					endCycle = true;
					Destroy (gameObject.GetComponent<AppersWhen> ());
				}
					
			}		
		}
	}
}
