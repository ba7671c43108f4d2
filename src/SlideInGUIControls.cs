/*
 * Slides a controls panel in from, and out to, the screen side given by ControlsEditor. SlideIn
 * and SlideOut only set the target offset. Update moves the panel toward that target on each
 * unpaused frame and deactivates it when a slide-out finishes.
 */
using UnityEngine;

public class SlideInGUIControls : SlideInGUIItem {
	private Vector3 baseScale;
	
	public override void SlideIn()
	{
		// Base position and scale are captured once, so later scale changes multiply the original
		// scale rather than compounding.
		if(!baseSet)
		{
			basePos = new Vector3(ControlsEditor.width, ControlsEditor.height, transform.position.z);
			baseScale = transform.localScale;
			baseSet = true;
		}
		
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			// The panel starts slideDist off to the left when isOnLeft is 1, otherwise to the
			// right, and Update then moves it home.
			transform.position = basePos + (ControlsEditor.isOnLeft == 1 ? Vector3.left : Vector3.right) * slideDist;
			transform.localScale = new Vector3(baseScale.x * ControlsEditor.scale, baseScale.y * ControlsEditor.scale, baseScale.z * ControlsEditor.scale);
		}
		
		hideModifier = Vector3.zero;
	}
	
	public override void hide()
	{
		gameObject.SetActive(false);
	}
	
	public override void SlideOut()
	{
		hideModifier = (ControlsEditor.isOnLeft == 1 ? Vector3.left : Vector3.right) * slideDist;
	}
	
	protected override void Update()
	{
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}

		Vector3 target = basePos + hideModifier;
		if(transform.position != target)
		{
			// X and y each advance by at most slideSpeed * deltaTime, while z snaps straight to
			// the target.
			transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, target.x , slideSpeed * Time.deltaTime),
			                                 Mathf.MoveTowards(transform.position.y, target.y , slideSpeed * Time.deltaTime), target.z);
			// The panel is hidden only at the end of a slide-out; arriving home with a zero
			// modifier keeps it active.
			if(transform.position == target && hideModifier != Vector3.zero)
			{
				hide();
			}
		}
	}
}
