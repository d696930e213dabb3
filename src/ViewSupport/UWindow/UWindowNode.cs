/*
 * Base for UI nodes whose lifecycle may be held back by an enclosing UWindow. It finds its own
 * non-public instance methods marked with DelegateRegAttribute and caches one invoker per RegEnum.
 * Invokers are registered with UWindowNotifyCenter in their AWAKE or ON_ENABLE phase. Disable
 * unregisters the isUnload ones and destroy unregisters all. A node with no UWindow initialises in
 * Awake; one under a window waits for AwakeNow, then for hasAwake and hasAnmition to clear before
 * OnEnableIt runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public abstract class UWindowNode : MonoBehaviour
{
    internal bool hasAnmition;
    internal bool hasUWindow;
    internal bool firstRun;
    internal bool hasAwake;
    private Dictionary<System.Type, string> cache = new Dictionary<System.Type, string>();
    /// <summary>
    /// Keyed by RegEnum, so two methods on one node with the same RegEnum make Dictionary.Add
    /// throw.
    /// </summary>
    private Dictionary<string, FastMethodInvoker> methodCache = new Dictionary<string, FastMethodInvoker>();

    /// <summary>
    /// Copied into each attribute's MultiTargetMark during the scan.
    /// </summary>
    public virtual System.Enum GetMark()
    {
        return null;
    }

    /// <summary>
    /// Sets whether ON_ENABLE delegates are registered before or after OnEnableIt.
    /// </summary>
    public virtual bool EnableAndRegDelegateFirst()
    {
        return true;
    }

    /// <summary>
    /// Returning true turns off scanning, registration and unregistration.
    /// </summary>
    public virtual bool DisableReflection()
    {
        return false;
    }

    public abstract void OnAwake();

    public abstract void OnEnableIt();

    public abstract void OnDisableIt();

    public virtual void OnDestroyIt()
    {
    }

    public virtual void OnInitBeforeOnAwake()
    {
    }

    public void ScanMethod()
    {
        ScanRegMethod();
    }

    public void AwakeNow()
    {
        OnRegDelegate(DelegateRegAttribute.InitType.AWAKE);
        OnAwake();
    }

    void Awake()
    {
        if (GetComponent<UWindow>())//有动画先不处理
        {
            hasAnmition = true;
        }
        else if (!hasAnmition && !hasUWindow)
        {
            ScanRegMethod();
            OnInitBeforeOnAwake();
            AwakeNow();
        }
    }

    void OnEnable()
    {
        if (firstRun)
            return;

        // When held back, enabling is retried every 0.05s until both flags are cleared.
        if (hasAwake || hasAnmition)
        {
            StartCoroutine(WaitOnEnable());
        }
        else
        {
            EnableDo();
        }
    }

    IEnumerator WaitOnEnable()
    {
        while (hasAwake || hasAnmition)
        {
            yield return new WaitForSeconds(0.05f);
        }
        EnableDo();
    }

    void EnableDo()
    {
        // A node that was deactivated while it waited does not run its enable work.
        if (gameObject.activeSelf)
        {
            if (EnableAndRegDelegateFirst())
            {
                OnRegDelegate(DelegateRegAttribute.InitType.ON_ENABLE);
                OnEnableIt();
            }
            else
            {
                OnEnableIt();
                OnRegDelegate(DelegateRegAttribute.InitType.ON_ENABLE);
            }
        }
    }

    void OnDisable()
    {
        if (firstRun)
            return;

        // Only a node that is itself deactivated drops isUnload delegates; when just a parent is
        // hidden, activeSelf stays true and they stay registered.
        if (!gameObject.activeSelf)
        {
            OnUnRegDelegate(false);
        }

        // While held by an animation, OnDisableIt and the OPEN_MASK_TIP notice are skipped.
        if (hasAnmition)
            return;

        OnDisableIt();
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, false);
    }

    public void OnDestroyNow()
    {
        OnUnRegDelegate(true);
        OnDestroyIt();
    }

    public void OnDestroy()
    {
        OnUnRegDelegate(true);
        // Emptying the cache lets a later ScanRegMethod scan again; OnDestroyNow keeps it.
        methodCache.Clear();
    }

    internal void ScanRegMethod()
    {
        // A non-empty cache means an earlier scan already ran, so the first scan wins. A class
        // with no marked methods scans again on each call.
        if (DisableReflection() || methodCache.Count > 0)
            return;

        // Public methods are not scanned, even when marked.
        BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance;
        MethodInfo[] methods = GetType().GetMethods(flag);
        //更具标记，找出处理注册事件的方法并转换成一个代理指向这些方法（通过OnRegDelegate调用委托抛出注册）
        foreach (MethodInfo method in methods)
        {
            DelegateRegAttribute[] attributes = method.GetCustomAttributes(typeof(DelegateRegAttribute), false) as DelegateRegAttribute[];
            if (attributes.Length > 0)
            {
                // Only the first attribute on a method is used.
                DelegateRegAttribute attribute = attributes[0];
                attribute.MultiTargetMark = GetMark();
                FastMethodInvoker invoker = FastMethodInvoker.GetMethodInvoker(this, method, attribute, false, gameObject, true);
                methodCache.Add(attribute.RegEnum, invoker);
            }
        }
    }

    internal void OnRegDelegate(DelegateRegAttribute.InitType type)
    {
        if (DisableReflection())
            return;

        foreach (FastMethodInvoker invoker in methodCache.Values)
        {
            DelegateRegAttribute attribute = invoker.attribute as DelegateRegAttribute;
            // Registers only the invokers whose phase matches the one passed in.
            if (attribute.Init == type)
                UWindowNotifyCenter.RegNotifyEvent(attribute.RegEnum, invoker);
        }
    }

    internal void OnUnRegDelegate(bool allUnReg)
    {
        if (DisableReflection() || methodCache.Count == 0)
            return;

        foreach (FastMethodInvoker invoker in methodCache.Values)
        {
            DelegateRegAttribute attribute = invoker.attribute as DelegateRegAttribute;
            if (allUnReg || attribute.isUnload)
                UWindowNotifyCenter.UnRegNotifyEvent(attribute.RegEnum, invoker);
        }
    }
}
