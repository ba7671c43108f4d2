/*
 * Drives a melee weapon whose ammo drains both over time and per attack, hitting every enemy
 * inside a sphere swept along the attack direction. attack sweeps layer 9, damages each enemy once
 * in order of distance and subtracts the attack cost. Advance starts the audio on its first call,
 * fades the attack sound in and out with the trigger, and subtracts the idle cost scaled by t.
 * Both report true once ammo reaches zero or below.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeleeWeapon : Weapon 
{
	public Object hitObject;
	public float radius;
	public float stoppingPower;
	public float idleBurnRate;
	public float attackBurnRate;

	public AudioSource idleAudioSource;
	public AudioSource attackingAudioSource;
	private const float attackAudioSpeed = 2f;
	private float attackAudioIntensity;

	private float offAttackPitch;
	private float onAttackPitch;

	protected override bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction)
	{
		if (ammo > 0)
		{
			List<Enemy> hitEnemies = new List<Enemy>();
			
			RaycastHit[] hits;
			List<RaycastHit> unprocessedHits = new List<RaycastHit>();

		    int layerMask = 1 << 9;
			hits = Physics.SphereCastAll (shotOrigin, radius, direction, range, layerMask);
			foreach (RaycastHit h in hits)
				unprocessedHits.Add(h);
			
			// Takes the nearest remaining hit each time round, so enemies are damaged nearest
			// first. hitEnemies keeps an enemy with several hit colliders from being damaged
			// twice.
			while (unprocessedHits.Count > 0)
			{
				RaycastHit closest = unprocessedHits[0];
				foreach (RaycastHit h in unprocessedHits)
				{
					if (h.distance < closest.distance)
						closest = h;
				}
				
				Enemy e = closest.collider.gameObject.GetComponent<Enemy>();
				if (e != null && !hitEnemies.Contains(e))
				{
					hitEnemies.Add(e);
					bool killed = e.Damage(damage, closest.point, direction * 500f * stoppingPower, destructionEffect, true);
					if (killed)
						IncrementKills();
					
					PlayFleshImpactSound();
				}
				
				unprocessedHits.Remove(closest);
			}
		}
		
		// Subtracted on every call, including when ammo was already 0 and nothing was swept, so
		// ammo can drop below zero.
		ammo -= attackBurnRate;
		if (ammo <= 0 && this.audio != null)
			this.audio.volume = 0;

		return ammo <= 0;
	}

	public override void TriggerDown ()
	{
		base.TriggerDown ();

		if (playerWeaponModel != null)
			playerWeaponModel.PlayEffects();
	}
	
	public override void TriggerUp ()
	{
		base.TriggerUp ();

		if (playerWeaponModel != null)
			playerWeaponModel.StopEffects();
	}

	private bool isInitialized = false;

	public override void IncrementKills ()
	{
		kills++;
	}

	public override bool Advance (float t)
	{
		if (!isInitialized) Init();

		if (attackingAudioSource != null) 
		{
			// Fades at 2 units per second of frame time rather than of t, so a full volume change
			// from 0 to 1 takes half a second.
			attackingAudioSource.volume = Mathf.MoveTowards(attackingAudioSource.volume, triggerDown ? 1 : 0, Time.deltaTime * attackAudioSpeed);
			attackingAudioSource.pitch = Mathf.MoveTowards (attackingAudioSource.pitch, triggerDown ? onAttackPitch : offAttackPitch, Time.deltaTime * attackAudioSpeed);
		}

		ammo -= idleBurnRate * t;

		return ammo <= 0;
	}

	void Init()
	{
		if (idleAudioSource != null)
				idleAudioSource.Play ();
		
		if (attackingAudioSource != null)
		{
			onAttackPitch = attackingAudioSource.pitch;
			// The pitch set on the source is used while attacking, and the idle pitch is a quarter
			// of it. The source starts playing at zero volume, so Advance only has to fade it
			// rather than start and stop it.
			offAttackPitch = attackingAudioSource.pitch / 4f;
			attackingAudioSource.volume = 0f;
			attackingAudioSource.pitch = offAttackPitch;
			
			attackingAudioSource.Play ();
		}

		isInitialized = true;
	}

	protected override void TearDown ()
	{
		Debug.Log ("chainsaw teardown");
		if (idleAudioSource != null)
		{
			idleAudioSource.Stop();
			idleAudioSource.volume = 0f;
			Destroy(idleAudioSource);
			Debug.Log ("stopped idle");
		}

		if (attackingAudioSource != null)
		{
			attackingAudioSource.Stop ();
			attackingAudioSource.volume = 0f;
			Destroy(attackingAudioSource);
			Debug.Log ("stopped attack");
		}

		base.TearDown ();
	}
}
