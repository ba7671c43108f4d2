/*
 * Plays one of three configured clips at this object's position, each at its own volume.
 * PlayClipAtPoint creates a temporary AudioSource for each call, so overlapping calls do not cut
 * each other off.
 */
using UnityEngine;

public class PlaySounds : MonoBehaviour {
	public AudioClip sound1;
	public AudioClip sound2;
	public AudioClip sound3;
	public float vol1 = 1.0f;
	public float vol2 = 1.0f;
	public float vol3 = 1.0f;

	public void PlaySound1() {
		AudioSource.PlayClipAtPoint(sound1, this.transform.position, vol1);
	}

	public void PlaySound2() {
		AudioSource.PlayClipAtPoint(sound2, this.transform.position, vol2);
	}

	public void PlaySound3() {
		AudioSource.PlayClipAtPoint(sound3, this.transform.position, vol3);
	}
}
