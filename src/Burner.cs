/*
 * Ignite starts every listed particle effect and enables every listed light, after which IsBurning
 * reports true.
 */
using UnityEngine;

public class Burner : MonoBehaviour 
{
	public ParticleFix[] particles;
	public Light[] lights;
	private bool isBurning;

	public void Ignite()
	{
		foreach (ParticleFix p in particles)
			p.Play(true);

		foreach (Light l in lights)
			l.enabled = true;

		isBurning = true;
	}

	public bool IsBurning() { return isBurning; }
}
