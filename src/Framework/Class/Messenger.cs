/*
 * Keeps one multicast delegate per event name.
 */
using System;
using System.Collections.Generic;

// 按名字登记的无参事件（新手引导回调等）
public static class Messenger
{
    private static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public static void AddListener(string eventType, Action handler)
    {
        Action old;
        listeners.TryGetValue(eventType, out old);
        // A missing entry leaves old null, and null plus handler is just handler. Adding the same
        // handler twice makes it run twice per broadcast.
        listeners[eventType] = old + handler;
    }

    /// <summary>
    /// 移除该事件的全部监听
    /// </summary>
    public static void Remove(string eventType)
    {
        listeners.Remove(eventType);
    }

    public static bool existListener(string eventType)
    {
        return listeners.ContainsKey(eventType);
    }

    public static void Broadcast(string eventType)
    {
        Action handler;
        // Broadcasting a name with no listeners does nothing.
        if (listeners.TryGetValue(eventType, out handler) && handler != null)
        {
            handler();
        }
    }
}
