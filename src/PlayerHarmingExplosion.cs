/*
 * A short-lived explosion that plays the grenade sound on Start, removes its light at half its
 * duration and itself at full duration. In between, it answers knockback and damage queries for a
 * position.
 */
using UnityEngine;

public class PlayerHarmingExplosion : MonoBehaviour
{
	public float duration;
	public int directDamage;
	public int splashDamage;
	
	
	/**
	 * calculate a forced vector based on the target position
	 */
	public Vector3 Force(Vector3 pos)
	{
		Vector3 force = new Vector3();
		
		//add an explosive component away from the center
		Vector3 toPos = pos - transform.position;
		toPos.y = 0;
		// Knockback is 200 along the horizontal direction away from the centre plus 250 upward. A
		// target directly above the centre gets only the upward part, because normalizing a zero
		// vector gives zero.
		force = toPos.normalized * 200.0f;
		
		force += Vector3.up * 250.0f;
		return force;
	}
	
	public int Damage(Vector3 position)
	{
		// Within 1 unit (squared distance at most 1, with y included) counts as a direct hit. For
		// example, 0.8 away returns directDamage and 1.2 away returns splashDamage.
		if ((transform.position - position).sqrMagnitude <= 1)
		{
			return directDamage;
		}
		else
		{
			return splashDamage;
		}
	}

	// Use this for initialization
	void Start ()
	{
		SoundsManager.PlaySound (SoundType.GRENADE, 1f);
		
		Destroy (gameObject, duration);
		Destroy (light, duration/2);
	}
}
