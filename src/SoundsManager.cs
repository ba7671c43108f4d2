/*
 * Plays sounds from anywhere in the game. Awake publishes this component as instance, and the
 * static PlaySound looks up the clip by the integer value of a SoundType.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour {

	public static SoundsManager instance { get; private set; }

	private AudioSource aud;

	/// <summary>
	/// The index in this array is (int)SoundType, so the clip order must follow the enum.
	/// </summary>
	public AudioClip[] sounds = new AudioClip[21];

	private void Awake() {
		instance = this;
	}

	void Start () {
		// aud is set only here, so PlaySound needs this Start to have run.
		aud = audio;
	}

	public static void PlaySound(SoundType type, float vol = 1.0f) {
		instance.aud.PlayOneShot( instance.sounds[ (int)type ], vol);
	}

	public void PlaySound(int type) {
		aud.PlayOneShot(sounds[type]);
	}

}
