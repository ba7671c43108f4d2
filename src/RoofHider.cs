/*
 * Fades a roof's child renderers by the player's z distance from it, after shifting the roof
 * toward the camera once at start.
 */
using UnityEngine;

public class RoofHider : MonoBehaviour
{
	private const float minDistance = 2;
	private const float maxDistance = 4;
	private const float minAlpha = 0;
	private const float orthoOffset = 2;
	private const float playerOffset = -2.5f;
	
	private MainPlayer player;
	
	void Start()
	{
		player = MainPlayer.Instance;
		// Moves the roof 2 units toward the camera.
		transform.position += -Camera.main.transform.forward * orthoOffset;
	}
	
	void Update()
	{
		if(player == null)
		{
			return;
		}
		
		// Takes the gap from roof z to player z minus 2.5, clamps it to 2..4 and maps it linearly
		// to alpha 0..1. A gap of 3 gives 0.5, and 2 or less hides the roof.
		float dist = Mathf.Max(Mathf.Min(Mathf.Abs(transform.position.z - (player.transform.position.z + playerOffset)), maxDistance), minDistance);
		float alpha = ((dist - minDistance) / (maxDistance - minDistance)) * (1.0f - minAlpha);
		foreach(Renderer r in GetComponentsInChildren<Renderer>())
		{
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
	}
}
