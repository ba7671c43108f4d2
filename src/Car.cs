/*
 * An obstacle car that can drive, flip, play or stop particles and fade its audio, each when a
 * caller asks. Any Enemy entering its trigger takes 999 damage pushed along the car's facing, plus
 * a thud sound. Update steps the volume toward the fade target at 2 per second, so a full fade
 * takes half a second.
 */
using UnityEngine;

public class Car : Obstacle 
{
	public string driveAnimation = string.Empty;
	public string flipAnimation = string.Empty;

	public AudioClip thudAudio;
	public AudioClip flipAudio;

	private bool fading = false;
	private float volumeTarget = 0;

	private float speed = 0f;

	private const float fadeSpeed = 2;

	public void FadeInAudio()
	{
		fading = true;
		audio.volume = 0f;
		volumeTarget = 1f;
	}

	public void FadeOutAudio()
	{
		fading = true;
		audio.volume = 1f;
		volumeTarget = 0f;
	}

	void OnTriggerEnter(Collider other)
	{
		Enemy enemy = other.GetComponent<Enemy>();

		if (enemy != null)
		{
			enemy.Damage(999, transform.position,transform.forward*200, DestructionEffect.None,false);
			if (thudAudio != null)
			{
				audio.PlayOneShot(thudAudio);
			}
		}
	}

	public void StopParticles()
	{
		ParticleFix[] particles = GetComponentsInChildren<ParticleFix>();

		foreach (ParticleFix p in particles)
			p.Stop(true);
	}

	public void PlayParticles()
	{
		ParticleFix[] particles = GetComponentsInChildren<ParticleFix>();
		
		foreach (ParticleFix p in particles)
			p.Play(true);

	}

	public void SetSpeed(float speed)
	{
		this.speed = speed;
	}
	
	public void Drive()
	{
		if (driveAnimation != string.Empty)
		{
			animation.Play(driveAnimation);
		}
	}

	public void Flip()
	{
		// An empty animation name skips the flip, and the flip sound plays only along with the
		// flip animation.
		if (flipAnimation != string.Empty)
		{
			animation.Play(flipAnimation);
			if (flipAudio != null)
			{
				audio.PlayOneShot(flipAudio);
			}
		}
	}

	public float Speed()
	{
		// Speed is signed by the way the car faces along x: negative when it faces toward -x.
		if (transform.forward.x < 0)
			return -speed;
		else
			return speed;
	}
	
	void Update()
	{
		if (fading)
		{
			audio.volume = Mathf.MoveTowards(audio.volume,volumeTarget,Time.deltaTime * fadeSpeed);
			
			// Exact comparison works because MoveTowards returns the target itself once it is
			// within one step.
			if (audio.volume == volumeTarget)
				fading = false;
		}
	}
}
