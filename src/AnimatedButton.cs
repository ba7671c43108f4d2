/*
 * Cycles a UI Image through one of two sprite lists at fps frames per second; the list used
 * depends on whether OnPressed or OnUnpressed was called last. Each list keeps its own index, so
 * switching state resumes that list where it stopped.
 */
using UnityEngine;

public class AnimatedButton : MonoBehaviour
{
	public int fps = 10;
	public Sprite[] unpressedSprites;
	public Sprite[] pressedSprites;
	
	private UnityEngine.UI.Image image;

	private bool isPressed = false;
	
	private int unpressedIndex = 0, pressedIndex = 0;
	private float nextFrameTime;
	private float framePeriod;
	
	// Use this for initialization
	void Start () {
		image = GetComponent<UnityEngine.UI.Image>();
		framePeriod = 1.0f / fps;
		nextFrameTime = Time.time + framePeriod;
	}
	
	// Update is called once per frame
	void Update () {
		if(image == null)
		{
			return;
		}
		if(Time.time > nextFrameTime)
		{
			if(isPressed)
			{
				if(pressedSprites.Length > 0)
				{
					// The index advances before drawing, so with three sprites the frames shown
					// are index 1, then 2, 0, 1.
					pressedIndex = (pressedIndex + 1) % pressedSprites.Length;
					image.sprite = pressedSprites[pressedIndex];
				}
				
			}
			else
			{
				if(unpressedSprites.Length > 0)
				{
					unpressedIndex = (unpressedIndex + 1) % unpressedSprites.Length;
					image.sprite = unpressedSprites[unpressedIndex];
				}
			}
			nextFrameTime = Time.time + framePeriod;
		}
	}
	
	public void OnPressed()
	{
		isPressed = true;
	}
	
	public void OnUnpressed()
	{
		isPressed = false;
	}
}
