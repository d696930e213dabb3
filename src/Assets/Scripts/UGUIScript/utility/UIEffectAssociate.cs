using UnityEngine;

/// <summary>
/// 效果关联: 打开关联的子控件把按下/悬停交给它, 由它按 key 让相关的控件一起播放
/// </summary>
public abstract class UIEffectAssociate : MonoBehaviour
{
    public abstract void PlayNow(string key, object arg, PLAY_TYPE type);
}
