/*
 * An enemy type whose Create does not build a Zombie at all. It returns a Raptor or a
 * Dilophosaurus with equal odds, and score zombies come from Gunner. Damage strips an arm as
 * health drops to 2 and to 1 and explodes the whole body at 0. Each piece reacts to the
 * destruction effect: fire ignites it and pushes it, laser melts it and floats it up without
 * gravity, and anything else just pushes it. Gib lifetimes are doubled when isScoreZombie is set.
 */
using System;
using UnityEngine;

public class Zombie : Enemy
{
	/// <summary>
	/// Multiplies a gib's ttl once per gibbing pass; for example, a ttl of 3 becomes 6.
	/// </summary>
	private const float scoreGibsTTLMultiplier = 2.0f;
	
	public Gibs leftArm;
	public Gibs rightArm;
	public Transform headTransform;
		
	private bool isScoreZombie;
	private bool isFriendZombie;
	
	public Zombie ()
	{
	}
	
	public Transform HeadTransform()
	{
		return headTransform;
	}
	
	public static Enemy Create(Slice slice, int x, MainPlayer player = null)
	{
		
		// The int Range excludes 2, so type is 0 or 1 with equal odds.
		int type = UnityEngine.Random.Range(0, 2);
		
		if(type == 0)
		{
			return Raptor.Create(slice, x);
		}
		
		return Dilophosaurus.Create(slice, x);
	}
	
	public static Enemy CreateScoreZombie(Slice slice, int x, GameServiceManager.TopScore ts)
	{
		return Gunner.Create(slice, x);
	}
	
	// Use this for initialization
	void Awake () {
	
	}
	
	/// <summary>
	/// Health counts down through stages. At 2 the left arm falls off, at 1 the right arm, and at 0
	/// the whole body goes. Hits after death return false without effect.
	/// </summary>
	public override bool Damage(int damage, Vector3 position, Vector3 force, DestructionEffect effect, bool isWeapon = false)
	{
		// Already dead, so this reports no new kill and does not gib twice.
		if(health <= 0)
		{
			return false;
		}
		
		health -= damage;
		
		// Returns true only on the hit that takes health to zero or below.
		if(health <= 0)
		{
			explode(force, effect, isWeapon);
			return true;
		}
		
		// For example, from health 3 a hit of 1 leaves 2 and drops the left arm. A hit of 2 leaves
		// 1 and drops only the right arm, so the left arm then waits for explode.
		if(health <= 1)
		{
			if(isScoreZombie)
			{
				rightArm.ttl *= scoreGibsTTLMultiplier;
			}
			rightArm.StartGibbing();
			
			if(effect == DestructionEffect.Fire)
			{
				Burner b = rightArm.gameObject.GetComponent<Burner>();
				if(b != null)
				{
					b.Ignite();
				}
				
				rightArm.AddForce(force);
			}
			else if(effect == DestructionEffect.Laser)
			{
				Melter m = rightArm.gameObject.GetComponent<Melter>();
				if(m != null)
				{
					m.Melt();
				}
				
				// Laser pieces lose gravity and get a fixed upward push of 12 instead of the hit
				// force.
				rightArm.ZeroGravity();
				rightArm.AddForce(Vector3.up * 12);
			}
			else
			{
				rightArm.AddForce(force);
			}
		}
		else if(health <= 2)
		{
			if(isScoreZombie)
			{
				leftArm.ttl *= scoreGibsTTLMultiplier;
			}
			leftArm.StartGibbing();
			
			if(effect == DestructionEffect.Fire)
			{
				Burner b = leftArm.gameObject.GetComponent<Burner>();
				if(b != null)
				{
					b.Ignite();
				}
				
				leftArm.AddForce(force);
			}
			else if(effect == DestructionEffect.Laser)
			{
				Melter m = leftArm.gameObject.GetComponent<Melter>();
				if(m != null)
				{
					m.Melt();
				}
				
				leftArm.ZeroGravity();
				leftArm.AddForce(Vector3.up * 12);
			}
			else
			{
				leftArm.AddForce(force);
			}
		}
		
		return false;
	}		
		
	protected override void explode(Vector3 force, DestructionEffect effect, bool isWeapon = false)
	{
		// Electricity skips all gibbing and creates a shock effect on this transform instead.
		if(effect == DestructionEffect.Electricity)
		{
			ZombieShockEffect.Create(transform);
		}
		else
		{
			// Gathers every Gibs component under this object, and each one gets the same effect
			// handling as the arms.
			Gibs[] gibs = gameObject.GetComponentsInChildren<Gibs>();
			foreach(Gibs g in gibs)
			{
				if(isScoreZombie)
				{
					g.ttl *= scoreGibsTTLMultiplier;
				}
				g.StartGibbing();
					
				if(effect == DestructionEffect.Fire)
				{
					Burner b = g.gameObject.GetComponent<Burner>();
					if(b != null)
					{
						b.Ignite();
					}
					
					g.AddForce(force);
				}
				else if(effect == DestructionEffect.Laser)
				{
					Melter m = g.gameObject.GetComponent<Melter>();
					if(m != null)
					{
						m.Melt();
					}
					
					g.ZeroGravity();
					g.AddForce(Vector3.up * 12);
				}
				else
				{
					g.AddForce(force);
				}
			}
		}
		
		// The base explode runs after the gib work, in both branches.
		base.explode(force, effect, isWeapon);
	}
	
	protected int ActivationRange()
	{
		return 3;
	}
}
