/*
 * On start, waits two seconds and then loads the Logo scene, playing the fullscreen intro movie
 * first when intro is set; otherwise it loads MainScene.
 */
using UnityEngine;

public class IntroPlay : MonoBehaviour {
	public bool intro;

	void Start () {
		if (intro) { 
			Handheld.PlayFullScreenMovie ("Intro23.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
			Invoke ("Logo", 2);
		} else {
			Invoke ("Menu", 2);
		}
	}

	void Logo () {
		Application.LoadLevel ("Logo");
	}

	void Menu () {
		Application.LoadLevel ("MainScene");
	}

	void Update () {
		
	}
}
