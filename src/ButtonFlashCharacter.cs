/*
 * Flashes a UI Image between its original colour and flashColor while
 * GameData.newCharacterAvailable is 1. The flash colour is held for flashOn seconds and the
 * original colour for flashOff seconds. Pressing the character button clears the flag, which stops
 * further changes.
 */
using UnityEngine;

public class ButtonFlashCharacter : MonoBehaviour
{
	public float flashOn = 0.16f;
	public float flashOff = 0.3f;
	
	public Color flashColor;
	
	private Color originalColor;
	private UnityEngine.UI.Image image;
	
	private float changeTime;
	private bool isColor1;
	
	void Start () {
		image = GetComponent<UnityEngine.UI.Image>();
		originalColor = image.color;
	}
	
	void Update () {
		if(GameData.newCharacterAvailable == 1)
		{
			if(isColor1 && Time.time - changeTime >= flashOff || !isColor1 && Time.time - changeTime >= flashOn)
			{
				if(isColor1)
				{
					image.color = flashColor;
					isColor1 = false;
				}
				else
				{
					image.color = originalColor;
					isColor1 = true;
				}
				changeTime = Time.time;
			}
		}
	}
	
	void OnEnable ()
	{
		// Re-enabling restarts the cycle on the original colour. On the first enable image is
		// still null, because OnEnable runs before Start.
		isColor1 = true;
		if(image != null)
		{
			image.color = originalColor;
		}
		changeTime = Time.time;
	}
	
	public void CharButtonPressed()
	{
		GameData.newCharacterAvailable = 0;
	}
}
