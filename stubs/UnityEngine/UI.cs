// Stand-in for the Unity engine's UI and event system: graphics keep their text, sprite and colour;
// a Button holds its onClick listeners and runs them when clicked or submitted; ExecuteEvents calls
// the handler interface on the target's components. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>The Game Center platform; nothing of it runs here.</summary>
	public static class GameCenterPlatform { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	/// <summary>
	/// A scroll view: its normalized position runs from 0 to 1 and a scroll moves it by the scrolled
	/// pixels over the content's width; every change is reported to onValueChanged.
	/// </summary>
	public class ScrollRect : MonoBehaviour
	{
		public class ScrollRectEvent : Events.UnityEvent<Vector2> { }

		public RectTransform content;
		public float scrollSensitivity = 1;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		Vector2 position;

		public Vector2 normalizedPosition
		{
			get { return position; }
			set
			{
				position = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				onValueChanged.Invoke(position);
			}
		}

		public void OnScroll(PointerEventData data)
		{
			float width = content != null ? content.sizeDelta.x : 1000;
			normalizedPosition = position - new Vector2(data.scrollDelta.x * scrollSensitivity / width, 0);
		}
	}

	public class Button : MonoBehaviour, ISubmitHandler, IPointerClickHandler
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;

		void Press()
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}

		public void OnSubmit(BaseEventData eventData) { Press(); }
		public void OnPointerClick(PointerEventData eventData) { Press(); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		void OnEnable() { current = this; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 scrollDelta;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);

		/// <summary>Calls the handler on every component of the target that implements it.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			T[] handlers = target.GetComponents<T>();
			foreach (T h in handlers) functor(h, eventData);
			return handlers.Length > 0;
		}
	}
}
