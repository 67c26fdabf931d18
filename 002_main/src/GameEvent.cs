using System.Collections.Generic;

/// <summary>
/// Base of every game event: carries the id its listeners wait for.
/// </summary>
public class GameEvent
{
	public readonly string eventId;

	public GameEvent(string eventId)
	{
		this.eventId = eventId;
	}
}

public delegate void OnGameEvent(object sender, GameEvent evt);

/// <summary>
/// Event ids the listeners use by name.
/// </summary>
public static class GameEventType
{
	public const string ItemCountChangeEvent = "ItemCountChangeEvent";
	public const string ItemUpgradeEvent = "ItemUpgradeEvent";
}

public static class GameEventsDefine
{
	public const string ItemCountChangeEvent = GameEventType.ItemCountChangeEvent;
	public const string ItemUpgradeEvent = GameEventType.ItemUpgradeEvent;
	public const string PetModelDownloadEvent = "PetModelDownloadEvent";
	public const string PetEquipeStatusChangeEvent = "PetEquipeStatusChangeEvent";
}

/// <summary>
/// Hands each dispatched event to the listeners of its id, in the order they were added.
/// </summary>
public static class GameEventDispatcher
{
	static readonly Dictionary<string, List<OnGameEvent>> listeners = new Dictionary<string, List<OnGameEvent>>();

	public static void addListener(string eventId, OnGameEvent listener)
	{
		List<OnGameEvent> list;
		if (!listeners.TryGetValue(eventId, out list))
			listeners[eventId] = list = new List<OnGameEvent>();
		if (!list.Contains(listener))
			list.Add(listener);
	}

	public static void removeListener(string eventId, OnGameEvent listener)
	{
		List<OnGameEvent> list;
		if (listeners.TryGetValue(eventId, out list))
			list.Remove(listener);
	}

	/// <summary>
	/// The sender may be the object that raised the event, null, or the event's id.
	/// </summary>
	public static void dispatcherEvent(object sender, GameEvent evt)
	{
		List<OnGameEvent> list;
		if (evt == null || !listeners.TryGetValue(evt.eventId, out list))
			return;
		foreach (OnGameEvent listener in list.ToArray())
			listener(sender, evt);
	}
}
