/*
 * Melt starts each listed particle effect with its children and turns on each listed light;
 * IsMelting then reports true.
 */
using UnityEngine;

public class Melter : MonoBehaviour 
{
	public ParticleFix[] particles;
	public Light[] lights;

	private bool isMelting = false;

	public void Melt()
	{
		foreach (ParticleFix p in particles)
		{
			p.Play(true);
		}

		foreach (Light l in lights)
		{
			l.enabled = true;
		}

		isMelting = true;
	}

	public bool IsMelting()
	{
		return isMelting;
	}
}
