/*
 * Keeps one static reference, set in Awake, so the static ShowGUI and HideGUI calls reach the most
 * recently awakened controller. Both calls return quietly if none has awoken yet. Hop and the turn
 * types map to TutorialGUI panels that are shown for a time. The shoot types map to flashers that
 * run at a fixed half-second period. Any other trigger type, or any field left unset, is ignored.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour 
{
	/// <summary>
	/// Each Awake overwrites this, so with several controllers the last one to wake is used.
	/// Nothing here clears it.
	/// </summary>
	private static TutorialController controller;
	/// <summary>
	/// This period is passed to StartFlashing for both shoot flashers.
	/// </summary>
	private const float flasherPeriod = 0.5f;
	
	public TutorialGUI hopGUI;
	public TutorialGUI turnLeftGUI;
	public TutorialGUI turnRightGUI;
	public UIFlasher shootLeftFlasher;
	public UIFlasher shootUpFlasher;
	
	public TutorialController()
	{
	
	}
	
	/// <summary>
	/// showTime defaults to 4 and reaches only the panel types. The flashers use flasherPeriod
	/// instead.
	/// </summary>
	public static void ShowGUI(TutorialTriggerType tt, float showTime = 4)
	{
		if(controller == null)
		{
			return;
		}
		
		switch(tt)
		{
			case TutorialTriggerType.Hop:
				if(controller.hopGUI != null)
				{
					controller.hopGUI.Show(showTime);
				}
				break;
			case TutorialTriggerType.TurnLeft:
				if(controller.turnLeftGUI != null)
				{
					controller.turnLeftGUI.Show(showTime);
				}
				break;	
			case TutorialTriggerType.TurnRight:
				if(controller.turnRightGUI != null)
				{
					controller.turnRightGUI.Show(showTime);
				}
				break;		
			case TutorialTriggerType.ShootLeft:
				if(controller.shootLeftFlasher != null)
				{
					controller.shootLeftFlasher.StartFlashing(flasherPeriod);
				}
				break;
			case TutorialTriggerType.ShootUp:
				if(controller.shootUpFlasher != null)
				{
					controller.shootUpFlasher.StartFlashing(flasherPeriod);
				}
				break;
		}
	}
	
	/// <summary>
	/// Mirrors ShowGUI: it hides panels and stops flashers, with no timing involved.
	/// </summary>
	public static void HideGUI(TutorialTriggerType tt)
	{
		if(controller == null)
		{
			return;
		}
		
		switch(tt)
		{
			case TutorialTriggerType.Hop:
				if(controller.hopGUI != null)
				{
					controller.hopGUI.Hide();
				}
				break;
			case TutorialTriggerType.TurnLeft:
				if(controller.turnLeftGUI != null)
				{
					controller.turnLeftGUI.Hide();
				}
				break;	
			case TutorialTriggerType.TurnRight:
				if(controller.turnRightGUI != null)
				{
					controller.turnRightGUI.Hide();
				}
				break;		
			case TutorialTriggerType.ShootLeft:
				if(controller.shootLeftFlasher != null)
				{
					controller.shootLeftFlasher.StopFlashing();
				}
				break;
			case TutorialTriggerType.ShootUp:
				if(controller.shootUpFlasher != null)
				{
					controller.shootUpFlasher.StopFlashing();
				}
				break;
		}
	}
	
	private void Awake()
	{
		controller = this;
	}
}
