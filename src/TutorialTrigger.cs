/*
 * On contact by a collider whose object carries MainPlayer, shows the hint for this trigger's type
 * and hides every other type. It then destroys itself.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
	public TutorialTriggerType triggerType;
	
	public TutorialTrigger ()
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		MainPlayer player = other.gameObject.GetComponent<MainPlayer>();
		if(player == null)
		{
			return;
		}
		
		// Walks every enum value from Hop through Clear. Clear never shows anything, so a Clear
		// trigger only hides.
		for(TutorialTriggerType i = TutorialTriggerType.Hop; i < TutorialTriggerType.Clear + 1; ++i)
		{
			if(i == triggerType && triggerType != TutorialTriggerType.Clear)
			{
				TutorialController.ShowGUI(i);
			}
			else
			{
				TutorialController.HideGUI(i);
			}
		}
		
		// Cannot trigger twice
		Destroy(gameObject);
	}
}
