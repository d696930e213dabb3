/*
 * Routes server-pushed calls to static methods marked [RPCClient]. LoadAllClientRpc scans the
 * attribute's assembly and every loaded assembly that references it, and indexes the marked
 * methods by name. Dispatch queues each incoming call for the main thread. There, Invoke looks the
 * name up, converts every argument to its parameter type and calls the method. The name table is
 * locked for both the rebuild and each lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 服务器推送的调用：按方法名找到 [RPCClient] 静态方法，转到主线程执行
/// </summary>
public static class LoadAllCustomRPC
{
    private static readonly Dictionary<string, MethodInfo> clientRpcs = new Dictionary<string, MethodInfo>();

    public static void LoadAllClientRpc()
    {
        Assembly own = typeof(RPCClientAttribute).Assembly;
        Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            // Assemblies that neither are the attribute's own nor reference it by name cannot hold
            // marked methods, so they are skipped.
            if (assembly != own && !References(assembly, own))
            {
                continue;
            }
            foreach (Type type in GetTypes(assembly))
            {
                // DeclaredOnly means each type yields only the static methods it declares itself,
                // so inherited statics are not listed again under subclasses.
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.IsDefined(typeof(RPCClientAttribute), false))
                    {
                        // Methods are keyed by name alone. When two marked methods or overloads
                        // share a name, the one found later wins.
                        found[method.Name] = method;
                    }
                }
            }
        }
        // The scan fills a local map first, then the shared table is replaced in one locked step,
        // so a lookup never sees it half-filled.
        lock (clientRpcs)
        {
            clientRpcs.Clear();
            foreach (KeyValuePair<string, MethodInfo> pair in found)
            {
                clientRpcs.Add(pair.Key, pair.Value);
            }
        }
    }

    // 战斗内的调用由 Netbase 到达时按名字在对象上查找，这里无需登记
    public static void LoadAllBattleRpc()
    {
    }

    /// <summary>
    /// 收线程调用：放入 CoroutineDelegate 的主线程队列
    /// </summary>
    public static void Dispatch(string name, object[] args)
    {
        // Returns at once. Lookup, conversion and invocation happen later, when the main thread
        // drains the queue.
        CoroutineDelegate.SwitchToMainThread(() => Invoke(name, args));
    }

    private static void Invoke(string name, object[] args)
    {
        MethodInfo method;
        lock (clientRpcs)
        {
            clientRpcs.TryGetValue(name, out method);
        }
        // An unknown name is logged and the call dropped.
        if (method == null)
        {
            Debug.LogWarning("LoadAllCustomRPC: no [RPCClient] method " + name);
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        // The argument count must match exactly. Optional parameters are not filled in.
        if (parameters.Length != args.Length)
        {
            Debug.LogWarning("LoadAllCustomRPC: " + name + " takes " + parameters.Length + " arguments, got " + args.Length);
            return;
        }
        try
        {
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                // Each argument is converted culture-independently. A long 5 becomes int 5, and
                // the string "3" becomes int 3. A value that cannot convert throws, and the catch
                // below logs it.
                values[i] = Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
            }
            method.Invoke(null, values);
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps the method's own exception, so the inner one is logged to show the
            // real cause.
            Debug.LogException(e.InnerException);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private static bool References(Assembly assembly, Assembly own)
    {
        string ownName = own.GetName().Name;
        foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
        {
            if (reference.Name == ownName)
            {
                return true;
            }
        }
        return false;
    }

    private static Type[] GetTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            // If some types fail to load, the ones that did load are still scanned.
            return Array.FindAll(e.Types, t => t != null);
        }
    }
}
