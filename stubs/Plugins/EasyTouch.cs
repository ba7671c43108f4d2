// Stand-in for the EasyTouch plugin (EasyTouch, Gesture): a small touch-gesture reader. From Input's
// first touch, or the mouse, it finds a touch start, a swipe (movement past StationaryTolerance
// pixels, in one of eight directions) and a touch end, and sends OnTouchStart, OnSwipe(Gesture) and
// OnTouchUp to its receiver objects.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
	public Vector2 startPosition;
	public Vector2 position;
	public EasyTouch.SwipeDirection swipe;
}

public class EasyTouch : MonoBehaviour
{
	public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight }

	public float StationaryTolerance = 15;
	public List<GameObject> receivers = new List<GameObject>();

	bool down, swiped;
	Vector2 start;

	void Update()
	{
		bool pressed = Input.touchCount > 0 ? Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled : Input.GetMouseButton(0);
		Vector2 position = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
		if (pressed && !down)
		{
			down = true;
			swiped = false;
			start = position;
			Send("OnTouchStart", null);
		}
		if (down && !swiped && (position - start).magnitude > StationaryTolerance)
		{
			swiped = true;
			Gesture g = new Gesture();
			g.startPosition = start;
			g.position = position;
			g.swipe = Direction(position - start);
			Send("OnSwipe", g);
		}
		if (!pressed && down)
		{
			down = false;
			Send("OnTouchUp", null);
		}
	}

	/// <summary>The eighth of the circle the movement points into, up being +y.</summary>
	static SwipeDirection Direction(Vector2 d)
	{
		float angle = Mathf.Repeat(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg + 22.5f, 360);
		SwipeDirection[] byAngle = { SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.UpLeft,
			SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight };
		return byAngle[Mathf.Min(7, (int)(angle / 45))];
	}

	void Send(string message, Gesture g)
	{
		foreach (GameObject receiver in receivers.ToArray())
			if (receiver != null)
			{
				if (g == null) receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				else receiver.SendMessage(message, g, SendMessageOptions.DontRequireReceiver);
			}
	}
}
