/*
 * Blinks a UI Image between flashColor and its starting color while flashing is on, timing each
 * phase against Time.time in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFlash : MonoBehaviour {

	public float flashOn = 0.16f;
	public float flashOff = 0.30f;
	public Color flashColor;

    Color originalColor;
	Image image;
	
	bool isFlashing = true;
	
	float changeTime;
	
	bool isColor1;
	
	void Start() {

        image = GetComponent<Image>();
        originalColor = image.color;
	}
	
	public void StartFlashing() {
		isFlashing = true;
	}
	
	public void StopFlashing() {
		isFlashing = false;
	}

	void Update() {
		
		if (!isFlashing)
			return;
			
		// isColor1 true means the original color is showing. With the defaults it holds for 0.30
		// s, then flashColor holds for 0.16 s.
		if ((isColor1 && Time.time - changeTime >= flashOff)
			|| (!isColor1 && Time.time - changeTime >= flashOn)) {
			
			if (isColor1) {
				image.color = flashColor;
				isColor1 = false;
			}
			else {
                image.color = originalColor;
				isColor1 = true;
			}
			changeTime = Time.time;
		}
	}
	
	void OnEnable() {
		// Each enable restarts the cycle in the original-color phase.
		isColor1 = true;
		changeTime = Time.time;
	}
}
