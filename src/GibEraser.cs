/*
 * Destroys any Gibs that enter its trigger while gibbing and plays the eat sound at the eraser,
 * only once when playSoundOnce is set.
 */
using UnityEngine;

public class GibEraser : MonoBehaviour {

	public AudioClip gibEatSound;
	public bool playSoundOnce;
	bool didPlaySound;
	
	void OnTriggerEnter(Collider other) {
		Gibs gibs = other.GetComponent<Gibs>();
		if (gibs != null && gibs.IsGibbing()) {
			Destroy(other.gameObject);

			if (gibEatSound != null) {
				if (!didPlaySound || !playSoundOnce) {
					AudioSource.PlayClipAtPoint (gibEatSound, transform.position);
					didPlaySound = true;
				}
			}
		}
	}
}
