/*
 * On screens wider than largeScreenWidthInInches, scales this RectTransform's width and height by
 * largeScreenScaleFactor once at start.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour
{
	public float largeScreenWidthInInches = 7f, largeScreenScaleFactor = 1f;
	
	void Start()
	{
		// Pixels divided by dpi gives inches: 2048 px at 264 dpi is about 7.76 in. Unity reports a
		// dpi of 0 when unknown, which makes this infinite and so counts as large.
		float screenWidth = Screen.width / Screen.dpi;
		RectTransform ourRect = GetComponent<RectTransform>();
		
		if(screenWidth > largeScreenWidthInInches && ourRect != null)
		{
			ourRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ourRect.rect.width * largeScreenScaleFactor);
			ourRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ourRect.rect.height * largeScreenScaleFactor);
		}
	}
}
