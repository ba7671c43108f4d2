/*
 * Turns mostly sideways directional input into a horizontal scroll on the ScrollRect attached to
 * the same object. If that object has no ScrollRect, it destroys itself at Start.
 */
using UnityEngine;

public class ScrollableMenuSelectionItem : MenuSelectionItem
{
	public float scrollScale = 1;
	
	private UnityEngine.UI.ScrollRect scrollRect;
	
	public ScrollableMenuSelectionItem ()
	{
	}
	
	void Start ()
	{
		scrollRect = GetComponent<UnityEngine.UI.ScrollRect>();
		if(scrollRect == null)
		{
			Destroy(gameObject);
		}
	}
	
	public override bool ConsumeInput(Vector2 vec)
	{
		// Input counts only when x is at least twice y. For example, (0.6, 0.3) scrolls, but (0.5,
		// 0.3) returns false and stays unconsumed.
		if(Mathf.Abs(vec.x) >= 2 * Mathf.Abs(vec.y))
		{
			UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);					
			// x is negated and then scaled, so vec.x = 0.6 with scrollScale 1 becomes a delta of
			// -0.6.
			data.scrollDelta = new Vector2(-vec.x * scrollScale, 0);			
			scrollRect.OnScroll(data);
			return true;
		}
		return false;
	}
}
