/*
 * Holds the client's settings in one shared instance and loads them from a comma-separated string.
 * StringSplit either falls back to defaults or parses ten fixed fields, then SetSetDatas copies
 * them to SetUpModel, refreshes its buttons and raises the sound-volume event. Listeners receive
 * the sound-effect volume and the focus flag once when they subscribe. They are called again when
 * settings are applied, defaults are restored or focus changes.
 */
using UnityEngine;

public class SetUpHelper
{
    /// <summary>
    /// val is the sound-effect volume and focus is the current focus flag.
    /// </summary>
    public delegate void EventSoundVolumeChanged(float val, bool focus);

    private event EventSoundVolumeChanged OnSoundVolumeChanged = null;

    private static SetUpHelper inst = new SetUpHelper();
    public static SetUpHelper Instance
    {
        get
        {
            return inst;
        }
    }

    /// <summary>
    /// 窗口模式
    /// </summary>
    private bool m_IsWindowMode = false;

    /// <summary>
    /// 屏蔽信息
    /// </summary>
    private bool m_ShieldInformation = false;

    /// <summary>
    /// 拒绝组队邀请
    /// </summary>
    private bool m_RefuseInvitation = false;

    /// <summary>
    /// 是否真全屏
    /// </summary>
    private bool m_RealFullScreen = false;
    public int m_FullCont = 0;

    /// <summary>
    /// 游戏画质
    /// </summary>
    private bool m_IsHighGameQuality = true;

    /// <summary>
    /// 鼠标灵敏度
    /// </summary>
    private float m_MouseSensitive = 1.0f;

    /// <summary>
    /// 背景音效
    /// </summary>
    private float m_BgMusic = 0.5f;

    /// <summary>
    /// 游戏音效
    /// </summary>
    private float m_SoundEffect = 0.5f;

    /// <summary>
    /// 添加好友
    /// </summary>
    private bool m_AddFriend = true;

    /// <summary>
    /// 查看玩家信息
    /// </summary>
    private bool m_LookUserInfo = true;

    /// <summary>
    /// Sent to volume listeners together with the volume; SetFocusValue updates it.
    /// </summary>
    public bool m_FocusValue = true;

    /// <summary>
    /// 服务器保存的设置字符串
    /// </summary>
    public string savedSetting;

    /// <summary>
    /// 添加游戏音效变更事件
    /// </summary>
    public void AddEventSoundVolumeChanged(EventSoundVolumeChanged onEvent)
    {
        // The new handler is called once right away so it starts with the current volume; a null
        // handler throws here.
        onEvent(m_SoundEffect, this.m_FocusValue);
        OnSoundVolumeChanged += onEvent;
    }

    /// <summary>
    /// 移除游戏音效变更事件
    /// </summary>
    public void DecEventSoundVolumeChanged(EventSoundVolumeChanged onEvent)
    {
        // Removing a handler that was never added does nothing.
        OnSoundVolumeChanged -= onEvent;
    }

    /// <summary>
    /// 真全屏
    /// </summary>
    public bool RealFullScreen
    {
        get { return m_RealFullScreen; }
        set { m_RealFullScreen = value; }
    }

    /// <summary>
    /// 窗口模式
    /// </summary>
    public bool WindowMode
    {
        get { return m_IsWindowMode; }
        set { m_IsWindowMode = value; }
    }

    /// <summary>
    /// 游戏画质
    /// </summary>
    public bool GameQuality
    {
        get { return m_IsHighGameQuality; }
        set { m_IsHighGameQuality = value; }
    }

    /// <summary>
    /// 鼠标灵敏度
    /// </summary>
    public float MouseSensitiveValue
    {
        get { return m_MouseSensitive; }
        set { m_MouseSensitive = value; }
    }

    /// <summary>
    /// 背景音乐 
    /// </summary>
    public float BgMusicValue
    {
        get { return m_BgMusic; }
        set { m_BgMusic = value; }
    }

    /// <summary>
    /// 游戏音效
    /// </summary>
    public float SoundEffectValue
    {
        get { return m_SoundEffect; }
        set { m_SoundEffect = value; }
    }

