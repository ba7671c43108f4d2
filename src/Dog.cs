/*
 * A physics-driven dog that gets a random shove and spin every 0.05 to 0.1 s and plays poo
 * particles and audio every 8 to 10 s. Unleash removes its spring joint, pushes it harder and
 * slows the poo cycle to 16 to 20 s.
 */
using UnityEngine;

public class Dog : MonoBehaviour
{
	const float minJumpPeriod = 0.05f;
	const float maxJumpPeriod = 0.1f;
	float forwardForceMul = 20.0f;
	float minPooPeriod = 8.0f;
	float maxPooPeriod = 10.0f;

	public ParticleSystem pooParticles;

	float nextJump;
	float nextPoo;

	bool unleashed;

	public void Unleash()
	{
		forwardForceMul = 30.0f;
		SpringJoint springJoint = GetComponent<SpringJoint>();
		if (springJoint != null)
		{
			Destroy(springJoint);
		}
		minPooPeriod = 16.0f;
		maxPooPeriod = 20.0f;
		nextPoo = Time.time + 1.0f; // Little bit of a delay to play dog catching audio clip
	}

	void Start()
	{
		nextJump = Time.time + Random.Range(minJumpPeriod, maxJumpPeriod);
		nextPoo = Time.time + Random.Range(minPooPeriod, maxPooPeriod);
	}

	void Update()
	{
		if (Time.time >= nextJump)
		{
			// The forward push times the multiplier is added to a random unit direction times 50;
			// at multiplier 20, that is 20 forward plus 50 in a random direction.
			rigidbody.AddForce(transform.forward * forwardForceMul + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)).normalized * 50.0f);
			// The int overload of Random.Range gives whole torques from -20 to 19.
			rigidbody.AddTorque(Vector3.up * Random.Range(-20, 20));
			nextJump = Time.time + Random.Range(minJumpPeriod, maxJumpPeriod);
		}
		if (Time.time >= nextPoo)
		{
			Poo();
			nextPoo = Time.time + Random.Range(minPooPeriod, maxPooPeriod);
		}
	}
	
	void Poo()
	{
		if (pooParticles != null)
		{
			pooParticles.Play();
			if (audio != null)
			{
				audio.Play();
			}
		}
	}
}
