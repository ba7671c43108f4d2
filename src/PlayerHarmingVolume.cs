/*
 * Damages a MainPlayer once each time it enters this trigger, playing the optional clip on this
 * object's AudioSource. Staying inside deals no further damage.
 */
using UnityEngine;

public class PlayerHarmingVolume : MonoBehaviour
{
	public int damage;
	public AudioClip damageAudio; //played when player is damaged in this volume
	
	private void OnTriggerEnter(Collider other)
	{
		MainPlayer player = other.GetComponent <MainPlayer> ();
		if (player != null)
		{	
			//hurt the player
			player.Damage (damage, false);
			if (damageAudio != null)
			{
				audio.PlayOneShot (damageAudio);
			}
		}
	}
}
