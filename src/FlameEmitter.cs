/*
 * Spawns flames at its own position every 2.5 to 3.5 seconds, each travelling at the emitter's
 * speed. It stays idle until `StartEmitting` gives a nonzero speed, and its timer freezes while
 * the game is paused.
 */
using UnityEngine;

public class FlameEmitter : MonoBehaviour {
	public Object flameObject;
	
	float speed;
	
	float remainingCooldown;
	float minCooldown = 2.5f;
	float maxCooldown = 3.5f;

	public void StartEmitting(float speed) {
		this.speed = speed;
	}
	
	// Use this for initialization
	void Start () {
		// The random first delay keeps separate emitters from firing together.
		remainingCooldown = Random.Range(minCooldown, maxCooldown);
	}
	
	// Update is called once per frame
	void Update () {
        if (GameData.gameState == GameState.PAUSED) {
            return;
        }
		if (speed == 0) {
			return;	
		}
		remainingCooldown -= Time.deltaTime;
		if (remainingCooldown <= 0) {
			emitFlame();
			remainingCooldown = Random.Range(minCooldown, maxCooldown);
		}
	}
	
	void emitFlame() {
		GameObject flame = Instantiate(flameObject, transform.position, transform.rotation) as GameObject;
		Flame f = flame.GetComponent<Flame>();
		f.SetSpeed(speed);
		if (audio != null) {
			audio.Play();
		}
	}
}
