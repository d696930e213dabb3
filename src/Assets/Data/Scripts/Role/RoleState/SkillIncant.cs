/*
 * Times a cast. StartIncant begins counting, Update adds frame time until incantTime is reached
 * and then calls completion, and OnMove can cut the cast short with the break-out callback.
 * SetState holds m_CanIncant false from outside to block new casts, and SetState(true) clears a
 * running cast without any callback.
 */
using UnityEngine;

/// <summary>
/// 技能读条 (施法): 角色身上所有技能共用一个. StartIncant 开始计时, 到时回调完成; 设为移动打断时, 移动会中断读条.
/// </summary>
public class SkillIncant : MonoBehaviour
{
    private bool m_CanIncant = true;    //false: 技能正在进行 (读条中或等待服务器)
    private bool m_Incanting = false;
    private bool m_BreakOnMove = false;
    private float m_IncantTime = 0f;
    private float m_Elapsed = 0f;
    private IncantBreakOutEvent m_BreakOutEvent;
    private IncantCompleteEvent m_CompleteEvent;

    public bool CanIncant()
    {
        // Both flags must allow a start, so SetState(false) blocks new casts even when nothing is
        // running.
        return m_CanIncant && !m_Incanting;
    }

    public void SetState(bool canIncant)
    {
        m_CanIncant = canIncant;
        if (canIncant)
        {
            m_Incanting = false;
        }
    }

    /// <summary>
    /// 开始读条, 正在施法时返回 false. 读条时间不会被改变, changeEvent 不会被调用
    /// </summary>
    public bool StartIncant(float incantTime, bool breakOnMove, StartIncantEvent startEvent,
        ChangeIncantTimeEvent changeEvent, IncantBreakOutEvent breakOutEvent, IncantCompleteEvent completeEvent)
    {
        if (!CanIncant())
        {
            return false;
        }
        m_CanIncant = false;
        m_Incanting = true;
        m_BreakOnMove = breakOnMove;
        m_IncantTime = incantTime;
        m_Elapsed = 0f;
        m_BreakOutEvent = breakOutEvent;
        m_CompleteEvent = completeEvent;
        if (startEvent != null)
        {
            // The start callback always receives -1 as its second argument.
            startEvent(incantTime, -1);
        }
        // m_Incanting is rechecked because startEvent may have ended the cast. A zero or negative
        // time completes inside this call.
        if (m_Incanting && incantTime <= 0)
        {
            Complete();
        }
        return true;
    }

    void Update()
    {
        if (m_Incanting)
        {
            m_Elapsed += Time.deltaTime;
            // Completes on the first frame the sum reaches the time. Overshoot is not carried
            // anywhere.
            if (m_Elapsed >= m_IncantTime)
            {
                Complete();
            }
        }
    }

    void Complete()
    {
        // The flags are cleared before the callback, so the completion handler can start a new
        // cast.
        m_Incanting = false;
        m_CanIncant = true;
        if (m_CompleteEvent != null)
        {
            m_CompleteEvent();
        }
    }

    //移动时打断读条, 回调已读条的时间
    public void OnMove()
    {
        // Has no effect unless casting with breakOnMove. The completion callback is not called on
        // a break.
        if (m_Incanting && m_BreakOnMove)
        {
            m_Incanting = false;
            m_CanIncant = true;
            if (m_BreakOutEvent != null)
            {
                m_BreakOutEvent(m_Elapsed);
            }
        }
    }
}
