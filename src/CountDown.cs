/*
 * Runs a 3-2-1 countdown: Go shows 3 and beeps, then each period Update counts down with a beep.
 * At zero it unpauses through gc and deactivates itself, so with period 1 play resumes about 3
 * seconds after Go.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour 
{
	public GameController gc;
	public float period = 1;
	public Text textObj;
	public GameObject unPauseButton;

	private int count;
	/// <summary>
	/// A negative startTime means idle, and Update does nothing until Go.
	/// </summary>
	private float startTime = -1;

	void Start () 
	{
		textObj.text = "3";
	}

	public void Go()
	{
		count = 3;
		textObj.text = "3";
		unPauseButton.SetActive(false);
		startTime = Time.time;
		SoundsManager.PlaySound (SoundType.BOOP,0.4f);
	}

	void Update () 
	{
		if (startTime < 0)
			return;

		if (Time.time - startTime >= period)
		{
			--count;
			if (count == 0)
			{
				textObj.text = "3";
				startTime = -1;
				gc.Pause(false);
				gameObject.SetActive(false);
			}
			else
			{
				textObj.text = ""+count;
				startTime = Time.time;
				SoundsManager.PlaySound (SoundType.BOOP,0.4f);
			}
		}
	}
}
