using UnityEngine;

public class RollingBarrel : MonoBehaviour
{
	public float radius;
	
	private float c; // circumference; used for computations
	private float speed;

	private void Awake()
	{
		c = 2 * Mathf.PI * radius;
	}

	public void SetSpeed(float speed)
	{
		this.speed = speed;
		// Lifts the barrel by its radius so it rests on the ground; call only once.
		transform.position += Vector3.up * radius;
		Burner b = gameObject.GetComponent<Burner>();
		b.Ignite();
	}

	private void Update()
	{
		if (GameData.gameState == GameState.PAUSED) return;
		float dist = speed * Time.deltaTime;
		
		transform.position += Vector3.right * dist;
		transform.Rotate(0, 0, RollDistToAngle(dist));

		// Barrels beyond x -3 or 12 are off the playfield and removed.
		if (transform.position.x < -3 || transform.position.x > 12) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// One circumference of travel is a full turn; with radius 0.5 (c ≈ 3.14), moving 1.57 turns it
	/// 180 degrees.
	/// </summary>
	private float RollDistToAngle(float rollDist)
	{
		// c = distance around the barrel
		// rolldist = the distance the barrel travels horizontally
		// rolldist = c means 360 degrees turned
		// rolldist = 2 * c means 720 degrees turned
		// formula: rollDist / c * 360
		return rollDist / c * 360;
	}
}
