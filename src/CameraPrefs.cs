/*
 * On start, turns off this camera's vignette, noise and bloom image effects when the saved
 * CamEffect setting equals 1.
 */
using UnityEngine;

public class CameraPrefs : MonoBehaviour {


	void Start () {
		if (PlayerPrefs.GetInt ("CamEffect") == 1) {
			GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ().enabled = false;
			GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches> ().enabled = false;
			GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized> ().enabled = false;
		}
	}
}
