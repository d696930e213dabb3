/*
 * Drives the overhead plate of a role: name label, enemy marker, HP and MP fill bars, VIP icons
 * and the first-kill and first-death badges. SetRoleTarget compares the role's camp with the local
 * player's camp to pick the name label and colours, and hides the name, marker, frame and bars for
 * the local player's own role. When m_DecSecSet is positive, UpdateBlood and UpdateMagic only
 * record a target and an acceleration, and Update then moves each bar's fill toward its target
 * frame by frame. Update also fades the bars out once the m_ShowTickLong countdown ends, unless
 * the role is selected.
 */
using UnityEngine;

public class StaticTextEffect : NummberEffect {
    public UILabel PlayerName;       //显示玩家昵称
    public UILabel PlayerNameRed;    //显示玩家昵称
    public Transform m_EnEmy;        //邪恶的无敌之眼 
    public UISlicedSprite OutLine;   //外框
    public UIFilledSprite UFSB;      // 血条
    public UIFilledSprite UFSM;      // 蓝条
    public GameObject[] VipImgTeam;    //显示VIPLevel
    public GameObject vipBg; 
    /// <summary>
    /// Seconds the bars stay visible after a value update; 0 or less switches off the fade logic in
    /// Update entirely.
    /// </summary>
    public float m_ShowTickLong = 0f;      // 显示条计时
    /// <summary>
    /// Countdown reset to m_ShowTickLong by each HP or MP change and drained in Update.
    /// </summary>
    private float m_ShowTickCur = 0f;
    /// <summary>
    /// Length of the fade at the tail of the countdown: once the remaining time drops below it,
    /// alpha is remaining divided by m_HideSpd.
    /// </summary>
    public float m_HideSpd = 1f;        // 显示条隐藏速度
    /// <summary>
    /// -1 means no value yet; UpdateBlood treats a negative current value as unset and starts the
    /// bar from max.
    /// </summary>
    private float m_RedTarget = -1f;     // 刷新目标
    private float m_BlueTarget = -1f;
    private float m_RedCur = -1f;        // 当前显示数字
    private float m_BlueCur = -1f;
    private float m_RedMax;              // 最大数字
    private float m_BlueMax;
    private float m_RedDecCur = 0f;      // 当前衰减计时
    private float m_BlueDecCur = 0f;
    /// <summary>
    /// Always negative; chosen so that motion starting from rest covers the whole gap in exactly
    /// m_DecSecSet seconds.
    /// </summary>
    private float m_RedDecAcceleration = 0f; // 减速度
    private float m_BlueDecAcceleration = 0f;
    /// <summary>
    /// Total distance reached by the previous frame, so each frame applies only the increment since
    /// then.
    /// </summary>
    private float m_RedDecLastS = 0f;    // 上一桢移动的距离
    private float m_BlueDecLastS = 0f;
    private bool m_IsDecRed = false;     // 是否衰减减少
    private bool m_IsDecBlue = false;
    /// <summary>
    /// Duration of the bar animation; 0 or less makes updates set the fill instantly.
    /// </summary>
    public float m_DecSecSet = 0.5f;    // 过渡衰减时间
    private PlayerCamp.playerCamp camp;// 阵营
    /// <summary>
    /// While true, Update keeps the bars fully opaque and pauses the countdown.
    /// </summary>
    private bool m_IsTarget = false;    // 是否系瞄准目标
    /// <summary>
    /// Lets Update skip reapplying alpha 1 on every frame once the bars are already opaque.
    /// </summary>
    private bool m_IsAlpha100 = true;   // 现在是否为满透显示
    
    public GameObject m_FirstBloodBuff;  //第一滴血
    public GameObject m_FirstDeadBuff;    //人生初体验

