/*
 * Obstacle whose Break plays the barrel's animation only the first time; Explode spawns the
 * optional explosion prefab at explosionTransform or the barrel's own position, and StartFire and
 * StopFire play or stop every child ParticleFix.
 */
using UnityEngine;

public class ExplodingBarrel : Obstacle 
{
	public Transform explosionTransform = null;
	public GameObject explosionObject = null;
	
	private bool didExplode = false;
	//---------------------------------------------
	protected override void Break()
	{
		// Repeated breaks return early, so the animation is not restarted.
		if (didExplode)
		{
			return;
		}
		
		didExplode = true;
		
		//set off the explosion animation!
		animation.Play();
	}	
	//---------------------------------------------
	public void Explode()
	{
		if (explosionObject != null)
		{
			GameObject.Instantiate(explosionObject, explosionTransform != null ? explosionTransform.position : transform.position, Quaternion.identity);
		}
	}
	//---------------------------------------------
	public void StartFire()
	{
		foreach (ParticleFix fireParticle in GetComponentsInChildren<ParticleFix>())
		{
			fireParticle.Play(true);
		}
	}
	//---------------------------------------------
	public void StopFire()
	{
		foreach (ParticleFix fireParticle in GetComponentsInChildren<ParticleFix>())
		{
			fireParticle.Stop(true);
		}
	}
}
