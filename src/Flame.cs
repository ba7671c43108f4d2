/*
 * Moves a flame sideways at the speed set by its emitter. Once it leaves the 0 to 9 x range, it
 * stops its particles and is destroyed two seconds later.
 */
using UnityEngine;

public class Flame : MonoBehaviour {

    public ParticleFix particles;
    
    float speed;
    
    bool dying;

    public void SetSpeed(float speed) {
        this.speed = speed;
    }

	void Update () {
        if (GameData.gameState == GameState.PAUSED) {
            return;
        }
        if (dying) {
            return;   
        }
        // Negative speeds move the flame left.
        transform.position += Vector3.right * speed * Time.deltaTime;
        if (transform.position.x < 0 || transform.position.x > 9) {
            // `dying` stops further movement and keeps the delayed destroy from being scheduled
            // twice.
            dying = true;
            StopParticles();
            Destroy(gameObject, 2.0f);
        }
	}

    public void StopParticles() {
        if (particles != null) {
            particles.Stop(true);
        }
    }
}