    public void SetRoleTarget(RoleAttributeBase role, string nickName ,float fontSize,  PlayerCamp.playerCamp campType)
	{		
		camp = campType;
        // When mineInfo is null neither name label is touched, and the role falls into the
        // friendly branch further down.
        PlayerInfo mineInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (mineInfo != null)
        {
            // Enemies show their name on PlayerNameRed and friends on PlayerName; the unused
            // label's component is disabled, not its GameObject.
            if (mineInfo.m_Camp != campType)
            {
                //! 设置用户名字
                if (PlayerNameRed)
                {
                    PlayerNameRed.text = nickName;
                }
                if (PlayerName)
                {
                    PlayerName.enabled = false;
                }
            }
            else
            {
                //! 设置用户名字
                if (PlayerName)
                {
                    PlayerName.text = nickName;
                }
                if (PlayerNameRed)
                {
                    PlayerNameRed.enabled = false;
                }
            }
        }
        // Value 1 selects the first-death badge and 0 the first-kill badge; badges of other roles
        // sit 80 units higher than on the local role, measured from the Top assist transform.
        if (role.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_ScoreRewardFirstDead))
        {            
            if (role.IsMine())
            {
                CreatFightBuff(1, role.assistTrans[(int)StaticData.TransPart.Top].localPosition.y);
            }
            else
            {
                CreatFightBuff(1, role.assistTrans[(int)StaticData.TransPart.Top].localPosition.y + 80);
            }
        }
        if (role.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_ScoreRewardFirstKill))
        {
            if (role.IsMine())
            {
                CreatFightBuff(0, role.assistTrans[(int)StaticData.TransPart.Top].localPosition.y);
            }
            else
            {
                CreatFightBuff(0, role.assistTrans[(int)StaticData.TransPart.Top].localPosition.y + 80);  
            }
        }
        if (role.IsMine())
        {
            // Any exception from hiding the plate is logged instead of aborting the rest of the
            // setup.
            try { ShowStaticTextEffect(false); }catch{ Debug.LogError("The StaticTextEffect components is not set!");  }
            // 不用找敌人          
        }
        else // 不是自己，找敌人的邪恶方式
        {
            if (mineInfo != null && mineInfo.m_Camp != campType)//寻找敌人
            {
                // Enemy bars always get the PC_Red colour, while the marker below is tinted by the
                // enemy's actual camp.
                SetBloodColor(PlayerCamp.playerCamp.PC_Red);
                if (m_EnEmy)
                {
                    m_EnEmy.gameObject.SetActive(true);
                    UIFilledSprite[] ufs = m_EnEmy.gameObject.GetComponentsInChildren<UIFilledSprite>();
                    // Red is the default for camps other than PC_Red and PC_Blue.
                    Color newColor = new Color(1f, 0f, 0f);
                    switch (campType)
                    {
                        case PlayerCamp.playerCamp.PC_Red:
                            newColor = new Color(1f, 0f, 0f);
                            break;
                        case PlayerCamp.playerCamp.PC_Blue:
                            newColor = new Color(0f, (108f / 255f), (1f));
                            break;
                    }
                    foreach (UIFilledSprite theUfs in ufs)
                    {
                        theUfs.color = newColor;
                    }
                }
            }
            else//寻找朋友
            {
                SetBloodColor(PlayerCamp.playerCamp.PC_Blue);
                if (m_EnEmy)
                {
                    m_EnEmy.gameObject.SetActive(false);
                }		
            }
        }
	}
    //血条颜色由阵营控制
    public void SetBloodColor(PlayerCamp.playerCamp campType)
    {
        // GetComponentsInChildren includes the root, so UFSB itself is tinted along with any child
        // sprites; camps other than red and blue get black.
        UIFilledSprite[] ufs = UFSB.gameObject.GetComponentsInChildren<UIFilledSprite>();
        Color newColor = new Color(0f, 0f, 0f);
        switch (campType)
        {
            case PlayerCamp.playerCamp.PC_Red:
                newColor = new Color(198f / 255f, 48f / 255f, 9 / 255f);
                break;
            case PlayerCamp.playerCamp.PC_Blue:
                newColor = new Color(140f / 255f, 198f / 255f, 10f / 255f);
                break;
        }
        foreach (UIFilledSprite theUfs in ufs)
        {
            theUfs.color = newColor;
        }
    }

    public void UpdateVIPLvl(RoleAttributeBase role,int viplvl)
    {

        // viplvl is 1-based, e.g. level 3 turns on VipImgTeam[2]; values outside 1 to Length are
        // ignored, and the local role never shows an icon.
        if (VipImgTeam != null && viplvl > 0 && viplvl <= VipImgTeam.Length)
        {
            try
            {
                if (!role.IsMine())
                {
                    VipImgTeam[viplvl - 1].SetActive(true);

                    if (vipBg)
                    {
                        vipBg.SetActive(true);
                    }

                }
            }
            catch{ Debug.LogWarning("Role vipLvl Err"+viplvl); }
        }
            
    }
	
    /// <summary>
    /// 更新目标HP条
    /// </summary>
    /// <param name="cur">HP当前值</param>
    /// <param name="max">HP最大值</param>
    public void UpdateBlood(float cur, float max)
    {
        // Updates are dropped while the bar is missing or inactive, so a hidden plate, such as the
        // local role's, keeps no HP state.
        if (null == UFSB || !UFSB.gameObject.activeSelf)
            return;

        if (0 < m_DecSecSet)
        {
            // On the first call m_RedCur is still -1, so the bar starts full; the same happens
            // when max shrinks below the displayed value.
            if (m_RedCur < 0 || m_RedCur > max)
            {
                m_RedCur = max;
            }
            m_RedTarget = cur;
            m_RedMax = max;

            // The target is clamped to 0..max, but the direction and distance below use the
            // unclamped cur; Update's clamp to the target still ends the motion exactly.
            if (m_RedTarget < 0)
            {
                m_RedTarget = 0;
            }
            if (m_RedTarget > max)
            {
                m_RedTarget = max;
            }

            // No change means nothing to animate, and the hide countdown is not restarted either.
            if (m_RedCur == cur)
            {
                return;
            }
            if (m_RedCur > cur)
            {
                m_IsDecRed = true;
            }
            else
            {
                m_IsDecRed = false;
            }

            float heightsMove = Mathf.Abs(m_RedCur - cur);

            // From s = a·t²/2: HP 100 to 60 with m_DecSecSet 0.5 gives a = -(2·40)/0.25 = -320,
            // and Update then moves 160·t², reaching 40 at t = 0.5.
            m_RedDecAcceleration = -(2 * heightsMove) / (m_DecSecSet * m_DecSecSet);
            // Resetting time and last distance makes each new update start its motion from rest at
            // the value currently shown.
            m_RedDecCur = 0f;
            m_RedDecLastS = 0f;
        }
        else
        {
            // Instant path: fill is cur/max, or 0 for negative cur or non-positive max, e.g. 30 of
            // 120 fills 0.25.
            m_RedCur = m_RedTarget = cur;
            if (cur >= 0 && max > 0)
                UFSB.fillAmount = cur / max;
            else
                UFSB.fillAmount = 0;
        }
        // Any real change restarts the visibility countdown, bringing faded bars back.
        m_ShowTickCur = m_ShowTickLong;
    }
    /// <summary>
    /// 更新目标MP条
    /// </summary>
    /// <param name="cur">MP当前值</param>
    /// <param name="max">MP最大值</param>
    public void UpdateMagic(float cur, float max)
    {
        // Same scheme as UpdateBlood, applied to the MP bar through the Blue fields.
        if (null == UFSM || !UFSM.gameObject.activeSelf)
            return;

        if (0 < m_DecSecSet)
        {
            if (m_BlueCur < 0 || m_BlueCur > max)
            {
                m_BlueCur = max;
            }
            m_BlueTarget = cur;
            m_BlueMax = max;

            if (m_BlueTarget < 0)
            {
                m_BlueTarget = 0;
            }
            if (m_BlueTarget > max)
            {
                m_BlueTarget = max;
            }

            if (m_BlueCur == cur)
            {
                return;
            }
            if (m_BlueCur > cur)
            {
                m_IsDecBlue = true;
            }
            else
            {
                m_IsDecBlue = false;
            }

            float heightsMove = Mathf.Abs(m_BlueCur - cur);

            m_BlueDecAcceleration = -(2 * heightsMove) / (m_DecSecSet * m_DecSecSet);
            m_BlueDecCur = 0f;
            m_BlueDecLastS = 0f;
        }
        else
        {
            m_BlueCur = m_BlueTarget = cur;
            if (cur >= 0 && max > 0)
                UFSM.fillAmount = cur / max;
            else
                UFSM.fillAmount = 0;
        }
        m_ShowTickCur = m_ShowTickLong;
    }
    public void OnSelectTarget( bool select )
    {
        m_IsTarget = select;
    }
    /// <summary>
    /// 设置StaticText透明度
    /// </summary>
    /// <param name="a">1为不透明</param>
    void SetAlpha( float a )
    {
        // Keeps each sprite's colour and replaces only alpha; the labels and marker are not faded.
        // Unlike the other methods it has no null checks, so all three sprites must be assigned
        // whenever fading is on.
        UFSB.color = new Color(UFSB.color.r, UFSB.color.g, UFSB.color.b, a);
        UFSM.color = new Color(UFSM.color.r, UFSM.color.g, UFSM.color.b, a);
        OutLine.color = new Color(OutLine.color.r, OutLine.color.g, OutLine.color.b, a);
    }
    void Update()
    {
        if (0 < m_ShowTickLong)
        {

            if ( !m_IsTarget)
            {
                // The countdown drains only while the role is not selected, and stops at 0.
                m_ShowTickCur -= Time.deltaTime;
                if (0 > m_ShowTickCur)
                {
                    m_ShowTickCur = 0;
                }

                // Example: m_HideSpd 1 with 0.4 s left gives alpha 0.4; at 0 the bars are fully
                // transparent.
                if (m_ShowTickCur < m_HideSpd && 0 < m_HideSpd)
                {
                    m_IsAlpha100 = false;
                    SetAlpha(m_ShowTickCur / m_HideSpd);
                }
                else if ( !m_IsAlpha100 )  // 如果不是处在满显示状态就强制归为满显示
                {
                    m_IsAlpha100 = true;
                    SetAlpha(1);
                }
            }
            else
            {
                // Selection forces full opacity but leaves the countdown untouched, so it resumes
                // from the same point once deselected.
                m_IsAlpha100 = true;
                SetAlpha(1);
            }
        }

        // m_RedMax > 0 guards the division; m_RedMax stays 0 until the animated path of
        // UpdateBlood has run.
        if (m_RedCur != m_RedTarget && m_RedMax > 0)
        {
            m_RedDecCur = m_RedDecCur + Time.deltaTime;

            // Total distance since the update, growing with t²; surPlusS is this frame's share of
            // it.
            float curS = -m_RedDecAcceleration * m_RedDecCur * m_RedDecCur / 2;
            float surPlusS = curS - m_RedDecLastS;
            m_RedDecLastS = curS;
            if (m_IsDecRed)
            {
                m_RedCur = m_RedCur - surPlusS;
                // Snapping to the target exactly makes the outer condition fail next frame, which
                // ends the animation.
                if (m_RedCur < m_RedTarget)
                {
                    m_RedCur = m_RedTarget;
                }
            }
            else
            {
                m_RedCur = m_RedCur + surPlusS;
                if (m_RedCur > m_RedTarget)
                {
                    m_RedCur = m_RedTarget;
                }
            }
            UFSB.fillAmount = m_RedCur / m_RedMax;
        }
        // Same motion for the MP bar, driven by its own timer and acceleration.
        if (m_BlueCur != m_BlueTarget && m_BlueMax > 0)
        {
            m_BlueDecCur = m_BlueDecCur + Time.deltaTime;

            float curS = -m_BlueDecAcceleration * m_BlueDecCur * m_BlueDecCur / 2;
            float surPlusS = curS - m_BlueDecLastS;
            m_BlueDecLastS = curS;
            if (m_IsDecBlue)
            {
                m_BlueCur = m_BlueCur - surPlusS;
                if (m_BlueCur < m_BlueTarget)
                {
                    m_BlueCur = m_BlueTarget;
                }
            }
            else
            {
                m_BlueCur = m_BlueCur + surPlusS;
                if (m_BlueCur > m_BlueTarget)
                {
                    m_BlueCur = m_BlueTarget;
                }
            }
            UFSM.fillAmount = m_BlueCur / m_BlueMax;
        }
    }
    void Awake()
    {
        // Every VIP icon starts hidden so UpdateVIPLvl only has to switch one on.
        if (VipImgTeam!= null && VipImgTeam.Length > 0)
        {
            foreach (GameObject role in VipImgTeam)
            {
                role.SetActive(false);
            }
        }
    }
    public void ChangeEnEmyIcon(int buffKindId)
    {
        // The marker is shown only when this role shares the local player's camp;
        // GetLocalPlayerInfo must not return null here.
        if (m_EnEmy&&camp==SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_Camp)
            m_EnEmy.gameObject.SetActive(true);
        if (m_EnEmy)
        {
			// The icon comes from list 1 keyed by the buff kind id; MakePixelPerfect resizes the
			// sprite to the new icon.
			m_EnEmy.GetComponent<UIFilledSprite>().spriteName = IconInfoHelper.GetIconList(1, buffKindId).iconName;
			m_EnEmy.GetComponent<UIFilledSprite>().MakePixelPerfect();
        }

    }

    /// <summary>
    /// 创建战斗人生初体验，首滴血
    /// </summary>
    public void CreatFightBuff(int value,float yPos)
    {
        // 0 shows the first-kill badge and 1 the first-death badge at height yPos; any other value
        // hides both.
        if (value == 0)//scoreRewardFirstKill
        {
            if (m_FirstBloodBuff)
            {
                m_FirstBloodBuff.SetActive(true);
                m_FirstBloodBuff.transform.localPosition = new Vector3(0, yPos, 0);
            }
        }
        else if (value == 1)//scoreRewardFirstDead
        {
            if (m_FirstDeadBuff)
            {
                m_FirstDeadBuff.SetActive(true);
                m_FirstDeadBuff.transform.localPosition = new Vector3(0, yPos, 0);
            }
        }
        else
        {
            if (m_FirstBloodBuff)
                m_FirstBloodBuff.SetActive(false);
            if (m_FirstDeadBuff)
                m_FirstDeadBuff.SetActive(false);
        }
    }

    public void ChangeEnEmyIcon(string iconname)
    {
		if (m_EnEmy) 
		{
			m_EnEmy.GetComponent<UIFilledSprite>().spriteName = iconname;
			m_EnEmy.GetComponent<UIFilledSprite>().MakePixelPerfect();
			// Unlike the int overload, a role in the local player's camp has its marker hidden
			// after the icon changes.
			if (camp == SpawnPlayerInGroup.Instance.GetLocalPlayerInfo ().m_Camp) 
			{
				m_EnEmy.gameObject.SetActive (false);
			}
		}
    }

    /// <summary>
    /// 据显示条的状态是否显示状态条
    /// </summary>
    public void ShowStaticTextEffect(bool show)
    {
        // PlayerNameRed and the two badges are left as they are.
        if(PlayerName)
        PlayerName.gameObject.SetActive(show);  //显示玩家昵称
        if(m_EnEmy)
        m_EnEmy.gameObject.SetActive(show);        //邪恶的无敌之眼 
        if(OutLine)
        OutLine.gameObject.SetActive(show);   //外框
        if (UFSB)
        UFSB.gameObject.SetActive(show);      // 血条
        if (UFSM)
        UFSM.gameObject.SetActive(show);      // 蓝条
    }
}
