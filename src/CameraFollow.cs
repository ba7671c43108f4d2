/*
 * Keeps the camera trailing the main player. Its x is clamped to a band, and its z follows the
 * player plus an offset but never drops below a floor that IncreaseMinZ can only raise. Start
 * resets the shared static floor and offset.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	private static float minZ;
	public static Vector3 xBasis;
	public static Vector3 zBasis;

	public static void IncreaseMinZ(float z)
	{
		minZ = Mathf.Max (minZ, z);
	}
	
	private MainPlayer player;
	private float margin = 4f;
	private float maxX;
	private float minX;

	private static float zOffset;
	public static void TargetPlayer()
	{
		zOffset = 0f;
	}

	void Start () 
	{
		player = MainPlayer.Instance;

		transform.position = new Vector3(5, transform.position.y, player.transform.position.z)+Vector3.forward*2f;

		// With margin 4 this gives maxX 6 and minX 3.
		maxX = 5f + 5f - margin;
		minX = 5f - 5f + margin*3f/4f;

		minZ = -5f;

		zOffset = 2f;
	}
	
	void Update () 
	{
		if (GameData.gameState == GameState.PAUSED)
			return;

		float x = Mathf.Max(minX, Mathf.Min(maxX,player.transform.position.x));
		// The floor is minZ plus 5, so the starting minZ of -5 keeps the camera at z 0 or beyond.
		Vector3 target = new Vector3(x,transform.position.y,Mathf.Max(player.transform.position.z+zOffset,minZ+5f));
		float distance = (target-transform.position).sqrMagnitude;

		// Step size scales with squared distance, so a camera 2 units away moves at 4 units per
		// second.
		transform.position = Vector3.MoveTowards(transform.position,target,Time.deltaTime*distance);
	}
}
