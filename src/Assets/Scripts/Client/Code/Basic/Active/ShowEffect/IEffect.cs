using System;

// 特效基类：EffectPools 按类型缓存并依次播放
public abstract class IEffect : UWindowNode
{
    public delegate void EffectStatus();

    public abstract EffectEnum.ParticleSystemType GetEffectType();

    /// <summary>
    /// doAction 在播放前填充特效数据，播放完成回调 playOK；waitPlayDelegate 返回 true 前不播放
    /// </summary>
    public abstract void Play(Action<IEffect> doAction, EffectStatus playOK, Func<bool> waitPlayDelegate);

    /// <summary>
    /// 大厅空闲（未在载入主界面、未播放窗口动画）时才播放
    /// </summary>
    public static bool LobbyPlayWaitCheck()
    {
        return !LoadLinkModel.loadMainUI && !UWindow.isPlayEffect && !LoadLinkModel.noMainUI;
    }
}
