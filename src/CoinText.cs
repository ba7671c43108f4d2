/*
 * Shows the coin total in a UI Text. After GetCoins, it animates a count from the old total up to
 * the new one and plays a coin sound at intervals.
 */
using UnityEngine;

public class CoinText : MonoBehaviour {
	
	public float soundFrequency = 0.5f;
	public int getCoinTime = 2;
	public PlusCoins plusCoins;
	public AudioClip coinSound;

	private float period = 0.025f;
	private int increment = 1;

	UnityEngine.UI.Text coinText;
	
	bool gettingCoins = false;
	int originalNum;
	int coinsToAdd;
	int count;
	
	float frameTime;
	float soundTime = -1f;
	
	void Start () {
		coinText = GetComponent<UnityEngine.UI.Text>();
	}
	
	void Update () {
		if (!gettingCoins) {
			coinText.text = "" + GameData.GetNumCoins();
		}
		else {
			if (Time.time - frameTime > period) {
				count += increment;
				frameTime = Time.time;
				// Clamps the count so an increment above 1 can't overshoot the final total.
				if (count >= originalNum + coinsToAdd) {
					gettingCoins = false;
					count = originalNum + coinsToAdd;
				}
				
				coinText.text = "" + count;
				
				// soundTime starts at -1, so no tick plays until GetCoins sets it, and the
				// gettingCoins check skips a tick on the final step.
				if (gettingCoins && soundTime > 0f && Time.time - soundTime > soundFrequency) {
					audio.PlayOneShot(coinSound, 0.7f);
					soundTime = Time.time;
				}
			}
		}
	}
	
	void FixedUpdate () {
		
	}
	
	public void GetCoins(int curCoins, int getCoins) {
		
		audio.PlayOneShot(coinSound, 0.7f);
		
		gettingCoins = true;
		originalNum = curCoins;
		coinsToAdd = getCoins;
		count = originalNum;
		
		frameTime = soundTime = Time.time;
		// Spreads the count over getCoinTime seconds; e.g. 2 s and 100 coins give 0.02 s per step.
		// Integer division gives an increment of 100 / 120 = 0, which is raised to 1.
		period = (float)getCoinTime / getCoins;
		increment = getCoins / (getCoinTime * 60);
		if (increment <= 0)
			increment = 1;
		
		if (plusCoins) {
			plusCoins.gameObject.SetActive(true);
			plusCoins.Play(getCoins);
		}
	}
}
