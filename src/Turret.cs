/*
 * Turret that repeatedly rises, fires from every emitter and lowers, switching between straight
 * and diagonal animations. Start measures the clip lengths, shortens firePeriod by the cycle's own
 * length and starts a coroutine chain. Each WaitThenPerform runs one cycle, then calls FireLoop to
 * schedule the next. Damage lands only while isVulnerable, from mid-rise to mid-lowering. At zero
 * health the turret explodes and its top is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Turret : MonoBehaviour
{
	public int health = 4;
	public float firePeriod = 3.0f, waitBeforeFire = 0.5f, waitAfterFire = 0.5f;
	public string straightAnimation, diagonalAnimation;
	public Transform[] emitters;
	public GameObject turretTop, explosionEffect, projectile;
	public AudioClip upSound, downSound, fireSound;
	
	private bool isDead, isVulnerable;
	private float straightAnimationLength, diagonalAnimationLength;
	
	/// <summary>
	/// Returns true only for the hit that brings health to zero; later hits return false because
	/// isDead is set.
	/// </summary>
	public bool Damage(int damage)
	{
		if(isDead || !isVulnerable)
		{
			return false;
		}
		health -= damage;
		if(health <= 0)
		{
			Explode();
			return true;
		}
		return false;
	}
	
	private void Explode()
	{
		if(isDead)
		{
			return;
		}
		isDead = true;
		if(explosionEffect != null)
		{
			Instantiate(explosionEffect, transform.position, transform.rotation);
		}
		if(turretTop != null)
		{
			Destroy(turretTop);
		}
	}
	
	private void FireLoop(float waitTime, bool diagonal)
	{
		StartCoroutine(WaitThenPerform(waitTime, diagonal));
	}
	
	private IEnumerator WaitThenPerform(float waitTime, bool diagonal)
	{
		// Checked only at the start of a cycle, so the chain ends on the first cycle after the top
		// has been destroyed.
		if(isDead && turretTop == null)
		{
			yield break;
		}
		yield return new WaitForSeconds(waitTime);
		// If the game is not PLAYING after the wait, the cycle is skipped, but the loop still
		// continues with the direction flipped.
		if(GameData.gameState == GameState.PLAYING)
		{
			string anim = diagonal ? diagonalAnimation : straightAnimation;
			AnimationState animState = animation[anim];
			if(animState != null)
			{
				animState.speed = 1;
				animState.time = 0f;
				animation.Play(anim);
			}
			
			if(upSound != null && turretTop != null)
			{
				audio.PlayOneShot(upSound);
			}
			
			// Example: with a 1 s clip, the turret becomes vulnerable 0.5 s into the rise and
			// fires 0.5 s + waitBeforeFire later. The lowering mirrors this timing.
			float halfWait = (diagonal ? diagonalAnimationLength : straightAnimationLength) / 2f;
			yield return new WaitForSeconds(halfWait);
			isVulnerable = true;
			yield return new WaitForSeconds(halfWait + waitBeforeFire);
			
			Fire(diagonal);
			
			yield return new WaitForSeconds(waitAfterFire);
			
			if(animState != null)
			{
				// Speed -1 starting at the clip's end plays the rise backwards to lower the
				// turret.
				animState.speed = -1;
				animState.time = animState.length;
				animation.Play(anim);
			}
			
			if(downSound != null && turretTop != null)
			{
				audio.PlayOneShot(downSound);
			}
			
			yield return new WaitForSeconds(halfWait);
			isVulnerable = false;
			yield return new WaitForSeconds(halfWait);
		}
		FireLoop(firePeriod, !diagonal);
	}
	
	private void Fire(bool diagonal)
	{
		if(isDead || turretTop == null || projectile == null || GameData.gameState != GameState.PLAYING)
		{
			return;
		}
		
		for(int i = 0; i < emitters.Length; i++)
		{
			GameObject proj = Instantiate(projectile) as GameObject;
			EnemyProjectile ep = proj.GetComponent<EnemyProjectile>();
			ep.Init(emitters[i].transform.position, emitters[i].transform.forward);
		}
		
		if(fireSound != null)
		{
			audio.PlayOneShot(fireSound);
		}
	}
	
	void Start()
	{
		AnimationClip clip = animation.GetClip(straightAnimation);
		if(clip != null)
		{
			straightAnimationLength = clip.length;
		}
		clip = animation.GetClip(diagonalAnimation);
		if(clip != null)
		{
			diagonalAnimationLength = clip.length;
		}
		
		// Example: a period of 3, a longest clip of 1 and waits of 0.5 each leave 1 s idle between
		// cycles; Max keeps it from going negative.
		firePeriod = Mathf.Max(0f, firePeriod - Mathf.Max(straightAnimationLength, diagonalAnimationLength) - waitBeforeFire - waitAfterFire);
		// The first delay is random within the period and the starting direction is a coin flip,
		// so turrets start at different times.
		FireLoop(Random.Range(0f, firePeriod), Random.Range(0, 2) == 0);
	}
	
	void Update()
	{
	
	}
}
