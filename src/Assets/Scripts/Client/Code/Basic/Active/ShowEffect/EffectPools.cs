/*
 * Plays effect animations one at a time. Awake registers each IEffect under the first child by its
 * type. The queued Play starts one effect and queues the rest, and each effect's finish callback
 * starts the next queued one or, when the queue is empty, clears the busy flag. After this
 * component is destroyed, Play only queues and creates a WaitBattleToHome poller, which restarts
 * the chain once a new EffectPools wakes. All state is static, so it outlives the scene object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EffectPools : MonoBehaviour
{
    internal static WaitBattleToHome waitInstance;
	
    /// <summary>
    /// One effect per type; Add throws if two children report the same type.
    /// </summary>
    static Dictionary<EffectEnum.ParticleSystemType, IEffect> effectCache = new Dictionary<EffectEnum.ParticleSystemType, IEffect>();

    /// <summary>
    /// 待处理动画队列
    /// </summary>
    internal static SafeQueue<EffectCacheList> waitList = new SafeQueue<EffectCacheList>();

    /// <summary>
    /// True while an effect started by the queued Play is running.
    /// </summary>
    public static bool isPlayEffect = false;

    /// <summary>
    /// True from this object's destruction until the next Awake.
    /// </summary>
    internal static bool isDestroy = false;
    void Awake()
    {
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            IEffect effect = transform.GetChild(0).GetChild(i).GetComponent<IEffect>();
            effectCache.Add(effect.GetEffectType(), effect);
        }

        // The effect container is activated only after registration.
        transform.GetChild(0).gameObject.SetActive(true);
        isDestroy = false;
    }

    void OnDestroy()
    {
        isDestroy = true;
        isPlayEffect = false;
        effectCache.Clear();
        waitList.Clear();
        DestroyWaitToHomeObject();
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="type"></param>
    /// <param name="playOK"></param>
    public static void Play(Action<IEffect> doAction, IEffect.EffectStatus playOK, EffectEnum.ParticleSystemType type, Func<bool> waitPlayDelegate = null)
    {
        if (isDestroy)
        {
            // While destroyed, every request is queued, because setting the busy flag sends it to
            // the else branch.
            isPlayEffect = true;
        }
        if (!isPlayEffect)
        {
            isPlayEffect = true;
            _PlayNow(doAction,playOK,type,waitPlayDelegate);
        }
        else
        {
            waitList.Enqueue(new EffectCacheList() { doAction = doAction, playOK = playOK, type = type ,waitPlayDelegate = waitPlayDelegate});
        }

        if (isDestroy)
        {
            WaitBattleToHome();
        }
    }

    /// <summary>
    /// Plays at once, bypassing the queue and the busy flag; the type must be registered.
    /// </summary>
    public static void Play(EffectEnum.ParticleSystemType type,IEffect.EffectStatus playOK)
    {
        effectCache[type].Play(null,playOK,null);
    }

    internal static void _PlayNow(Action<IEffect> doAction, IEffect.EffectStatus playOK, EffectEnum.ParticleSystemType type, Func<bool> waitPlayDelegate)
    {
        effectCache[type].Play(doAction
            , () =>
            {
                if (playOK != null)
                {
                    playOK();
                }
                // The next queued request starts from inside this one's finish callback, so the
                // busy flag stays set until the whole queue has played.
                if (!waitList.IsEmpty())
                {
                    var item = waitList.Dequeue();
                    _PlayNow(item.doAction, item.playOK, item.type, item.waitPlayDelegate);
                }
                else
                {
                    isPlayEffect = false;
                    // With nothing left, any remaining poller is removed.
                    DestroyWaitToHomeObject();
                }                
            }, waitPlayDelegate
            );       
    }

    static void WaitBattleToHome()
    {        
        if (null == waitInstance)
        {
            waitInstance = new GameObject("WaitBattleToHome").AddComponent<WaitBattleToHome>();

        }
    }

    static void DestroyWaitToHomeObject()
    {
        if (null != waitInstance)
        {
            NGUITools.Destroy(waitInstance.gameObject);
            waitInstance = null;
        }
    }
}

public class EffectCacheList
{
    public EffectEnum.ParticleSystemType type;
    public Action<IEffect> doAction;
    public IEffect.EffectStatus playOK;
    public Func<bool> waitPlayDelegate;
}
