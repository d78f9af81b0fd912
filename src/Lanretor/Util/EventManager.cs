/*
 * Listeners are keyed by the type named when they are added, and delivery looks up the event's
 * runtime type, so a listener added for a base type never hears derived events. _once is a flat
 * list shared by all event types.
 */
using System;
using System.Collections.Generic;

namespace Lanretor.Util
{
	/// <summary>
	/// Delivers each GameEvent to the listeners registered for its runtime type; a listener is kept
	/// at most once, and a once-listener is removed on its first delivery.
	/// </summary>
	public class EventManager : SingletonBehaviour<EventManager>
	{
		public delegate void EventDelegate<T>(T e) where T : GameEvent;

		private readonly Dictionary<Type, List<Delegate>> _listeners = new Dictionary<Type, List<Delegate>>();
		/// <summary>
		/// Delegates compare by target and method, so a once-mark set under one event type also
		/// applies to the same delegate under another.
		/// </summary>
		private readonly List<Delegate> _once = new List<Delegate>();

		public void AddListener<T>(EventDelegate<T> listener) where T : GameEvent
		{
			List<Delegate> list;
			if (!_listeners.TryGetValue(typeof(T), out list))
			{
				list = new List<Delegate>();
				_listeners[typeof(T)] = list;
			}
			if (!list.Contains(listener))
			{
				list.Add(listener);
			}
		}

		public void AddListenerOnce<T>(EventDelegate<T> listener) where T : GameEvent
		{
			AddListener(listener);
			if (!_once.Contains(listener))
			{
				_once.Add(listener);
			}
		}

		public void RemoveListener<T>(EventDelegate<T> listener) where T : GameEvent
		{
			List<Delegate> list;
			if (_listeners.TryGetValue(typeof(T), out list))
			{
				list.Remove(listener);
			}
			_once.Remove(listener);
		}

		public void TriggerEvent(GameEvent e)
		{
			List<Delegate> list;
			if (!_listeners.TryGetValue(e.GetType(), out list))
			{
				return;
			}
			// Looping over a copy lets listeners add or remove listeners during delivery.
			foreach (Delegate listener in list.ToArray())
			{
				// The once-listener is removed before it runs, so a re-trigger from inside it
				// cannot deliver it twice.
				if (_once.Remove(listener))
				{
					list.Remove(listener);
				}
				listener.DynamicInvoke(e);
			}
		}
	}
}
