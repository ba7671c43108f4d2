/*
 * On death, the walker hides its leash line and frees the dog before running the base death.
 */
using UnityEngine;

public class DogWalker : Character
{
	public Dog dog;

	public override void Die(DeathState deathType)
	{
		LineRenderer line = GetComponent<LineRenderer>();
		if (line != null)
		{
			line.renderer.enabled = false;
		}
		dog.Unleash();
		base.Die(deathType);
	}
}
