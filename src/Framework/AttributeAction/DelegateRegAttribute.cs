/*
 * Method attributes that carry a string key built from an enum value: the enum type's ToString()
 * followed by the member name. DelegateRegAttribute also records when to bind (AWAKE or ON_ENABLE)
 * and marks ON_ENABLE bindings for unloading. MyAttribute builds the same kind of key through its
 * write-only MultiTargetMark setter.
 */
using UnityEngine;
using GameProtocol;
using System;




/// <summary>
/// 注册代码到代理类中
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class DelegateRegAttribute : MyAttribute
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="init">初始化方法类型</param>
    /// <param name="regEnum">进行绑定的enum类型</param>
    public DelegateRegAttribute(InitType init, object regEnum)
    {
        Init = init;
        MethodReturn = ReturnType.VOID;
        isUnload = init == InitType.ON_ENABLE;
        Type e = regEnum.GetType();
        // regEnum must be an enum value: null fails at GetType, and a non-enum type fails in
        // Enum.GetName.
        RegEnum = e.ToString() + Enum.GetName(e, regEnum);
    }

    public enum InitType
    {
        AWAKE, ON_ENABLE
    }

    public enum ReturnType
    {
        VOID, RETURN
    }

    public InitType Init
    { get; set; }

    public ReturnType MethodReturn
    { get; set; }

    public bool isUnload
    {
        get;
        set;
    }

    /// <summary>
    /// 绑定的枚举类型
    /// </summary>
    public string RegEnum
    {
        get;
        set;
    }
}


public abstract class MyAttribute : Attribute
{
    protected MyAttribute() { }

    public string _enumString
    {
        get;
        set;
    }
    public Enum MultiTargetMark
    {
        set
        {
            if (value != null)
            {
                _enumString = value.GetType().ToString() + Enum.GetName(value.GetType(), value);
            }
        }
    }

    public string multiTargetMark
    {
        get { 
            return _enumString; 
        }
    }
}
