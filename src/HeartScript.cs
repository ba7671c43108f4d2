/*
 * Shows one heart object per point of GameData.playerHealth, up to four. Plays the blood animation
 * when health changes to a value from 1 to 3; changes to 0 or 4 do not play it.
 */
using UnityEngine;

public class HeartScript : MonoBehaviour {

	public GameObject heart1;
	public GameObject heart2;
	public GameObject heart3;
	public GameObject heart4;
	public Animation bloodAnim;

	private int lastHealth = 4;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		int currentHealth = GameData.playerHealth;
		if (currentHealth >= 1) {
			heart1.SetActive(true);
		} else {
			heart1.SetActive(false);
		}
		
		if (currentHealth >= 2) {
			heart2.SetActive(true);
		} else {
			heart2.SetActive(false);
		}
		
		if (currentHealth >= 3) {
			heart3.SetActive(true);
		} else {
			heart3.SetActive(false);
		}
		
		if (currentHealth >= 4) {
			heart4.SetActive(true);
		} else {
			heart4.SetActive(false);
		}

		if (lastHealth != currentHealth 
		    && currentHealth > 0 
		    && currentHealth < 4) {
			bloodAnim.Play();
		}

		lastHealth = currentHealth;
	}


	
	void OnEnable() {
		// Resyncs on enable, so a health change made while disabled does not replay the animation.
		lastHealth = GameData.playerHealth;
	}
	
	
}
