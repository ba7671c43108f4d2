/*
 * Fades a UI Image's alpha over time seconds. EnableImage shows it at the start alpha (0 for a
 * fade in, 1 for a fade out), and FadeImage starts the clock that Update reads. A fade out
 * deactivates the image once alpha drops below 0. A fade in stops at 0.8 and plays anim if one is
 * set; otherwise it stops at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeUIImage : MonoBehaviour {

	public Image image;
	public float time;
	
	public bool isFadeIn;
	
	public Animation anim;
	
	/// <summary>
	/// -1 means no fade is running.
	/// </summary>
	float fadeTime = -1;
	
	public void EnableImage()
	{
		fadeTime = -1;
		image.gameObject.SetActive(true);
		if (isFadeIn)image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
		else image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
	}
	
	public void FadeImage()
	{
		fadeTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (fadeTime >= 0)
		{
			float alpha;
			
			if (isFadeIn)
			{
				alpha = (Time.time - fadeTime) / time;
			}
			else
			{
				alpha = 1 - ((Time.time - fadeTime) / time);
			}
			
			Color c = new Color(image.color.r, image.color.g, image.color.b, alpha);
			image.color = c;
			
			if (alpha < 0 && !isFadeIn)
			{
				image.gameObject.SetActive(false);
				fadeTime = -1;
			}
			else if (alpha >= 0.8 && isFadeIn && anim)
			{
				anim.Play();
				fadeTime = -1;
			}
			else if (alpha >= 1 && isFadeIn) 
			{
				fadeTime = -1;
			}
				
			
		}
	
	}
}
