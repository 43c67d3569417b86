using System.Collections.Generic;

/// <summary>
/// Delivers the game's events, by key, to the listeners registered for them.
/// </summary>
internal class EventBus
{
	internal delegate void EventListener(BKEventParameter args);

	private readonly Dictionary<string, List<EventListener>> listeners = new Dictionary<string, List<EventListener>>();

	internal void RegisterListener(string key, EventListener listener)
	{
		if (string.IsNullOrEmpty(key) || listener == null)
		{
			return;
		}
		List<EventListener> list;
		if (!listeners.TryGetValue(key, out list))
		{
			list = new List<EventListener>();
			listeners.Add(key, list);
		}
		if (!list.Contains(listener))
		{
			list.Add(listener);
		}
	}

	internal void RegisterListener(BKEventType key, EventListener listener)
	{
		RegisterListener(key.ToString(), listener);
	}

	internal void UnregisterListener(string key, EventListener listener)
	{
		List<EventListener> list;
		if (!string.IsNullOrEmpty(key) && listeners.TryGetValue(key, out list))
		{
			list.Remove(listener);
		}
	}

	internal void UnregisterListener(BKEventType key, EventListener listener)
	{
		UnregisterListener(key.ToString(), listener);
	}

	/// <summary>
	/// Calls the key's listeners now, over a copy of the list: a listener may (un)register or fire events;
	/// one removed meanwhile is not called.
	/// </summary>
	internal void TriggerEvent(string key, BKEventParameter parameter = null)
	{
		List<EventListener> list;
		if (string.IsNullOrEmpty(key) || !listeners.TryGetValue(key, out list) || list.Count == 0)
		{
			return;
		}
		if (parameter == null)
		{
			parameter = new BKEventParameter();
		}
		foreach (EventListener listener in list.ToArray())
		{
			if (list.Contains(listener))
			{
				listener(parameter);
			}
		}
	}

	internal void TriggerEvent(BKEventType key, BKEventParameter parameter = null)
	{
		TriggerEvent(key.ToString(), parameter);
	}
}
