/*
 * A floater whose motion comes from its own transform rather than from floater physics. Each
 * LateUpdate it measures how far it moved since the last frame and shifts the bound player and
 * enemies by that amount.
 */
using UnityEngine;

public class AnimatedFloater : Floater
{
	public AudioClip[] animationSounds;
	
	private Vector3 prevPos;
	private Vector3 prevVel;
	
	// Use this for initialization
	void Start ()
	{
		length = 1;
		
		downSpeed = 0;
		upSpeed = 0;
		
		SetFloatHeights(0);
		prevPos = transform.position;
	}
	
	public override float SurfaceHeight()
	{
		return transform.position.y;
	}
	
	void LateUpdate ()
	{
		if(GameData.gameState == GameState.PAUSED)
		{
			// While paused, the last recorded position is restored every frame, which freezes the
			// object in place.
			transform.position = prevPos;
			return;
		}
		
		Vector3 movement = transform.position - prevPos;
		if(boundPlayer != null)
		{
			boundPlayer.Shift(movement);
		}
		foreach(Enemy e in boundEnemies)
		{
			if(e != null)
			{
				e.Shift(movement);
			}
		}
		prevPos = transform.position;
		prevVel = (movement) / Time.deltaTime;
		// Volume reaches 1 at a speed of 7 units per second.
		audio.volume = (prevVel.magnitude / 7.0f);
	}
		
	protected override void Update ()
	{
		
	}
	
	public override Vector3 Velocity()
	{
		return prevVel;
	}
}
