/*
 * Plays an effect by storing its finish callback, running doAction on it and activating its
 * object. When a wait condition is given and is still false, the play is handed to
 * CoroutineDelegate.Coroutine with that condition. PlayFinished deactivates the object and runs
 * the stored callback.
 */
using System;

// 可播放的特效：播放时激活节点，子类播完调用 PlayFinished
public abstract class PlayEffect : IEffect
{
    public EffectEnum.ParticleSystemType effectType;

    public EffectStatus EffectOK;

    public override EffectEnum.ParticleSystemType GetEffectType()
    {
        return effectType;
    }

    public override void Play(Action<IEffect> doAction, EffectStatus playOK, Func<bool> waitPlayDelegate)
    {
        if (waitPlayDelegate != null && !waitPlayDelegate())
        {
            CoroutineDelegate.Coroutine(() => waitPlayDelegate(), () => PlayNow(doAction, playOK));
            return;
        }
        PlayNow(doAction, playOK);
    }

    private void PlayNow(Action<IEffect> doAction, EffectStatus playOK)
    {
        EffectOK = playOK;
        if (doAction != null)
            doAction(this);
        gameObject.SetActive(true);
    }

    protected void PlayFinished()
    {
        gameObject.SetActive(false);
        EffectStatus ok = EffectOK;
        // Cleared before the call, so the callback can start a new play without its callback being
        // wiped.
        EffectOK = null;
        if (ok != null)
            ok();
    }
}
