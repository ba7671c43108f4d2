/*
 * A tutorial panel that records its position and hides itself at Start. Show keeps it active for a
 * given number of seconds, optionally swaying sideways around that position. While the game is
 * paused, Update does nothing, which freezes both the sway and the countdown.
 */
using UnityEngine;

public class TutorialGUI : MonoBehaviour
{
	public float sideToSideDist = 1.0f;
	public float sideToSideSpeed = 1.0f;
	
	public bool sideToSide;
		
	private float hideTimer;
	private Vector3 basePos;
	private float sideToSideParam;
	
	public TutorialGUI ()
	{
	}
	
	void Start () 
	{
		// basePos is captured before the first Hide. Every sway offset is applied to this point
		// rather than the current position, so the drift does not accumulate.
		basePos = transform.position;
		Hide();
	}
	
	public void Show(float showTime)
	{
		gameObject.SetActive(true);
		hideTimer = showTime;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		hideTimer = 0;
	}
	
	void Update () 
	{
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}
		if(sideToSide)
		{
			// The parameter is in radians and wraps at 2π. The offset runs from -1.5 to 0.5 times
			// sideToSideDist.
			sideToSideParam = (sideToSideParam + Time.deltaTime * sideToSideSpeed) % (2 * Mathf.PI);
			transform.position = basePos + Vector3.right * (Mathf.Sin(sideToSideParam) - 0.5f) * sideToSideDist;
		}
		
		// A timer of 0 or less means no countdown is running; Hide also sets it to 0.
		if(hideTimer > 0)
		{
			hideTimer -= Time.deltaTime;
			if(hideTimer <= 0)
			{
				Hide();
			}
		}
	}
}
