using System;
using System.Collections.Generic;

/// <summary>
/// Events by name without an argument. Broadcasting with no listeners does nothing; a listener
/// added or removed during a broadcast takes effect from the next one.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public static void AddListener(string eventType, Action handler)
    {
        listeners.TryGetValue(eventType, out Action current);
        listeners[eventType] = current + handler;
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        if (listeners.TryGetValue(eventType, out Action current))
            listeners[eventType] = current - handler;
    }

    public static void Broadcast(string eventType)
    {
        if (listeners.TryGetValue(eventType, out Action current) && current != null)
            current();
    }
}

/// <summary>
/// Events by name with one argument of type T, kept apart from the other argument types.
/// </summary>
public static class Messenger<T>
{
    private static readonly Dictionary<string, Action<T>> listeners = new Dictionary<string, Action<T>>();

    public static void AddListener(string eventType, Action<T> handler)
    {
        listeners.TryGetValue(eventType, out Action<T> current);
        listeners[eventType] = current + handler;
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        if (listeners.TryGetValue(eventType, out Action<T> current))
            listeners[eventType] = current - handler;
    }

    public static void Broadcast(string eventType, T arg)
    {
        if (listeners.TryGetValue(eventType, out Action<T> current) && current != null)
            current(arg);
    }
}
