/*
 * Plays random clips from musics through this object's AudioSource whenever nothing is playing,
 * muted when the saved music setting equals 1.
 */
using UnityEngine;

public class MusicGenerator : MonoBehaviour {
	public AudioClip[] musics;
	AudioSource MainAS;

	void Start () {
		MainAS = GetComponent<AudioSource> ();

		if (PlayerPrefs.GetInt ("music") == 1) {
			MainAS.mute = true;
		} 
	}

	void Update () {
		if (!MainAS.isPlaying) {
			MainAS.clip = musics[Random.Range(0,musics.Length)];
			MainAS.PlayOneShot (MainAS.clip);
		}
	}
}
