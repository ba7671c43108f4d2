/*
 * Runs two independent timers on an obstacle. One fires a shock: it plays particles and sound,
 * then spawns a collider that damages the player. The other bursts sparks from every spark
 * emitter. Start seeds both deadlines from the current time, and each is rescheduled after it
 * fires. Update does nothing while the game is paused.
 */
using UnityEngine;

public class ShockObstacle : Obstacle
{
	const float minSparkPeriod = 0.5f, maxSparkPeriod = 3f;
	const int minSparks = 5, maxSparks = 10;
	
	public float minCoolDown = 1f, maxCoolDown = 1f;
	public ParticleFix[] sparkParticles;
	public ParticleFix shockParticles;
	public AudioClip sparkSound;
	public AudioClip shockSound;
	public GameObject damager;
	public Transform damagerPosition;
	
	private float nextShock, nextSpark;
	
	void Start()
	{
		nextShock = Time.time + Random.Range(minCoolDown, maxCoolDown);
		nextSpark = Time.time + Random.Range(minSparkPeriod, maxSparkPeriod);
	}

	void Update()
	{
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}

		if(Time.time >= nextShock)
		{
			if(shockParticles != null && damager != null && damagerPosition != null)
			{
				shockParticles.Play();
				if(shockSound != null)
				{
					audio.PlayOneShot(shockSound);
				}
				GameObject obj = Instantiate(damager) as GameObject;
				PlayerDamagingCollider pdc = obj.GetComponent<PlayerDamagingCollider>();
				// The spawned collider is placed at damagerPosition; the size vector and the 0.4
				// value go straight to PlayerDamagingCollider.Init.
				pdc.Init(damagerPosition.position, new Vector3(0.8f, 1f, 0.4f), 0.4f);
			}
			// The shock is rescheduled even when its parts are unassigned, so a missing part does
			// not make this branch run every frame.
			nextShock = Time.time + Random.Range(minCoolDown, maxCoolDown);
		}
		if(Time.time >= nextSpark)
		{
			for(int i = 0; i < sparkParticles.Length; i++)
			{
				// The integer Random.Range excludes its upper bound, hence maxSparks + 1: each
				// emitter gets 5 to 10 particles inclusive.
				sparkParticles[i].Emit(Random.Range(minSparks, maxSparks + 1));
			}
			if(sparkSound != null)
			{
				audio.PlayOneShot(sparkSound);
			}
			nextSpark = Time.time + Random.Range(minSparkPeriod, maxSparkPeriod);
		}
	}
}
