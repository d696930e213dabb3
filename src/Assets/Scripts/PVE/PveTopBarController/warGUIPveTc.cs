/*
 * Top bar for PVE copies. It shows the defence schedule with guard health and VIP level, the
 * crystal count with an animated count-up, and a return button that opens the exit/settings panel.
 * Awake reads the VIP level and wires up the button. Start then fills the schedule from
 * warGUIcentre and shows the local player's current crystals.
 */
using UnityEngine;

/// <summary>
/// 副本进程风格UI
/// </summary>
public class warGUIPveTc : warGUI
{
    static warGUIPveTc inst;
    public schedule m_defendSchedule;
    /// <summary>
    /// 石头数量
    /// </summary>
    public UILabel m_moneyValue;

    /// <summary>
    /// 石头 UI 动画
    /// </summary>
    public GameObject m_shakeObj;

    /// <summary>
    /// 当前波数
    /// </summary>
    public UILabel m_nowWave;

    /// <summary>
    /// UI 上总波数
    /// </summary>
    public UILabel m_allWave;
    /// <summary>
    /// 退出按钮功能
    /// </summary>
    public warGUIIcon _returnbutton;

	/// <summary>
	/// Holds the last count shown, which is the starting point of the next count-up tween.
	/// </summary>
	private int m_IntMoneyValue = 0;
    public int roleVipInfor = 0;

    public static warGUIPveTc Instance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
        setroleVipInf();
        if (_returnbutton != null && _returnbutton.gameObject != null)
        {
            // The button has two press handlers and one click handler. Pressing shows the
            // highlight and tells both joysticks that another button is held. Clicking hides the
            // highlight and opens the system set panel.
            UIEventListener.Get(_returnbutton.gameObject).onPress += ButtonEf;
            UIEventListener.Get(_returnbutton.gameObject).onClick += returnlobby;
			UIEventListener.Get(_returnbutton.gameObject).onPress += PressReturnlobby;	
        }

    }

    private void PressReturnlobby(GameObject go, bool isPress)
    {
        if (isPress)
        {
            warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(true);
            warGUIInPut.Instance.m_JoystickRight.SetOtherButton(true);
        }
        else
        {
            warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(false);
            warGUIInPut.Instance.m_JoystickRight.SetOtherButton(false);
        }

    }


    void Start()
    {
        // Needs warGUIcentre.Instance and the schedule to be assigned. Start runs after the Awake
        // of every object in the scene, so the singletons set in Awake are ready here.
        inst.m_defendSchedule.SetGuardHPProgress(warGUIcentre.Instance. _watchmenHpCurValue, roleVipInfor, warGUIcentre.Instance._watchmenHpMaxValue);
        if (SpawnPlayerInGroup.Instance && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null)
        {
            int NowC = (int)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().CrystalCur;
            UpDateInf(NowC);
        }
    }

    /// <summary>
    /// 获取玩家vip信息
    /// </summary>
    public void setroleVipInf()
    {
        if (SpawnPlayerInGroup.Instance)
        {
            PlayerInfo Info = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if (Info != null)
            {
                roleVipInfor = Info.m_VIPLvl;
            }
        }

    }

    public void ButtonEf(GameObject obj, bool bol)
    {
        warGUIIcon ib = obj.GetComponent<warGUIIcon>();
        ib.coolElement.gameObject.SetActive(true);
    }

    public void returnlobby(GameObject obj)
    {
        _returnbutton.coolElement.gameObject.SetActive(false);

        warGUIStarting.Instance._switchWarSystemSet(true);
    }

    //刷新石头数量
    public void UpDateInf(int moneyValue)
    {
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE)
        {
            if (m_shakeObj)
            {
                m_shakeObj.animation.Play();
            }
			
			if (m_moneyValue)
            {
                // In PVE only, the label counts up from the previous value to the new one over 0.5
                // s, for example 120 to 150. It then stores 150 for the next call, and the label
                // text is also set to the final value.
                TweenerNumber.Begin(m_moneyValue.gameObject,0.5f,m_IntMoneyValue,moneyValue);
                m_IntMoneyValue = moneyValue;
                m_moneyValue.text = moneyValue.ToString();
            }
        }
        else
        {
            if (m_shakeObj)
            {
                // Outside PVE the crystal animation object is hidden and the count is not updated.
                m_shakeObj.SetActive(false);
            }
        }
    }
}
