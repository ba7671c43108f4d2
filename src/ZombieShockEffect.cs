/*
 * Electrocution effect for a zombie. Create spawns it half a unit above the given transform,
 * starts the smoke, ash and shock particles, turns the body black and schedules destruction
 * effectTime + 2 s later. Until effectTime passes, Update swaps the body and skeleton every
 * flickerTime. After that it stops the particles, hides both objects and clears their references,
 * which ends the toggling.
 */
using UnityEngine;

public class ZombieShockEffect : MonoBehaviour
{
	public ParticleFix smokeParticles, ashParticles, shockParticles;
	public GameObject body, skeleton;
	public float effectTime, flickerTime;
	
	private float nextFlicker, particleTime;
	
	public static ZombieShockEffect Create(Transform transform)
	{
		GameObject obj = PrefabFactory.Instance.CreateZombieShockEffect();
		ZombieShockEffect zse = obj.GetComponent<ZombieShockEffect>();
		
		zse.transform.position = transform.position + Vector3.up * 0.5f;
		zse.transform.rotation = transform.rotation;
		
		// particleTime is set before StartEffect so Update's stop check has a deadline from the
		// first frame.
		zse.particleTime = Time.time + zse.effectTime;
		zse.StartEffect();
		Destroy(zse.gameObject, zse.effectTime + 2f);
		return zse;
	}
	
	private void StartEffect()
	{
		if(smokeParticles != null)
		{
			smokeParticles.Play();
		}
		if(ashParticles != null)
		{
			ashParticles.Play();
		}
		if(shockParticles != null)
		{
			shockParticles.Play();
		}
		if(body != null)
		{
			foreach(Renderer r in body.GetComponentsInChildren<Renderer>())
			{
				// Each renderer's material is recoloured black.
				r.material.color = Color.black;
			}
		}
		nextFlicker = Time.time + flickerTime;
	}
	
	void Update()
	{
		if(Time.time > particleTime)
		{
			if(smokeParticles != null)
			{
				smokeParticles.Stop();
			}
			if(ashParticles != null)
			{
				ashParticles.Stop();
			}
			if(shockParticles != null)
			{
				shockParticles.Stop();
			}
			if(body != null)
			{
				body.SetActive(false);
			}
			if(skeleton != null)
			{
				skeleton.SetActive(false);
			}
			body = null;
			skeleton = null;
			// Pushing the deadline far ahead keeps the stop block from running again before the
			// object is destroyed.
			particleTime = Time.time + 60f;
		}
		
		if(Time.time > nextFlicker)
		{
			toggleSkeleton();
			nextFlicker = Time.time + flickerTime;
		}
	}
	
	private void toggleSkeleton()
	{
		if(body != null && skeleton != null)
		{
			body.SetActive(!body.activeSelf);
			// The skeleton takes the opposite of the body's new state, so exactly one of them is
			// visible.
			skeleton.SetActive(!body.activeSelf);
		}
	}
}
