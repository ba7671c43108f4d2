/*
 * Spawns barrel prefabs at its own position and hands each RollingBarrel the speed given to
 * StartEmitting, then waits a random 3 to 6 seconds before the next one. Nothing spawns while
 * paused or while speed is zero.
 */
using UnityEngine;

public class BarrelEmitter : MonoBehaviour 
{
	public Object barrelObject;

	private float speed;
	private float remainingCooldown;
	private float minCooldown = 3;
	private float maxCooldown = 6;

	public void StartEmitting(float speed)
	{
		this.speed = speed;

		// The first barrel after StartEmitting can come sooner than the usual gap, anywhere from 0
		// to 6 seconds.
		remainingCooldown = Random.Range(0,maxCooldown);
	}

	void Start()
	{
		remainingCooldown = Random.Range(minCooldown, maxCooldown);
	}

	void Update () 
	{
		if (GameData.gameState == GameState.PAUSED)
			return;

		if (speed == 0) 
			return;

		remainingCooldown -= Time.deltaTime;

		if (remainingCooldown <= 0)
		{
			emitBarrel();
			remainingCooldown = Random.Range(minCooldown,maxCooldown);
		}
	}

	private void emitBarrel()
	{
		GameObject newObj = Instantiate (barrelObject, transform.position,transform.rotation) as GameObject;
		RollingBarrel barrel = newObj.GetComponent<RollingBarrel>();
		barrel.SetSpeed (speed);
	}
}
