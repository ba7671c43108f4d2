/*
 * Play sets the text to "+N" and runs the attached animation; for example, Play(50) shows "+50".
 * Disable deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlusCoins : MonoBehaviour {
	
	public Text coinsText;
	
	public void Play(int numCoins) {
		coinsText.text = "+"+numCoins;
		animation.Play();
	}
	
	public void Disable() {
		gameObject.SetActive(false);
	}
}
