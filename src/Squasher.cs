/*
 * Crushes whatever enters its trigger, checking for a player, enemy, car and obstacle in that
 * order and acting only on the first match.
 */
using UnityEngine;

public class Squasher : Obstacle
{
	void OnTriggerEnter(Collider other)
	{
		MainPlayer mp = other.GetComponent<MainPlayer>();
		if(mp != null)
		{
			mp.Squash();
		}
		else
		{
			Enemy e = other.GetComponent<Enemy>();
			if(e != null)
			{
				// Deals 999 damage with a downward push of 50 and no destruction effect.
				e.Damage(999, transform.position, Vector3.down * 50f, DestructionEffect.None, false);
			}
			else
			{
				Car c = other.GetComponent<Car>();
				if(c != null)
				{
					c.Flip();
				}
				else
				{
					Obstacle o = other.GetComponent<Obstacle>();
					if(o != null)
					{
						o.Hit(999, ImpactStrength.All);
					}
				}
			}
		}
	}
}
