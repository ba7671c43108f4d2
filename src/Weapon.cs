/*
 * Base class for player-held weapons. Attack fires only while the trigger is held, at most once
 * per period, and Update advances the cooldown during unpaused frames. Subclasses supply the real
 * shot in attack and their cleanup in TearDown. Discard runs TearDown and then throws the visible
 * model off with force and torque. The shot always starts at the player's position plus the
 * offset, while the visual start point is the muzzle when one exists.
 */
using System;
using UnityEngine;

/// <summary>
/// Weapon.
/// Use this class to create weapons that perform traditional attacks attached to the player, like guns.
/// </summary>
public class Weapon : UnityEngine.MonoBehaviour 
{
	public WeaponType weaponType;
	
	public UnityEngine.Object playerWeaponObject;
	
	public float range;
	public int damage;
	public float period;
	public Piercing piercing;
	public DestructionEffect destructionEffect;
	public float ammo;
	
	protected bool triggerDown;
	
	/// <summary>
	/// This may be null; Attack and Discard both check it before use.
	/// </summary>
	protected PlayerWeaponModel playerWeaponModel;
	
	/// <summary>
	/// This rises toward period and stops there; Attack resets it to 0 after firing. For example,
	/// with period 0.5 the next shot needs 0.5 s of unpaused frames.
	/// </summary>
	private float timeSinceAttack;
	protected int kills;
	
	public AudioClip fleshImpactSound;
		
	public void StartHolding(MainPlayer p)
	{
	}
	
	public void Discard()
	{
		// TearDown runs first, so subclass cleanup happens before the model is launched.
		TearDown();
		
		if(playerWeaponModel != null)
		{
			playerWeaponModel.StopEffects();
			playerWeaponModel.StartGibbing();
			playerWeaponModel.AddForce(playerWeaponModel.transform.up * 100 + playerWeaponModel.transform.right * 40 + playerWeaponModel.transform.forward * -10, ForceMode.Force);
			playerWeaponModel.AddTorque(playerWeaponModel.transform.right * -500);
		}
	}
	
	public virtual void IncrementKills()
	{
		kills++;	
	}
	
	public bool IsAttacking() { return triggerDown; }
	
	public virtual void TriggerDown() { triggerDown = true; }
	public virtual void TriggerUp() { triggerDown = false; }
	
	public bool Attack(Vector3 offset, Vector3 direction) 
	{
		bool enemyHit = false;
		if(!triggerDown)
		{
			return enemyHit;
		}
		
		Vector3 shotOrigin;
		Vector3 visualOrigin;
		
		if(playerWeaponModel != null && playerWeaponModel.muzzleTransform != null)
		{
			visualOrigin = playerWeaponModel.muzzleTransform.position;
			
			// With a muzzle, the hit still comes from the player position plus the offset; the
			// muzzle only sets where the shot is drawn.
			shotOrigin = MainPlayer.Instance.transform.position + offset;
		}
		else
		{
			visualOrigin = MainPlayer.Instance.transform.position + offset;
			shotOrigin = visualOrigin;
		}
		
		// A fresh weapon starts at 0, so its first shot waits a full period unless the period is
		// 0.
		if(timeSinceAttack >= period)
		{					
			enemyHit = attack(visualOrigin, shotOrigin, direction);
			timeSinceAttack = 0;
		}		
		return enemyHit;
	}
	
	/// <summary>
	/// The base version only logs and reports a hit; subclasses replace it with the real shot.
	/// </summary>
	protected virtual bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction)
	{
		Debug.Log("Base attack");
		return true;
	}
	
	public virtual void Update()
	{
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}
		// MoveTowards never overshoots, so the timer settles exactly at period and this check then
		// skips further work.
		if(timeSinceAttack != period)
		{
			timeSinceAttack = Mathf.MoveTowards(timeSinceAttack, period, Time.deltaTime);
		}
	}

	public virtual bool Advance(float t)
	{
		return false;
	}
	
	protected void PlayFleshImpactSound()
	{
		if(audio != null && fleshImpactSound != null)
		{
			audio.PlayOneShot(fleshImpactSound);
		}
	}
	
	protected virtual void TearDown()
	{
	}
}
