/*
 * Wraps a method registered for an event together with its target, which is null for static
 * methods, its registration attribute, and a distinct number from a shared counter. Invoke skips
 * the call and returns false when the owner check is on and the owning GameObject has been
 * destroyed.
 */
using System.Reflection;
using UnityEngine;

// 事件中心登记的方法：保存目标与方法，按事件参数调用
public class FastMethodInvoker
{
    private static int nextFlag;

    public MyAttribute attribute;
    public string attributeName;
    public int paramLength;
    public int flag;

    private object target;
    private MethodInfo method;
    private GameObject owner;
    private bool checkOwner;

    public static FastMethodInvoker GetMethodInvoker(object target, MethodInfo method, DelegateRegAttribute attribute, bool isStatic, GameObject owner, bool checkOwner)
    {
        FastMethodInvoker invoker = new FastMethodInvoker();
        invoker.target = isStatic ? null : target;
        invoker.method = method;
        invoker.attribute = attribute;
        invoker.attributeName = attribute.RegEnum;
        invoker.paramLength = method.GetParameters().Length;
        invoker.flag = ++nextFlag;
        invoker.owner = owner;
        invoker.checkOwner = checkOwner;
        return invoker;
    }

    /// <summary>
    /// 调用方法；所属对象已销毁时返回 false，由事件中心注销
    /// </summary>
    public bool Invoke(object[] args)
    {
        if (checkOwner && owner == null)
            return false;
        // Exceptions from the method surface as thrown, not wrapped in TargetInvocationException.
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        return true;
    }
}