    /// <summary>
    /// 添加好友
    /// </summary>
    public bool AddFriend
    {
        get { return m_AddFriend; }
        set { m_AddFriend = value; }
    }

    /// <summary>
    /// 查看玩家信息
    /// </summary>
    public bool LookUserInfo
    {
        get { return m_LookUserInfo; }
        set { m_LookUserInfo = value; }
    }

    /// <summary>
    /// 屏蔽信息
    /// </summary>
    public bool ShieldInfomation
    {
        get { return m_ShieldInformation; }
        set { m_ShieldInformation = value; }
    }

    /// <summary>
    /// 拒绝组队
    /// </summary>
    public bool RefuseInvitation
    {
        get { return m_RefuseInvitation; }
        set { m_RefuseInvitation = value; }
    }

    /// <summary>
    /// 解析逗号分隔的设置字符串
    /// </summary>
    public void StringSplit(string set)
    {
        // This path restores defaults but does not call SetSetDatas, so SetUpModel is not updated
        // from here.
        if (string.IsNullOrEmpty(set))
        {
            SetInitData();
            return;
        }

        // Expects at least ten entries in fixed order; fewer throws IndexOutOfRangeException and
        // non-numeric text throws FormatException, parsed with the current culture.
        string[] values = set.Split(',');

        // Inverted: 1 means not window mode, and any other value means window mode.
        m_IsWindowMode = int.Parse(values[0]) == 1 ? false : true;
        m_IsHighGameQuality = int.Parse(values[1]) == 1 ? true : false;
        m_BgMusic = float.Parse(values[2]);
        m_SoundEffect = float.Parse(values[3]);
        // The stored value is five times the saved one, so "0.2" becomes 1.0.
        m_MouseSensitive = float.Parse(values[4]) * 5;
        m_AddFriend = int.Parse(values[5]) == 1 ? true : false;
        m_LookUserInfo = int.Parse(values[6]) == 1 ? true : false;
        m_ShieldInformation = int.Parse(values[7]) == 1 ? true : false;
        m_RefuseInvitation = int.Parse(values[8]) == 1 ? true : false;
        m_RealFullScreen = int.Parse(values[9]) == 1 ? true : false;
        SetSetDatas();
    }

    /// <summary>
    /// 应用设置数据
    /// </summary>
    public void SetSetDatas()
    {
        // Model values are set before the button refresh, and listeners are notified last.
        GetCacheValue();
        SetBtnsVisible();
        if (OnSoundVolumeChanged != null) 
            OnSoundVolumeChanged(m_SoundEffect, this.m_FocusValue);
    }

    /// <summary>
    /// 将当前设置同步到设置模型
    /// </summary>
    public void GetCacheValue()
    {
        SetUpModel.Instance.SetValue(m_BgMusic, m_SoundEffect, m_AddFriend, m_LookUserInfo,
            m_ShieldInformation, m_RefuseInvitation, m_IsWindowMode, m_IsHighGameQuality,
            m_MouseSensitive);
    }

    /// <summary>
    /// 设置默认值
    /// </summary>
    public void SetInitData()
    {
        m_BgMusic = 0.5f;
        m_SoundEffect = 0.5f;
        m_AddFriend = true;
        m_LookUserInfo = true;
        m_ShieldInformation = false;
        m_RefuseInvitation = false;
        m_IsWindowMode = false;
        m_IsHighGameQuality = true;
        m_MouseSensitive = 1.0f;
        // m_RealFullScreen keeps its current value when defaults are restored.
        if (OnSoundVolumeChanged != null) OnSoundVolumeChanged(m_SoundEffect, this.m_FocusValue);
    }

    public void SetFocusValue(bool f)
    {
        m_FocusValue = f;
        // Listeners get the new flag with the unchanged sound-effect volume.
        if (OnSoundVolumeChanged != null) OnSoundVolumeChanged(m_SoundEffect, f);
    }

    /// <summary>
    /// 根据当前状态设置按钮是否可用
    /// </summary>
    public void SetBtnsVisible()
    {
        SetUpModel.Instance.BtnsVisible();
    }
}
