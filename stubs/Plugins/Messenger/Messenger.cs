// Stand-in for the Messenger event plug-in: named events kept as delegates in a Dictionary<string, Delegate>.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

public static class Messenger
{
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }

	// An event nobody listens to does nothing; listeners of another signature throw.
	public static void Broadcast(string eventType)
	{
		Delegate d;
		// A missing event just returns here; the plug-in, built with its REQUIRE_LISTENER define
		// as shipped, throws when a broadcast finds no listener.
		if (!eventTable.TryGetValue(eventType, out d)) return;
		var callback = d as Callback;
		if (callback == null) throw Mismatch(eventType, d, typeof(Callback));
		callback();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d)) return;
		var callback = d as Callback<T>;
		if (callback == null) throw Mismatch(eventType, d, typeof(Callback<T>));
		callback(arg1);
	}

	// Forgets every listener.
	public static void Cleanup() { eventTable.Clear(); }

	static void Add(string eventType, Delegate handler)
	{
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d) && d.GetType() != handler.GetType())
			throw Mismatch(eventType, d, handler.GetType());
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	static void Remove(string eventType, Delegate handler)
	{
		Delegate d;
		// Removing a handler from an event that was never added returns quietly; the plug-in
		// throws in that case.
		if (!eventTable.TryGetValue(eventType, out d)) return;
		if (d.GetType() != handler.GetType()) throw Mismatch(eventType, d, handler.GetType());
		d = Delegate.Remove(d, handler);
		if (d == null) eventTable.Remove(eventType); else eventTable[eventType] = d;
	}

	static Exception Mismatch(string eventType, Delegate listeners, Type wanted)
	{
		return new Exception("Messenger: event \"" + eventType + "\" has listeners of type " + listeners.GetType().Name + " but was used with " + wanted.Name);
	}
}
