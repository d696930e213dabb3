using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static registry keyed by event name, then by parameter count. It is shared by every window.
/// </summary>
public sealed class UWindowNotifyCenter
{
    private static IDictionary<string, IDictionary<int, List<FastMethodInvoker>>> addNotifyMethod = new Dictionary<string, IDictionary<int, List<FastMethodInvoker>>>();

    private static List<FastMethodInvoker> destroyMethods = new List<FastMethodInvoker>();

    public static void RegNotifyEvent(string key, FastMethodInvoker invoke)
    {
        IDictionary<int, List<FastMethodInvoker>> d = null;
        if (!addNotifyMethod.TryGetValue(key, out d))
        {
            d = new Dictionary<int, List<FastMethodInvoker>>();
            addNotifyMethod.Add(key, d);
        }
        List<FastMethodInvoker> fs = null;
        // Handlers are grouped by parameter count, so a send reaches only handlers whose count
        // equals args.Length.
        if (!d.TryGetValue(invoke.paramLength, out fs))
        {
            fs = new List<FastMethodInvoker>();
            d.Add(invoke.paramLength, fs);
        }
        // There is no duplicate check: registering twice means the handler is invoked twice.
        fs.Add(invoke);
    }

    public static void UnRegNotifyEvent(string key, FastMethodInvoker invoke)
    {
        IDictionary<int, List<FastMethodInvoker>> d = null;
        if (addNotifyMethod.TryGetValue(key, out d))
        {
            List<FastMethodInvoker> fs = null;
            if (d.TryGetValue(invoke.paramLength, out fs))
            {
                // Removes every entry with the same flag, not just this instance.
                fs.RemoveAll(r => r.flag == invoke.flag);
            }
        }
    }

    public static void SendNotifyEvent(Enum arg, Enum multiTargetMark, params object[] args)
    {
        IDictionary<int, List<FastMethodInvoker>> d = null;
        // The key is the enum type name followed directly by the member name. It must match
        // RegEnum as registered.
        if (addNotifyMethod.TryGetValue(arg.GetType().ToString() + Enum.GetName(arg.GetType(), arg), out d))
        {
            List<FastMethodInvoker> fs = null;
            if (d.TryGetValue(args.Length, out fs))
            {
                // Iterates over a copy so handlers can register or unregister during the send.
                List<FastMethodInvoker> invokeList = fs.GetRange(0, fs.Count);
                foreach (FastMethodInvoker invoke in invokeList)
                {
                    // A null mark reaches all handlers. Otherwise the attribute's mark must match
                    // the same type-plus-name string.
                    if (multiTargetMark == null || invoke.attribute.multiTargetMark == multiTargetMark.GetType().ToString() + Enum.GetName(multiTargetMark.GetType(), multiTargetMark))
                    {
                        // A handler whose Invoke returns false is unregistered after the loop.
                        if (!invoke.Invoke(args))
                            destroyMethods.Add(invoke);
                    }
                }
                if (destroyMethods.Count > 0)
                {
                    foreach (FastMethodInvoker invoke in destroyMethods)
                    {
                        UnRegNotifyEvent(invoke.attributeName, invoke);
                    }
                    destroyMethods.Clear();
                }
            }
        }
    }
}
