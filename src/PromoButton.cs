/*
 * A button that hides its renderers on Start, downloads an icon texture and then a destination
 * link with WWW, and shows itself only if both succeed. GameData.promoLink and promoPressed record
 * which link was last offered and whether it was opened. A pressed link therefore stays hidden
 * until the downloaded link changes. Any failure, a missing target object, or the first session
 * destroys the button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

/**
 * Cross-promotion button: fetches its image and destination link online
 * Don't use it on the Amazon branch
 */
public class PromoButton : MonoBehaviour
{
	public GameObject objectToTexture;
	public string textureQueryUrl = "http://www.crosspromo.example/crossPromo/icon_ch.png";
	public string destinationQueryUrl_and = "http://www.crosspromo.example/crossPromo/url_ch_and.txt"; //Android
	public string destinationQueryUrl_ios = "http://www.crosspromo.example/crossPromo/url_ch_ios.txt"; //iOS
	public string destinationQueryUrl_amz = "http://www.crosspromo.example/crossPromo/url_ch_amz.txt"; //Amazon
	
	/// <summary>
	/// Stays empty until the link download succeeds, so OnClick does nothing before then.
	/// </summary>
	private string destinationUrl = string.Empty;
	
	
	private void Start()
	{
		//if there is no object to texture, destroy yourself
		if (objectToTexture == null || GameData.numSessions <= 1)
		{
			// A numSessions of 1 or less also removes the button, so it never appears in the first
			// session.
			Destroy (gameObject);
		}
		else
		{
			//otherwise, turn off button
			DontDestroyOnLoad (gameObject);
			// The renderers are hidden rather than the object deactivated, because a deactivated
			// object would stop the FetchInfo coroutine.
			foreach (Renderer render in GetComponentsInChildren <Renderer> ())
			{
				render.enabled = false;
			}
			
			//and kick off procedure to grab info and turn back on
			StartCoroutine (FetchInfo ());
		}
	}
	
	//gets the image to texture first
	private IEnumerator FetchInfo()
	{
		//setup the url to check
		string destUrl = destinationQueryUrl_and;
		
		WWW wwwTexture = new WWW (textureQueryUrl);
		
		// Yielding a WWW suspends the coroutine until the download finishes; error is null or
		// empty on success.
		yield return wwwTexture;
		
		//if it was found and successful
		if (wwwTexture.error == null || wwwTexture.error == string.Empty)
		{	
			//if there is an image to texture, texture, and prep for button usage
			if (wwwTexture.texture != null)
			{
				//set the texture
				objectToTexture.renderer.material.mainTexture = wwwTexture.texture;
			
				//grab the second part: the destination url
				WWW wwwDestination = new WWW (destUrl);
				yield return wwwDestination;
				
				if (wwwDestination.error == null || wwwDestination.error == string.Empty)
				{
					//if the destination url is good, turn the button back on and wait for presses
					if (wwwDestination.text != string.Empty)
					{
						destinationUrl = wwwDestination.text;
						// A link that differs from the stored one resets promoPressed to 0, so a
						// new link shows the button even after an earlier press.
						if (GameData.promoLink != destinationUrl)
						{
							//if the destination url has changed, the button can be pressed again to check it out
							GameData.promoLink = destinationUrl;
							GameData.promoPressed = 0;
						}
						else if (GameData.promoPressed == 1)
						{
							//this link was already pressed, so go away
							Destroy (gameObject);
							// yield break stops the coroutine before the renderers are re-enabled;
							// Destroy itself takes effect at the end of the frame.
							yield break;
						}
						
						foreach (Renderer render in GetComponentsInChildren <Renderer> ())
						{
							render.enabled = true;
						}
					}
					//otherwise, die
					else
					{
						Destroy (gameObject);
					}
				}
				else
				{
					//otherwise, die
					Destroy (gameObject);
				}
			}
			else
			{
				//otherwise, die
				Destroy (gameObject);
			}
		}
		else
		{
			//otherwise, die
			Destroy (gameObject);
		}
	}
	
	public void OnClick()
	{
		if (destinationUrl == string.Empty)
		{
			return;
		}
		
		//analytics
		UnityAnalytics.CustomEvent ("PressedCrossPromoButton",null);
		
		Application.OpenURL (destinationUrl);
		
		//once pressed, the button stays away until a new link is available in a later session
		GameData.promoPressed = 1;
		Destroy (gameObject);
	}
	
	public void OnKill()
	{
		// This is the way to remove the button, which otherwise survives scene loads through
		// DontDestroyOnLoad.
		Destroy (gameObject);
	}
}
