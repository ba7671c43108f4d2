using UnityEngine;

// Attracts pickups such as coins towards the attached object
public class Magnet : MonoBehaviour {

	private bool enabled;

	// The min and max speed the attracted pickups will move
	private float minAttractSpeed = 1f;
	private float maxAttractSpeed = 10f;

	// When started
	private void Start () {
		// Off by default; the collider is off too, so no trigger events fire until Enable.
		Disable();
	}

	// True if magnet is enabled
	public bool IsEnabled() {
		return enabled;
	}

	// Enables magnet
	public void Enable() {
		enabled = true;
		this.collider.enabled = true;
	}

	// Disables magnet
	public void Disable() {
		enabled = false;
		this.collider.enabled = false;
	}

	// When an other object enters the attached object
	private void OnTriggerEnter(Collider other) {
		Debug.Log("enter");
		// Enter is ignored while disabled, but exits always unregister so a pickup never keeps a
		// stale magnet.
		if( !enabled ) {
			return;
		}
		Pickup pickup = other.gameObject.GetComponent<Pickup>();
		if (pickup != null) {
			pickup.AddMagnet(this);
		}
	}
	
	// When an other object exits the attached object
	private void OnTriggerExit(Collider other) {
		Pickup pickup = other.gameObject.GetComponent<Pickup>();
		if (pickup != null) {
			pickup.RemoveMagnet(this);
		}
	}

	// The speed of attracted pickups depending how far awy from the magnet(object)
	public float AttractSpeed(Vector3 pos) {
		float dist = (pos - transform.position).magnitude;
		// Beyond 6 units nothing is pulled, even if the trigger still reports the pickup.
		if( dist > 6 ) {
			return 0;
		}
		dist = dist/6 - 1;
		// dist is remapped to -1 at the magnet and 0 at the edge, so speed falls quadratically
		// from 10 at the centre to 1 at a distance of 6; at distance 3 it is 9 × 0.25 + 1 = 3.25.
		return (maxAttractSpeed - minAttractSpeed) * dist*dist + minAttractSpeed;
	}
}
