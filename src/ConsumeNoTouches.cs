/*
 * Rejects every raycast, so UI graphics carrying this never receive pointer or touch events.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsumeNoTouches : MonoBehaviour, ICanvasRaycastFilter
{
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return false; }
}
