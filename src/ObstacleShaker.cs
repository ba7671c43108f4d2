/*
 * Plays the assigned shake animation whenever a collider carrying a Shocker enters this trigger;
 * all other colliders are ignored.
 */
using UnityEngine;

public class ObstacleShaker : MonoBehaviour
{
	public Animation shakeAnimation;
	
	
	/**
	 * Start the shake animation when a shock enters
	 */
	private void OnTriggerEnter(Collider other)
	{
		//only start animation on shocks
		Shocker shocker = other.gameObject.GetComponent <Shocker> ();
		if (shocker != null && shakeAnimation != null)
		{
			shakeAnimation.Play ();
		}
	}
	
}
