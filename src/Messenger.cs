/*
 * Named event channels: Messenger carries callbacks with no argument, and each Messenger<T>
 * carries callbacks with one T argument. Every closed generic type has its own static table, so
 * the same name used with different argument types never collides. MessengerTable keeps all
 * handlers for a name as one multicast delegate, changed under a lock on the table. Broadcast
 * takes that delegate out under the lock and then calls it outside the lock.
 */
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg);

/// <summary>
/// Events by name. A broadcast with no listener does nothing; removing a handler that is not there
/// does nothing.
/// </summary>
public static class Messenger
{
	private static readonly Dictionary<string, Delegate> table = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler)
	{
		MessengerTable.Add(table, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		MessengerTable.Remove(table, eventType, handler);
	}

	public static void Broadcast(string eventType)
	{
		// The delegate is called after the lock is released, so a handler may add or remove
		// listeners; the call already under way still runs the handler list as it was taken.
		Callback callback = MessengerTable.Get(table, eventType) as Callback;
		if (callback != null)
		{
			callback();
		}
	}
}

public static class Messenger<T>
{
	private static readonly Dictionary<string, Delegate> table = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		MessengerTable.Add(table, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		MessengerTable.Remove(table, eventType, handler);
	}

	public static void Broadcast(string eventType, T arg)
	{
		Callback<T> callback = MessengerTable.Get(table, eventType) as Callback<T>;
		if (callback != null)
		{
			callback(arg);
		}
	}
}

static class MessengerTable
{
	public static void Add(Dictionary<string, Delegate> table, string eventType, Delegate handler)
	{
		lock (table)
		{
			Delegate old;
			table.TryGetValue(eventType, out old);
			// Delegate.Combine with a null old value returns the handler alone; adding the same
			// handler twice makes it run twice per broadcast.
			table[eventType] = Delegate.Combine(old, handler);
		}
	}

	public static void Remove(Dictionary<string, Delegate> table, string eventType, Delegate handler)
	{
		lock (table)
		{
			Delegate old;
			if (table.TryGetValue(eventType, out old))
			{
				// Delegate.Remove takes out only the last matching occurrence and returns null
				// once none are left, which removes the name from the table.
				Delegate rest = Delegate.Remove(old, handler);
				if (rest == null)
				{
					table.Remove(eventType);
				}
				else
				{
					table[eventType] = rest;
				}
			}
		}
	}

	public static Delegate Get(Dictionary<string, Delegate> table, string eventType)
	{
		lock (table)
		{
			Delegate handlers;
			table.TryGetValue(eventType, out handlers);
			return handlers;
		}
	}
}
