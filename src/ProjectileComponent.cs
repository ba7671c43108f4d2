/*
 * A part of a projectile that is kept only for shot levels from minLevel to maxLevel; it spins
 * while the game is unpaused.
 */
using UnityEngine;

public class ProjectileComponent : MonoBehaviour
{
	public int minLevel;
	public int maxLevel;

	public Vector3 rotationRate = Vector3.zero; // degrees per second
	
	private void Update()
	{
		if (GameData.gameState == GameState.PAUSED) return;

		if (rotationRate != Vector3.zero) {
			transform.Rotate(rotationRate * Time.deltaTime);
		}
	}
}
