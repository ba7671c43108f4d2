// Stand-in for UnionAssets.FLE's EventDispatcher: listeners registered under an event name are
// called when that event is dispatched, with the event's data where they take it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class EventDispatcher : MonoBehaviour
	{
		readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

		protected void Listen(string eventName, Delegate handler)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(eventName, out list)) listeners[eventName] = list = new List<Delegate>();
			list.Add(handler);
		}

		protected void Unlisten(string eventName, Delegate handler)
		{
			List<Delegate> list;
			if (listeners.TryGetValue(eventName, out list)) list.Remove(handler);
		}


		public void dispatch(string eventName) { dispatch(eventName, null); }

		public void dispatch(string eventName, object data)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(eventName, out list)) return;
			foreach (Delegate handler in list.ToArray())
				handler.DynamicInvoke(handler.Method.GetParameters().Length == 0 ? new object[0] : new object[] { data });
		}
	}
}
