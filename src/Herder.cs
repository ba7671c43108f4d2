using UnityEngine;

/// <summary>
/// A herd member that walks straight along its facing at a fixed speed and removes itself once it
/// has left the strip (x -5 to 15) it was spawned on.
/// </summary>
public class Herder : MonoBehaviour {

	private float speed;

	public void Init(Vector3 position, Vector3 direction, float speed) {
		transform.position = position;
		transform.rotation = Quaternion.LookRotation(direction);
		this.speed = speed;
	}

	void Update () {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		transform.position += transform.forward * speed * Time.deltaTime;
		if (transform.position.x < -5 || transform.position.x > 15) {
			Destroy(gameObject);
		}
	}
}
