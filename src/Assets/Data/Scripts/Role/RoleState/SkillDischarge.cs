/*
 * Times a channelled skill. StartDischarge fires the discharge callback at time 0, Update fires it
 * again at each multiple of perTime below dischargeTime, and completion fires once elapsed time
 * reaches dischargeTime. OnMove can cut the channel short with the break-out callback.
 * m_Discharging marks a running channel, while m_CanDischarge can also be held false from outside
 * through SetState to block new starts.
 */
using UnityEngine;

/// <summary>
/// 技能持续释放 (引导): 开始时释放一次, 之后每 perTime 秒释放一次, dischargeTime 秒后完成; 设为移动打断时, 移动会中断释放.
/// </summary>
public class SkillDischarge : MonoBehaviour
{
    private bool m_CanDischarge = true;  //false: 技能正在释放 (引导中或等待服务器)
    private bool m_Discharging = false;
    private bool m_BreakOnMove = false;
    private float m_DischargeTime = 0f;
    private float m_PerTime = 0f;
    private float m_NextTime = 0f;
    private float m_Elapsed = 0f;
    private DischargeBreakOutEvent m_BreakOutEvent;
    private DischargeEvent m_DischargeEvent;
    private DischargeCompleteEvent m_CompleteEvent;

    public bool CanDischarge()
    {
        // Both flags must allow a start, so SetState(false) blocks new discharges even when
        // nothing is running.
        return m_CanDischarge && !m_Discharging;
    }

    public void SetState(bool canDischarge)
    {
        m_CanDischarge = canDischarge;
        if (canDischarge)
        {
            m_Discharging = false;
        }
    }

    /// <summary>
    /// 开始释放, 正在释放时返回 false. 释放时间不会被改变, changeEvent 不会被调用
    /// </summary>
    public bool StartDischarge(float dischargeTime, float perTime, bool breakOnMove, StartDischargeEvent startEvent,
        ChangeDischargeTimeEvent changeEvent, DischargeBreakOutEvent breakOutEvent, DischargeEvent dischargeEvent,
        DischargeCompleteEvent completeEvent)
    {
        if (!CanDischarge())
        {
            return false;
        }
        m_CanDischarge = false;
        m_Discharging = true;
        m_BreakOnMove = breakOnMove;
        m_DischargeTime = dischargeTime;
        m_PerTime = perTime;
        m_Elapsed = 0f;
        // With perTime 0.5 the first repeat tick is due at 0.5. With perTime 0 or less no repeat
        // ticks happen, because the Update loop requires m_PerTime > 0.
        m_NextTime = perTime > 0 ? perTime : dischargeTime;
        m_BreakOutEvent = breakOutEvent;
        m_DischargeEvent = dischargeEvent;
        m_CompleteEvent = completeEvent;
        if (startEvent != null)
        {
            startEvent(dischargeTime);
        }
        // m_Discharging is rechecked because startEvent may already have ended the discharge
        // through OnMove or SetState(true).
        if (m_Discharging && m_DischargeEvent != null)
        {
            m_DischargeEvent(0f);
        }
        // A zero or negative duration completes inside this call, right after the tick at 0.
        if (m_Discharging && dischargeTime <= 0)
        {
            Complete();
        }
        return true;
    }

    void Update()
    {
        if (!m_Discharging)
        {
            return;
        }
        m_Elapsed += Time.deltaTime;
        // The loop catches up on ticks missed in a long frame. With perTime 0.5, dischargeTime 2
        // and a single 1.2 s frame, ticks fire at 0.5 and 1.0. Ticks at or past dischargeTime are
        // skipped, so the last one is 1.5.
        while (m_Discharging && m_PerTime > 0 && m_NextTime < m_DischargeTime && m_Elapsed >= m_NextTime)
        {
            float t = m_NextTime;
            m_NextTime += m_PerTime;
            if (m_DischargeEvent != null)
            {
                m_DischargeEvent(t);
            }
        }
        // Completion runs after any ticks due in the same frame, with no tick at dischargeTime
        // itself.
        if (m_Discharging && m_Elapsed >= m_DischargeTime)
        {
            Complete();
        }
    }

    void Complete()
    {
        // The flags are cleared before the callback, so the completion handler can start a new
        // discharge at once.
        m_Discharging = false;
        m_CanDischarge = true;
        if (m_CompleteEvent != null)
        {
            m_CompleteEvent();
        }
    }

    //移动时打断释放, 回调已释放的时间
    public void OnMove()
    {
        // Has no effect unless the discharge is running and was started with breakOnMove. The
        // completion callback is not called on a break.
        if (m_Discharging && m_BreakOnMove)
        {
            m_Discharging = false;
            m_CanDischarge = true;
            if (m_BreakOutEvent != null)
            {
                m_BreakOutEvent(m_Elapsed);
            }
        }
    }
}
