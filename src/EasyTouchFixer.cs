/*
 * At start, copies the game's stationary sensitivity into the assigned EasyTouch instance.
 */
using UnityEngine;

public class EasyTouchFixer : MonoBehaviour 
{
	[SerializeField]
	private EasyTouch easyTouch;
	
	void Start() 
	{	
		easyTouch.StationaryTolerance = GameController.stationarySensitivity;
	}
}
