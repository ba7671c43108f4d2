/*
 * Plays one creak clip per collision, cycling through the clips from a random start and skipping
 * collisions while the source is still playing.
 */
using UnityEngine;

public class SwingCreaker : MonoBehaviour
{
	public AudioClip[] creakSounds;
	
	private int creakSoundIndex;
	
	void Awake()
	{
		creakSoundIndex = Random.Range(0, creakSounds.Length);
	}
	
	void OnCollisionEnter()
	{
		if(audio != null && !audio.isPlaying && creakSounds.Length > 0)
		{
			audio.PlayOneShot(creakSounds[creakSoundIndex]);
			creakSoundIndex = (creakSoundIndex + 1) % creakSounds.Length;
		}
	}
}
