/*
 * Toggles an image between its normal and flashing colours every flashPeriod seconds while
 * flashing is on; StopFlashing restores the normal colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFlasher : MonoBehaviour
{
	public Image img;
	public Color normalColor, flashingColor;
	
	private float flashParam;
	private bool isFlashing;
	private float flashPeriod = 1.0f;
	
	public void StartFlashing(float period)
	{
		flashPeriod = period;
		flashParam = 0f;
		isFlashing = true;
	}
	
	public void StopFlashing()
	{
		flashPeriod = 0f;
		isFlashing = false;
		img.color = normalColor;
	}
	
	void Update()
	{
		if(!isFlashing)
		{
			return;
		}
		flashParam += Time.deltaTime;
		// Because the test is strictly greater and the timer is reset to zero, each toggle takes
		// at least one period. A period of 0 toggles every frame.
		if(flashParam > flashPeriod)
		{
			// Compares against the current colour, so a colour set elsewhere is replaced by
			// normalColor on the next toggle.
			if(img.color == normalColor)
			{
				img.color = flashingColor;
			}
			else
			{
				img.color = normalColor;
			}
			flashParam = 0f;
		}
	}
}
