/*
 * One-shot trap: the first time the player enters, it deals damage, starts gibbing on every child
 * Gibs and spawns the optional spring effect. Any later entry is ignored.
 */
using UnityEngine;

public class Trap : MonoBehaviour
{
	public int damage;
	public GameObject springEffect;
	
	private bool didSpring;
	
	void OnTriggerEnter(Collider other)
	{
		if(didSpring)
		{
			return;
		}
		MainPlayer mp = other.GetComponent<MainPlayer>();
		if(mp != null)
		{
			mp.Damage(damage, false);
			didSpring = true;
			Gibs[] gibs = GetComponentsInChildren<Gibs>();
			foreach(Gibs g in gibs)
			{
				g.StartGibbing();
			}
			if(springEffect != null)
			{
				Instantiate(springEffect, transform.position, transform.rotation);
			}
		}
	}
}
