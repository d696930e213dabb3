using System;

/// <summary>
/// RPCAttribute  --战斗世界内发送
/// 因为战斗世界rpc 直接通过反射技术完成，会出现用静态类直接发送
/// 通过特性修饰换可用变量进行调用
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class RPCBattleAttribute : Attribute
{
    /// <summary>
    /// A marker with no data; only its presence on a method matters.
    /// </summary>
    public RPCBattleAttribute()
    { 
    }
}

/// <summary>
/// RPCClientAttribute --ui界面，通过ui对象调用
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class RPCClientAttribute : Attribute
{
    /// <summary>
    /// A marker with no data; only its presence on a method matters.
    /// </summary>
    public RPCClientAttribute()
    {
    }
}
